/*
 * Flies a spawned ball to a target point and, on arrival, gives the target object's material the
 * ball's own color before destroying the ball.
 */
using UnityEngine;

public class BallHit : MonoBehaviour
{
    Vector3 targetpoint;
    GameObject targetobject;
    bool canMove_Ball;
    public float move_speed = 20f;

    /// <summary>
    /// Until this is called Update does nothing; the target needs a MeshRenderer for the color copy
    /// on arrival.
    /// </summary>
    public void Move_Ball(Vector3 TargetPoint, GameObject TargetObject)
    {
        targetpoint = TargetPoint;
        targetobject = TargetObject;
        canMove_Ball = true;
    }

    void Update()
    {
        if (canMove_Ball)
        {
            transform.position = Vector3.MoveTowards(transform.position, targetpoint, move_speed * Time.deltaTime);

            if (Vector3.Distance(transform.position, targetpoint) <= 0.1f)
            {
                targetobject.GetComponent<MeshRenderer>().material.color = GetComponent<MeshRenderer>().material.color;
                canMove_Ball = false;
                Destroy(gameObject);
            }
        }
    }
}
