/*
 * Turns a speed lever into train speed. While the mouse button is held over the 2D collider named
 * meter500, as seen through levercam, SpeedArrow follows the pointer, and its z angle sets the
 * train's animation speed and wheel spin. canRotate is false during that drag, and MouseRotating
 * reads it to stop the camera orbiting.
 */
using UnityEngine;

public class Speed : MonoBehaviour {

	public Camera levercam;
	public Transform SpeedArrow;
	public GameObject Train;
	Quaternion rot;
	public HeliFansRotate[] Wheels;
	private float wheel_speed;
	public bool canRotate=true;
	// Use this for initialization
	void Start () {
		ChangeSpeed (0.0f, 0f);
	}
	
	// Update is called once per frame
	void Update () {
			// Each active wheel gets the current wheel speed as its x rotation, in degrees per
			// second.
			for (int i=0; i<Wheels.Length; i++) {
				if(Wheels[i].gameObject.activeInHierarchy){
					Wheels [i]._rotSpeed.x = wheel_speed;
				}
			}
				if (Input.GetMouseButton (0)) {
						Ray ray = levercam.ScreenPointToRay (Input.mousePosition);
						RaycastHit2D hit = Physics2D.Raycast (ray.origin, Vector2.zero);
						if (hit.collider != null) {
					if(hit.collider.name == "meter500"){
						canRotate = false;
						Vector3 mousePosition = levercam.ScreenToWorldPoint (Input.mousePosition);
						Vector3 targetPosition = new Vector3 (0, 0, mousePosition.y);
						rot = Quaternion.LookRotation (-targetPosition, mousePosition - SpeedArrow.transform.position);
						
						SpeedArrow.transform.rotation = rot;
						
						// 330-358... 1
						if (SpeedArrow.transform.eulerAngles.z >= 330 && SpeedArrow.transform.eulerAngles.z < 358) {
							ChangeSpeed (1.0f, 400.0f);
						}
						// 300-330... 0.5
						else if (SpeedArrow.transform.eulerAngles.z >= 300 && SpeedArrow.transform.eulerAngles.z < 330) {
							ChangeSpeed (0.5f, 200.0f);
						}
						// 280 - 300... 0.2
						else if (SpeedArrow.transform.eulerAngles.z >= 280 && SpeedArrow.transform.eulerAngles.z < 300) {
							ChangeSpeed (0.2f, 80.0f);
						} else if (SpeedArrow.transform.eulerAngles.z >= 270 && SpeedArrow.transform.eulerAngles.z < 280) {
							ChangeSpeed (0f, 0f);
						}
					}
				}
				
				} else if (Input.GetMouseButtonUp (0)) {
			canRotate = true;		
				}
	}

	void ChangeSpeed(float TrainSpeed,float WheelSpeed){
		// Indexes Train's Animation by this object's own clip name, so both objects need Animation
		// components and Train needs a state with that name.
		Train.GetComponent<Animation>()[GetComponent<Animation>().clip.name].speed = TrainSpeed;
		wheel_speed = WheelSpeed;
	}
}
