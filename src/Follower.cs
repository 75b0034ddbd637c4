/*
 * Keeps this object at body_to_follow's position plus fixed x, y and z offsets every frame,
 * without copying its rotation.
 */
using UnityEngine;

public class Follower : MonoBehaviour
{
    public Transform body_to_follow;

    public float xOffset, yOffset, zOffset;

    void Update()
    {
        transform.position = new Vector3(body_to_follow.position.x + xOffset,
                                          body_to_follow.position.y + yOffset,
                                          body_to_follow.position.z + zOffset);
    }
}
