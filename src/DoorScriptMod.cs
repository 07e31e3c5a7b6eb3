/*
 * Swings a door between its starting local rotation and one of two open rotations, one per opening
 * direction. Start derives both open targets from the starting rotation, about Y when rotatesOnY
 * is set and about Z otherwise. ToggleDoorStopA and ToggleDoorStopB stop any running swing and
 * then start the matching coroutine. Both directions share one isOpen flag, so a swing started
 * from either side closes the door if it was open.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class DoorScriptMod : MonoBehaviour
{
    public float openAngleA = -90f;
    public float openAngleB = 90f;
    public float speed = 2f;
    [SerializeField]
    private bool rotatesOnY;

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
        // Both closed rotations hold the same starting value, and only the open targets differ.
        // With openAngleA at -90 and openAngleB at 90, the door opens a quarter turn either way.
        if (this.rotatesOnY) {
            closedRotationA = transform.localRotation;
            openRotationA = closedRotationA * Quaternion.Euler(0f, openAngleA, 0f);

            closedRotationB = transform.localRotation;
            openRotationB = closedRotationB * Quaternion.Euler(0f, openAngleB, 0f);
        } else
        {
            closedRotationA = transform.localRotation;
            openRotationA = closedRotationA * Quaternion.Euler(0f, 0f, openAngleA);

            closedRotationB = transform.localRotation;
            openRotationB = closedRotationB * Quaternion.Euler(0f, 0f, openAngleB);
        }
    }

    /// <summary>
    /// Restarting stops the A coroutine and any B swing already running, so only this one turns
    /// the door.
    /// </summary>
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

    /// <summary>
    /// Stops both directions' swings before starting B, so two coroutines never write the rotation
    /// at once.
    /// </summary>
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
        // The target is picked and isOpen is flipped before any motion. A toggle that arrives
        // mid-swing therefore reverses from wherever the door stands.
        Quaternion targetRotationA = isOpen ? closedRotationA : openRotationA;
        isOpen = !isOpen;

        // Turns at speed * 100 degrees per second. With speed 2 that is 200, so a 90 degree swing
        // takes about 0.45 s. The loop ends within 0.1 degree, and the assignment after it snaps
        // the door exactly onto the target.
        while (Quaternion.Angle(transform.localRotation, targetRotationA) > 0.1f)
        {
            transform.localRotation =
                Quaternion.RotateTowards(transform.localRotation,targetRotationA, speed * 100 * Time.deltaTime);
            yield return null;
        }

        transform.localRotation = targetRotationA;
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
