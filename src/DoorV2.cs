/*
 * Every frame, a press of E flips the IsOpen bool on the first Animator found on this object or
 * its parents, closing an open door or opening a closed one.
 */
using UnityEngine;

public class DoorV2 : MonoBehaviour
{
    Animator animator;

    void Start()
    {
        animator = GetComponentInParent<Animator>();
    }

    void Update()
    {
        OnInteract();
    }

    public void OnInteract()
    {
        if (Input.GetKeyDown(KeyCode.E))
        {
            if (animator.GetBool("IsOpen"))
            {
                animator.SetBool("IsOpen", false); 
            }
            else
            {
                animator.SetBool("IsOpen", true);
            }
        }
    }
}
