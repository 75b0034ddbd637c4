using UnityEngine;

/// <summary>
/// Spins by _rotSpeed degrees per second on each axis. Speed.cs overwrites x at runtime.
/// </summary>
public class HeliFansRotate : MonoBehaviour
{
    /// <summary>
    /// Speed of the roation in Vector
    /// </summary>
    [SerializeField]
    public Vector3 _rotSpeed;

    void Update()
    {
        // rotate the game object
        transform.Rotate(_rotSpeed * Time.deltaTime);
    }
}
