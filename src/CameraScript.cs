using UnityEngine;
using UnityEngine.UI;

public class CameraScript : MonoBehaviour {
	[SerializeField]
	private Transform target;
	[SerializeField]
	private float rotationDamping;
	[SerializeField]
	private float heightDamping;
	[SerializeField]
	private float distance = 10.0f;
	[SerializeField]
	private float height = 5.0f;
	
	private void Start() {

	}

	/// <summary>
	/// LateUpdate runs after every Update, so the target has already moved this frame and the
	/// camera follows without a one-frame lag.
	/// </summary>
	private void LateUpdate() {
		if(!target) return;

		var wantedRotationAngle = target.eulerAngles.y;
		var wantedHeight = target.position.y + height;
		
		var currentRotationAngle = transform.eulerAngles.y;
		var currentHeight = transform.position.y;
		
		// damp the rotation around the y-axis
		currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
		
		// damp the height
		currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		
		// convert the angle into a rotation
		var currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);
		
		// set the position of the camera on the x-z plane to:
		// distance meters behind the target
		transform.position = target.position;
		// The offset uses the damped yaw only, so the target's pitch or roll never tilts the
		// camera. Height is applied separately below.
		transform.position -= currentRotation * Vector3.forward * distance;
		
		// set the height of the camera
		transform.position = new Vector3(transform.position.x,currentHeight,transform.position.z);
		
		// always look at the target
		transform.LookAt(target);

	}
}
