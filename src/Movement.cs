/*
 * Pushes this Rigidbody horizontally toward the point under a held click or touch on
 * DetectionLayer, playing a movement sound. When isStartrun is set it instead pushes toward
 * StartPoint until within 0.5 units. It then disables the parent's Animator, moves this object to
 * the Robot layer and hands control back to input.
 */
using UnityEngine;

public class Movement : MonoBehaviour
{
    public Transform StartPoint;
    public bool isStartrun;
    public float ray_dist = 100;
    public float moving_speed = 50;
    Rigidbody body_to_move;
    RaycastHit hit;
    Ray ray;
    Vector3 lookvector;
    public LayerMask DetectionLayer;
    float moving_speed_backup;
    private int fingerID = -1;


    AudioSource MovingSound;
    void Start()
    {
        fingerID = 0;
        body_to_move = GetComponent<Rigidbody>();
        MovingSound = GetComponent<AudioSource>();
        moving_speed_backup = moving_speed;
    }

    void StartScreenHandler_Run()
    {
        isStartrun = true;
    }

    void Update()
    {
        if (!isStartrun)
        {
            if (Input.GetMouseButtonDown(0)) {
                // Restores the speed on each press, even over UI, so a change to the public
                // moving_speed lasts only until the next press.
                moving_speed = moving_speed_backup;
            }
            if (Input.GetMouseButton(0)&& !UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(fingerID))
            {
                ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out hit, ray_dist, DetectionLayer))
                {
                    // The sound is only started here, never stopped.
                    if ((MovingSound != null) && !MovingSound.isPlaying)
                        MovingSound.Play();
                    Move(hit.point, body_to_move.transform.position);
                }
            }
        }
        else
        {
            Move(StartPoint.position, body_to_move.transform.position);
            if (Vector3.Distance(StartPoint.position, body_to_move.transform.position) <= 0.5f)
            {

                transform.parent.GetComponent<Animator>().enabled = false;
                transform.gameObject.layer = LayerMask.NameToLayer("Robot");
                isStartrun = false;
            }
        }
    }

    /// <summary>
    /// Force is direction × moving_speed × deltaTime: at 50 and 0.016 s that is 0.8 per frame, with
    /// y zeroed so the body is neither lifted nor pressed down.
    /// </summary>
    void Move(Vector3 target_pos, Vector3 current_pos)
    {
        lookvector = (target_pos - current_pos).normalized;
        lookvector.y = 0;
        body_to_move.AddForce(lookvector * moving_speed * Time.deltaTime);
    }
}
