/*
 * Plays footsteps for a NavMesh-driven guard, faster as the guard moves faster. Update maps the
 * agent's speed onto an interval between maxStepInterval and minStepInterval and counts a timer
 * down. When the timer runs out, it plays a random clip that differs from the last one.
 */
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(NavMeshAgent))]
[RequireComponent(typeof(AudioSource))]
public class GuardFootsteps : MonoBehaviour
{
    [Header("Step Timing")]
    public float minStepInterval = 0.3f;
    public float maxStepInterval = 0.6f;
    public float speedForMaxRate = 3.5f;

    [Header("Movement Threshold")]
    public float minMoveSpeed = 0.1f;

    public NavMeshAgent agent;
    public AudioSource audioSource;
    public AudioClip[] footstepSounds;

    private float stepTimer;
    private int lastIndex = -1;

    void Awake()
    {
        if (!agent) agent = GetComponent<NavMeshAgent>();
        if (!audioSource) audioSource = GetComponent<AudioSource>();
    }

    void Update()
    {
        float speed = agent.velocity.magnitude;
        if (speed < minMoveSpeed)
        {
            // Resetting to zero makes the first step play on the first frame the guard moves
            // again.
            stepTimer = 0f;
            return;
        }

        float t = Mathf.Clamp01(speed / speedForMaxRate);
        // Higher speed picks a shorter interval: with the defaults, speed 1.75 gives t 0.5 and an
        // interval of 0.45 s, and any speed of 3.5 or more gives 0.3 s.
        float nextStepInterval = Mathf.Lerp(maxStepInterval, minStepInterval, t);

        stepTimer -= Time.deltaTime;
        if (stepTimer <= 0f)
        {
            PlayFootstep();
            stepTimer = nextStepInterval;
        }
    }

    void PlayFootstep()
    {
        if (footstepSounds.Length == 0) return;

        int idx;
        // The roll repeats while it matches the previous clip; with a single clip, the length
        // check ends the loop at once.
        do { idx = Random.Range(0, footstepSounds.Length); }
        while (idx == lastIndex && footstepSounds.Length > 1);

        lastIndex = idx;

        audioSource.PlayOneShot(footstepSounds[idx], 0.5f);
    }
}
