using UnityEngine;

public class MovePlanet : MonoBehaviour {
	public Transform target;
	

	public float move_speed = 5.0f;
	
	// Update is called once per frame
	void Update () {
		// Moves at most move_speed units per second and stops exactly on the target.
		transform.position = Vector3.MoveTowards (transform.position, target.position, move_speed * Time.deltaTime);
	}
}
