/*
 * Orbits this object around target's position at rot_speed degrees per second. Start reads the
 * axis once from target's orientation, so turning target later does not change the axis.
 */
using UnityEngine;

public class RotAround : MonoBehaviour {

	public Transform target;
	public enum Axis{up,down,right,left,forward,back};
	public Axis rot_axis;
	public float rot_speed = 10.0f;
	private Vector3 target_axis;

	void Start(){
		if (rot_axis == Axis.up) {
			target_axis = target.up;
		} else if (rot_axis == Axis.down) {
			target_axis = -target.up;
		} else if (rot_axis == Axis.right) {
			target_axis = target.right;
		} else if (rot_axis == Axis.left) {
			target_axis = -target.right;
		} else if (rot_axis == Axis.forward) {
			target_axis = target.forward;
		} else if (rot_axis == Axis.back) {
			target_axis = -target.forward;
		}
	}
	
	// Update is called once per frame
	void Update () {
		transform.RotateAround (target.position, target_axis, rot_speed * Time.deltaTime);
	}
}
