/*
 * On a click or touch that is not over UI, raycasts from the main camera and, if the hit object
 * has a MeshRenderer, starts the shoot coroutine. After WaitTimeForShoot it advances the ground or
 * object color cycle by layer and writes that color into two materials. It then spawns a ball at
 * Shoot_Mouth and sends it to the hit point, where BallHit paints the object.
 */
using UnityEngine;
using System.Collections;

public class ColorShoot : MonoBehaviour
{
    public float ray_dist;
    public LayerMask Detection_Layer;
    public GameObject Shoot_Ball;
    public GameObject Shoot_Mouth;
    RaycastHit shoot_hit;
    Ray shoot_ray;
    private int fingerID = -1;

    
    public Color[] Objects_Colors,Ground_Colors;
    public Material ColorChangingMaterial;
    public Material ShootBallMaterial;
    Color next_color;
    int objcolor_counter;
    int groundcolor_counter;
    public float WaitTimeForShoot = 0.1f;
    AudioSource shootSound;


    void Start()
    {
        fingerID = 0;
        shootSound = GetComponent<AudioSource>();
        // Sets the initial ground color without advancing the counter, so the first ground shot
        // shows Ground_Colors[0] again.
        ColorChangingMaterial.color = Ground_Colors[groundcolor_counter];
    }

    /// <summary>
    /// The counter wraps: with three colors it goes 0, 1, 2, 0. Passing it by ref lets the ground
    /// and object cycles keep separate positions.
    /// </summary>
    void ChangeColor(Color[] Shoot_Color, ref int counter)
    {
        next_color = Shoot_Color[counter];
        ColorChangingMaterial.color = next_color;
        ShootBallMaterial.color = ColorChangingMaterial.color;
        if (counter < Shoot_Color.Length - 1)
            counter++;
        else
            counter = 0;
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0) && !UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(fingerID))
        {
            shoot_ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            if (Physics.Raycast(shoot_ray, out shoot_hit, ray_dist, Detection_Layer))
            {
                if (shoot_hit.transform.GetComponent<MeshRenderer>())
                    StartCoroutine(shoot(shoot_hit.point, shoot_hit.transform.gameObject));
                else
                    Debug.Log("Cannot change color,gameobject does not have a renderer");
            }
        }
    }

    IEnumerator shoot(Vector3 hitpoint, GameObject hitobject)
    {
        shootSound.Play();
        yield return new WaitForSeconds(WaitTimeForShoot);
        // Hits on any other layer change no color but still fire a ball.
        if (hitobject.layer == LayerMask.NameToLayer("Ground"))
            ChangeColor(Ground_Colors, ref groundcolor_counter);
        else if (hitobject.layer == LayerMask.NameToLayer("Default"))
            ChangeColor(Objects_Colors, ref objcolor_counter);

        GameObject Ball = (GameObject)Instantiate(Shoot_Ball, Shoot_Mouth.transform.position, Quaternion.identity);
        Ball.GetComponent<BallHit>().Move_Ball(hitpoint, hitobject);
      
        StopCoroutine("shoot");
    }
}
