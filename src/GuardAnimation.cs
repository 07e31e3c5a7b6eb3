/*
 * Drives a guard's Animator bools for walking and running and plays the catch sequence.
 * GuardAttack fires a shout and two slash sounds and jumps the Animator to the inward slash. It
 * then starts a coroutine that fades in image before reporting the catch to GameManager.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GuardAnimation : MonoBehaviour
{
    private Animator guardAnimator;
    
    public Image image;

    private AudioSource audioSource;

    /// <summary>
    /// These strings must match the Animator's parameter names exactly.
    /// </summary>
    const string walking = "IsWalking";
    const string running = "IsRunning";
    const string attacking = "IsAttacking";

    [SerializeField] private float fadeDuration;
    [SerializeField] private AudioClip guardShout, swordSlash1, swordSlash2;
    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        guardAnimator = GetComponent<Animator>();
    }

    public void FadeIn() 
    {
        StartCoroutine(Fader());
    }

    /// <summary>
    /// Raises image alpha over fadeDuration, then reports the catch; a duration of 0 reports at once.
    /// </summary>
    IEnumerator Fader()
    {
        float time = 0;

        Color c = image.color;

        while (time < fadeDuration)
        {
            time = time + Time.deltaTime;
            // Alpha is elapsed time over duration, so with fadeDuration 2 it reaches 0.5 after one
            // second; the image's colour channels are kept.
            c.a = time / fadeDuration;
            image.color = c;
            yield return null;
        }

        // The catch is reported: GameManager stops the timer and loads Results.
        Singleton<GameManager>.Instance.OnPlayerCaught();
    }

    public void GuardWalk()
    {
        guardAnimator.SetBool(walking, true);
    }

    public void GuardRun()
    {
        guardAnimator.SetBool(running, true);
    }

    public void GuardAttack()
    {
        // PlayOneShot layers clips, so the shout and both slashes start together on the same
        // frame.
        audioSource.PlayOneShot(guardShout, 1f);
        guardAnimator.Play("SwordSlash_Inward");
        audioSource.PlayOneShot(swordSlash1, 0.8f);
        audioSource.PlayOneShot(swordSlash2, 0.8f);
        FadeIn();     
    }
    
    public void StopGuardWalk()
    {
        guardAnimator.SetBool(walking, false);
    }

    public void StopGuardRun()
    {
        guardAnimator.SetBool(running, false);
    }

    public void StopSwordAnim()
    {
        Debug.Log("Animation completed");
    }


}
