/*
 * Plays alternating footstep clips and broadcasts a footstep sound through EmittableSoundSystem
 * while the CharacterController moves on the ground. Step spacing and loudness follow the
 * StarterAssetsInputs crouch and sprint flags, so AIHearing guards hear sprinting farther than
 * walking or crouching.
 */
using UnityEngine;
using StarterAssets;

public class Footsteps : MonoBehaviour
{
    [Header("Noise Levels")]
    public float walkLoudness = 10f;
    public float sprintLoudness = 14f;
    public float crouchLoudness = 4f;

    [Header("Step Timing (seconds between steps)")]
    public float walkStepInterval = 0.5f;
    public float sprintStepInterval = 0.3f;
    public float crouchStepInterval = 1.0f;

    public AudioSource audioSource;
    public AudioClip[] footstepSounds;
    CharacterController controller;
    StarterAssetsInputs inputs;

    [Header("Footstep Settings")]
    float stepTimer;
    int lastFootstepIndex = 0;


    void Start()
    {
        controller = GetComponent<CharacterController>();
        inputs = GetComponent<StarterAssetsInputs>();
    }
    
    void Update()
    {
        if (!controller) return;

        // Resetting the timer while airborne or nearly still (0.2 units per second or less) makes
        // the first step play immediately once movement resumes.
        if (!controller.isGrounded || controller.velocity.magnitude <= 0.2f)
        {
            stepTimer = 0f;
            return;
        }

        stepTimer -= Time.deltaTime;

        if (stepTimer <= 0f)
        {
            PlayFootstep();

            // Determine if sprinting
            bool isSprinting = inputs != null && inputs.sprint;
            bool isCrouching = inputs != null && inputs.crouch;

            float noiseLevel;

            // Crouch wins over sprint when both are set, and without inputs the walk values apply.
            if (isCrouching)
            {
                stepTimer = crouchStepInterval;
                noiseLevel = crouchLoudness;
            }
            else if (isSprinting)
            {
                stepTimer = sprintStepInterval;
                noiseLevel = sprintLoudness;
            }
            else
            {
                stepTimer = walkStepInterval;
                noiseLevel = walkLoudness;
            }

            EmittableSoundSystem.Emit(
                transform.position,
                noiseLevel,
                EmittedSoundType.Footstep,
                gameObject
            );
        }
    }

    private void PlayFootstep()
    {
        AudioClip clip;
        // Alternates between the first two clips, so footstepSounds needs at least two entries;
        // the first step plays index 1.
        if(lastFootstepIndex == 0)
        {
            clip = footstepSounds[1];
            lastFootstepIndex = 1;
        }
        else
        {
            clip = footstepSounds[0];
            lastFootstepIndex = 0;
        }
        audioSource.PlayOneShot(clip, 0.5f); 
    }
}
