/*
 * Removes this object about twenty seconds after its first Update, since the earliest scheduled
 * Destroy takes effect.
 */
using UnityEngine;

public class ObjectDestroyScript : MonoBehaviour {
	void Update ()
    {
        Destroy(gameObject, 20);
	}
}
