/*
 * Orbits this object's local position around its parent's origin, about an axis fixed in Start, at
 * Speed degrees per second.
 */
using UnityEngine;

public class StarRotation : MonoBehaviour {
	float angleStep;
	Quaternion rotation;
	Vector3 position;
	public enum Axis{forward,back,left,right,top,down};
	public float Speed;
	Vector3 target_axis;
	public Axis move_axis_target;
	// Use this for initialization
	void Start () {
		switch (move_axis_target) {
		case Axis.forward:
			target_axis=Vector3.forward;
			break;
		case Axis.back:
			target_axis=-Vector3.forward;
			break;
		case Axis.right:
			target_axis= Vector3.right;
			break;
		case Axis.left:
			target_axis=-Vector3.right;
			break;
		case Axis.top:
			target_axis=Vector3.up;
			break;
		case Axis.down:
			target_axis=-Vector3.up;
			break;
		}
	}
	
	// Update is called once per frame
	void Update () {

		// e.g. Speed 90 at 50 fps gives 1.8° per frame; the position vector is rotated, not the
		// object's orientation.
		angleStep = Speed*Time.deltaTime;	

		rotation=Quaternion.Euler (target_axis * angleStep);
		position = rotation * transform.localPosition;

		transform.localPosition=position;

	}
}
