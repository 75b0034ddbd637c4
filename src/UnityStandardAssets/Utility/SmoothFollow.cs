using UnityEngine;

namespace UnityStandardAssets.Utility
{
	public class SmoothFollow : MonoBehaviour
	{
		[SerializeField]
		private Transform target;
		/// <summary>
		/// With damping 0 that component never changes. For example, 2 at 60 FPS closes about 3% of
		/// the gap each frame.
		/// </summary>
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
		/// Follows after the target's Update movement. Without a target the camera is left where it
		/// is.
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
			// For example, yaw 90 and distance 10 place the camera 10 units along -x from the
			// target before the height is set.
			transform.position -= currentRotation * Vector3.forward * distance;
			
			// set the height of the camera
			transform.position = new Vector3(transform.position.x,currentHeight,transform.position.z);
			
			// always look at the target
			transform.LookAt(target);
		}
	}
}
