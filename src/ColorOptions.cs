/*
 * Keeps one MeshTrail per child of TrailParent. When a trail is picked, it becomes the only one
 * with a vertical renderDirection, both roller particle systems take the matching color, the body
 * gets that trail's material and the palette is toggled.
 */
using UnityEngine;

public class ColorOptions : MonoBehaviour
{
    public Transform TrailParent;
    private MeshTrail[] trail_list;
    private int fingerID = -1;
    public MeshRenderer BodyMat;
    private MeshTrail currenttrail;
    public Color[] roller_part_color;
    public ParticleSystem Roller_Part1, Roller_Part2;
    public Animator ColorPalete;
    // Use this for initialization

    void Start()
    {
        fingerID = 0;
        // trail_list[i] pairs with roller_part_color[i], so the color array needs at least as many
        // entries as TrailParent has children; index 0 is the starting choice.
        trail_list = new MeshTrail[TrailParent.childCount];
        Roller_Part1.startColor = roller_part_color[0];
        Roller_Part2.startColor = roller_part_color[0];
        for (int i = 0; i < TrailParent.childCount; i++)
        {
            trail_list[i] = TrailParent.GetChild(i).GetComponent<MeshTrail>();
        }
        currenttrail = trail_list[0];
    }
    void Update()
    {
        if (Input.GetMouseButtonDown(0) && !UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(fingerID))
        {
           
        }
    }
    public void ToggleColorPalette()
    {
        Debug.Log("show color palete");
        ColorPalete.SetBool("ShowColor", !ColorPalete.GetBool("ShowColor"));
    }
    public void ChangeColor(MeshTrail AssociatedTrail)
    {
        for (int i = 0; i < trail_list.Length; i++)
        {
            if (trail_list[i] == AssociatedTrail)
            {
                Roller_Part1.startColor = roller_part_color[i];
                Roller_Part2.startColor = roller_part_color[i];
                // Only y changes; x and z keep whatever each MeshTrail holds, and MeshTrail draws
                // whenever the whole vector is non-zero.
                trail_list[i].renderDirection.y = 1f;
                BodyMat.material = trail_list[i].trailMaterial;
            }
            else
            {
                trail_list[i].renderDirection.y = 0f;
            }
        }

        // This flips the palette's ShowColor bool, so a pick made with the palette open closes it.
        ToggleColorPalette();
        currenttrail = AssociatedTrail;
    }

    /// <summary>
    /// Sets y to 0 on every trail without touching colors, materials, the palette or currenttrail.
    /// </summary>
    public void NoColor()
    {
      
        for (int i = 0; i < trail_list.Length; i++)
        {
            trail_list[i].renderDirection.y = 0;
        }
    }
}
