/*
 * Orbits this object around target at a fixed distance while the first touch is dragging. Dragging
 * stops when the Speed component on Train sets canRotate to false during a lever drag. Yaw and
 * pitch come from the mouse axes, with pitch kept between yMinLimit and yMaxLimit.
 */
using UnityEngine;

public class MouseRotating : MonoBehaviour {
	
	public Transform target;
	public GameObject Train;
	public float distance = 10.0f;
	
	public float xSpeed = 250.0f;
	public float ySpeed = 120.0f;
	
	public float yMinLimit = -20f;
	public float yMaxLimit = 80f;
	
	float x = 0;
	float y = 0;
	
	void Start () {
		
		Vector3 angles = transform.eulerAngles;
		x = angles.y;
		y = angles.x;
		
		// Make the rigid body not change rotation
		if (GetComponent<Rigidbody>())
			GetComponent<Rigidbody>().freezeRotation = true;
	}
	
	void LateUpdate () {
		
		if (target)
		{
			if(Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved && Train.GetComponent<Speed>().canRotate)
			{
				Rotate();
			}
		}
	}
	
	void  Rotate(){
		 
		x += Input.GetAxis("Mouse X") * xSpeed * 0.02f;
		y -= Input.GetAxis("Mouse Y") * ySpeed * 0.02f;
		
		y  = ClampAngle (y, yMinLimit, yMaxLimit);
		
		Quaternion rotation = Quaternion.Euler(y, x, 0);
		Vector3 position = rotation * new Vector3(0.0f, 0.0f, -distance) + target.position;
		
		transform.rotation = rotation;
		transform.position = position;
	}
	
	/// <summary>
	/// Wraps by one turn, then clamps; e.g. -370 becomes -10, which lies inside the default -20 to
	/// 80 range.
	/// </summary>
	static float ClampAngle ( float angle ,  float min ,  float max  ) {
		
		if (angle < -360)
			angle += 360;
		
		if (angle > 360)
			angle -= 360;
		
		return Mathf.Clamp (angle, min, max);
	}
}
