/*
 * Swings a door about its local Y axis between the rotation it had at Start and one of two open
 * rotations, offset by openAngleA or openAngleB. ToggleDoorStopA and ToggleDoorStopB stop
 * whichever swing is running and start the matching coroutine, which steps the rotation each frame
 * until it reaches the target. One isOpen flag serves both directions, so toggling an open door
 * from either side closes it.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class DoorScriptModMetal : MonoBehaviour
{
    public float openAngleA = -90f;
    public float openAngleB = 90f;
    public float speed = 2f;
    private bool isOpen;

    private Quaternion closedRotationA;
    private Quaternion openRotationA;
    private Quaternion closedRotationB;
    private Quaternion openRotationB;
    private Coroutine currentCoroutineA = null;
    private Coroutine endCoroutineA = null;

    private Coroutine currentCoroutineB = null;
    private Coroutine endCoroutineB = null;

    private Animator animator;

    private void Start()
    {
        closedRotationA = transform.localRotation;
        openRotationA = closedRotationA * Quaternion.Euler(0f, openAngleA, 0f);

        closedRotationB = transform.localRotation;
        openRotationB = closedRotationB * Quaternion.Euler(0f, openAngleB, 0f);
    }

    public void ToggleDoorStopA()
    {
        if (currentCoroutineA != null)
        {
            StopCoroutine(currentCoroutineA);           
        }
        if (currentCoroutineB != null)
        {
            StopCoroutine(currentCoroutineB);
        }
        currentCoroutineA = StartCoroutine(ToggleDoorA());
    }

    public void ToggleDoorStopB()
    {
        if (currentCoroutineB != null)
        {
            StopCoroutine(currentCoroutineB);
        }
        if (currentCoroutineA != null)
        {
            StopCoroutine(currentCoroutineA);
        }
        currentCoroutineB = StartCoroutine(ToggleDoorB());
    }
    public IEnumerator ToggleDoorA()
    {
        // isOpen flips as soon as the target is picked, so a second toggle mid-swing heads back
        // the other way from the current pose.
        Quaternion targetRotationA = isOpen ? closedRotationA : openRotationA;
        isOpen = !isOpen;

        while (Quaternion.Angle(transform.localRotation, targetRotationA) > 0.1f)
        {
            // Each frame turns at most speed * 100 * deltaTime degrees. At speed 2 and 60 fps that
            // is about 3.3 degrees per frame.
            transform.localRotation =
                Quaternion.RotateTowards(transform.localRotation,targetRotationA, speed * 100 * Time.deltaTime);
            yield return null;
        }

        transform.localRotation = targetRotationA;
        // Clearing the handle once the swing ends lets the Stop methods skip a coroutine that has
        // already finished.
        currentCoroutineA = null;
    }

    public IEnumerator ToggleDoorB()
    {
        Quaternion targetRotationB = isOpen ? closedRotationB : openRotationB;
        isOpen = !isOpen;

        while (Quaternion.Angle(transform.localRotation, targetRotationB) > 0.1f)
        {
            transform.localRotation =
                Quaternion.RotateTowards(transform.localRotation, targetRotationB, speed * 100 * Time.deltaTime);
            yield return null;
        }

        transform.localRotation = targetRotationB;
        currentCoroutineB = null;
    }
}
