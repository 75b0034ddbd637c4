/*
 * Spins this object by rot_speed degrees per second. Start takes the direction vector once from
 * the object's own orientation, and Rotate applies it each frame.
 */
using UnityEngine;

public class RotPlanets : MonoBehaviour {
	
	public enum Axis{up,down,right,left,forward,back};
	public Axis rot_axis;
	private Vector3 Trans_Axis;
	public float rot_speed = 200.0f;

	
	
	void Start(){
		if (rot_axis == Axis.up) {
			Trans_Axis=transform.up;
		} else if (rot_axis == Axis.down) {
			Trans_Axis= -transform.up;
		} else if (rot_axis == Axis.right) {
			Trans_Axis=transform.right;
		} else if (rot_axis == Axis.left) {
			Trans_Axis= -transform.right;
		} else if (rot_axis == Axis.forward) {
			Trans_Axis=transform.forward;
		} else if (rot_axis == Axis.back) {
			Trans_Axis= -transform.forward;
		}
	}
	
	// Update is called once per frame
	void Update () {
		transform.Rotate (Trans_Axis * rot_speed * Time.deltaTime);
	}
}
