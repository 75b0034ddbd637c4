/*
 * On a click or touch outside UI that hits DetectionLayer, turns this object about its vertical
 * axis toward the hit point.
 */
using UnityEngine;

public class LookToTouch : MonoBehaviour
{
    [HideInInspector]
    public Vector3 lookvector;
    Quaternion lookrot;
    public float look_speed = 50;
    public float ray_dist = 100;
    RaycastHit hit;
    Ray ray;
    public LayerMask DetectionLayer;
    private int fingerID = -1;
    
    void Start()
    {
        fingerID = 0;
    }
    void Update()
    {
        if (Input.GetMouseButtonDown(0) && !UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(fingerID))
        {
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit, ray_dist, DetectionLayer))
            {
                Look(hit.point);
            }
        }
    }
    /// <summary>
    /// Zeroing y keeps the turn horizontal. The turn runs only on the click frame, by the fraction
    /// look_speed × deltaTime; at 50 and 0.016 s that is 0.8 of the way, and Quaternion.Lerp clamps
    /// anything above 1 to a full turn.
    /// </summary>
    void Look(Vector3 hitpoint)
    {
        lookvector = (hitpoint - transform.position).normalized;
        lookvector.y = 0;
        lookrot = Quaternion.LookRotation(lookvector);
        transform.rotation = Quaternion.Lerp(transform.rotation, lookrot, look_speed * Time.deltaTime);
    }
}
