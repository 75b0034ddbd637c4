/*
 * Each Throw call spawns the next prefab from Throwing_Objects at this position and pushes it
 * along this object's forward by Throw_Force, cycling back to the first prefab after the last.
 */
using UnityEngine;

public class ThrowObjects : MonoBehaviour
{
    public GameObject[] Throwing_Objects;
    public Rigidbody Thrower_Body;
    public Transform Head;
    public float Throw_Force = 50;
    int count;
    AudioSource Object_Throw_Sound;
    void Start()
    {
        Object_Throw_Sound = GetComponent<AudioSource>();
    }
    public void Throw()
    {
        // Prefabs need a Rigidbody for the push. The sound restarts only when it is silent.
        if (!Object_Throw_Sound.isPlaying)
            Object_Throw_Sound.Play();

        GameObject obj = Instantiate(Throwing_Objects[count], transform.position, Quaternion.identity) as GameObject;
        obj.GetComponent<Rigidbody>().AddForce(transform.forward * Throw_Force);

        if (count < Throwing_Objects.Length - 1)
            count++;
        else
            count = 0;
    }
}
