/*
 * While the left mouse button is held, horizontal mouse movement yaws the object about its local Y
 * axis, keeping its own angle total clamped to ±rot_angle degrees.
 */
using UnityEngine;

public class InsideViewRotation : MonoBehaviour {
    private RaycastHit hit;
    private Ray ray;

    private float rotx;
    public float xSpeed;
    public float rot_angle;

    void Update()
    {
        if (Input.GetMouseButton(0))
        {
            // The negated speed turns the object opposite to the drag direction.
            rotx += Input.GetAxis("Mouse X") * -xSpeed * Time.deltaTime;
            rotx = ClampAngle(rotx, -rot_angle, rot_angle);

            // Only Y changes; X and Z are read back from the current rotation.
            transform.localRotation = Quaternion.Euler(transform.localRotation.eulerAngles.x, rotx, transform.localRotation.eulerAngles.z);
        }
    }

    private static float ClampAngle(float angle, float min, float max)
    {
        // Wraps by one turn before clamping, so -370 becomes -10.
        if (angle < -360)
            angle += 360;
        if (angle > 360)
            angle -= 360;
        return Mathf.Clamp(angle, min, max);
    }
}
