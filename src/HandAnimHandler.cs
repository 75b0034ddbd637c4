/*
 * Holds the Animator's ShakeHand bool true on every frame the primary button or first touch is
 * held outside UI, and false otherwise.
 */
using UnityEngine;

public class HandAnimHandler : MonoBehaviour
{
    Animator Hand_Animator;
    private int FingerID = -1;
    void Start()
    {
        // 0 is the pointer id passed to IsPointerOverGameObject, matching the first touch.
        FingerID = 0;
        Hand_Animator = GetComponent<Animator>();
    }

    void Update()
    {
        if (Input.GetMouseButton(0) && !UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(FingerID))
            Hand_Animator.SetBool("ShakeHand", true);
        else
            Hand_Animator.SetBool("ShakeHand", false);
    }
}
