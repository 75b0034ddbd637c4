/*
 * Only caches this object's Animator at start; nothing here reads it.
 */
using UnityEngine;

public class HeadAnimHandler : MonoBehaviour
{
    Animator HeadAnimator;
    void Start()
    {
        HeadAnimator = GetComponent<Animator>();
    }
}
