/*
 * Decides whether a guard hears sounds broadcast by EmittableSoundSystem. A sound must lie within
 * loudness times hearingMultiplier of the ear. It must then pass a direct occlusion raycast or, if
 * that is blocked, a shorter side-probe test. Heard sounds go to EnemyChase.OnHeardSound, snapped
 * to the NavMesh when possible. The last-sound fields are kept only for the scene gizmos.
 */
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(NavMeshAgent))]
public class AIHearing : MonoBehaviour
{
    [Header("Hearing Settings")]
    public float hearingMultiplier = 1f;

    [Header("Wrapping Settings")]
    public bool allowSimpleWrap = true;
    [Range(0f, 1f)]
    public float wrapMuffle = 0.8f;
    public float wrapOffset = 0.2f;

    [Header("Debug Gizmos")]
    public bool drawGizmos = true;
    public float earGizmoSize = 0.5f;

    public EnemyChase brain;
    public Transform earPoint;
    public LayerMask occlusionMask;

    private NavMeshAgent agent;
    private GuardAnimation guardAnimation;

    // For Gizmos / debug visualization
    private Vector3 lastSoundPos;
    private float lastSoundRange;
    private float lastWrappedRange;
    private bool lastDirectClear;
    private bool lastWrapClear;
    private Vector3 lastLeftProbe;
    private Vector3 lastRightProbe;

    private void Awake()
    {
        agent = GetComponent<NavMeshAgent>();
        // The ear falls back to this transform and the brain to an EnemyChase on the same object,
        // so both may be left unassigned.
        if (!earPoint) earPoint = transform;
        if (!brain) brain = GetComponent<EnemyChase>();
        guardAnimation = GetComponent<GuardAnimation>();
    }

    private void OnEnable()
    {
        EmittableSoundSystem.OnSoundEmitted += OnHeardSound;
    }

    private void OnDisable()
    {
        // Unsubscribing stops the static event from keeping this component and calling it after it
        // is disabled or destroyed.
        EmittableSoundSystem.OnSoundEmitted -= OnHeardSound;
    }

    private void OnHeardSound(EmitSoundEvent s)
    {
        if (!brain) return;
        if (brain.playerInSight) return;

        // Example: loudness 10 with a multiplier of 1.5 is heard up to 15 units away, and a
        // multiplier of 0 deafens the guard.
        float hearRange = s.loudness * hearingMultiplier;

        // First quick radius check
        float dist = Vector3.Distance(earPoint.position, s.position);
        if (dist > hearRange)
            return;

        // Save data for gizmos
        lastSoundPos = s.position;
        lastSoundRange = hearRange;

        // With range 10 and wrapMuffle 0.8 the muffled range is 2, so a sound behind cover must be
        // within 2 units to be heard.
        lastWrappedRange = hearRange * (1f - wrapMuffle);
        lastWrapClear = false;

        // Cheap line-of-hearing test
        lastDirectClear = HasLineOfHearing(s.position);

        if (!lastDirectClear && allowSimpleWrap)
        {
            lastWrapClear = CanHearByWrapping(s.position, lastWrappedRange);
        }

        if (!lastDirectClear && !lastWrapClear)
            return;

        // Snapping within 2 units gives EnemyChase a reachable destination; a sound farther from
        // the mesh is passed on unchanged.
        if (NavMesh.SamplePosition(s.position, out NavMeshHit hit, 2f, NavMesh.AllAreas))
        {
            brain.OnHeardSound(hit.position, s.type);
        }
        else
        {
            brain.OnHeardSound(s.position, s.type);
        }
    }

    private bool HasLineOfHearing(Vector3 soundPos)
    {
        Vector3 from = earPoint.position;
        Vector3 to = soundPos;
        Vector3 dir = to - from;
        float dist = dir.magnitude;

        if (dist <= 0.01f)
            return true;

        // Any collider on occlusionMask between ear and sound blocks hearing, trigger colliders
        // included.
        if (Physics.Raycast(
                from,
                dir.normalized,
                out RaycastHit hit,
                dist,
                occlusionMask,
                QueryTriggerInteraction.Collide))
        {
            return false;
        }

        return true;
    }

    private bool CanHearByWrapping(Vector3 soundPos, float range)
    {
        Vector3 center = earPoint.position;

        if (Vector3.Distance(center, soundPos) > range)
            return false;

        Vector3 toSound = soundPos - center;
        Vector3 flatDir = new Vector3(toSound.x, 0f, toSound.z).normalized;

        // A sound straight above or below leaves no horizontal direction, so the guard's forward
        // is used to place the probes instead.
        if (flatDir.sqrMagnitude < 0.001f)
            flatDir = transform.forward;

        // World up crossed with the horizontal direction is perpendicular to it, which puts one
        // probe wrapOffset to each side of the ear.
        Vector3 right = Vector3.Cross(Vector3.up, flatDir).normalized;

        Vector3 leftProbe = center + right * wrapOffset;
        Vector3 rightProbe = center - right * wrapOffset;

        lastLeftProbe = leftProbe;
        lastRightProbe = rightProbe;

        // These rays use the project's default trigger setting, and one clear side is enough to
        // hear the sound.
        bool leftCanHear =
            !Physics.Raycast(
                leftProbe,
                (soundPos - leftProbe).normalized,
                Vector3.Distance(leftProbe, soundPos),
                occlusionMask
            );

        bool rightCanHear =
            !Physics.Raycast(
                rightProbe,
                (soundPos - rightProbe).normalized,
                Vector3.Distance(rightProbe, soundPos),
                occlusionMask
            );

        return leftCanHear || rightCanHear;
    }

    private void OnDrawGizmos()
    {
        if (!drawGizmos)
            return;

        DrawHearingGizmos();
    }

    private void DrawHearingGizmos()
    {
        Vector3 center = earPoint ? earPoint.position : transform.position;

        // Draw ears
        Gizmos.color = Color.cyan;
        Gizmos.DrawSphere(center, earGizmoSize);

        // Draw last heard sound
        if (lastSoundRange > 0.01f)
        {
            // Nothing is drawn until a sound passes the radius check, since lastSoundRange starts
            // at 0.
            Gizmos.color = Color.yellow;
            Gizmos.DrawSphere(lastSoundPos, 0.12f);

            Gizmos.color = new Color(1f, 1f, 0f, 0.12f);
            Gizmos.DrawSphere(center, lastSoundRange);

            if (allowSimpleWrap)
            {
                Gizmos.color = new Color(0.3f, 0.8f, 1f, 0.08f);
                Gizmos.DrawSphere(center, lastWrappedRange);
            }

            Gizmos.color = lastDirectClear ? Color.green : Color.red;
            Gizmos.DrawLine(center, lastSoundPos);

            if (allowSimpleWrap && !lastDirectClear)
            {
                // The probes show blue when wrapping succeeded and grey when both side rays were
                // blocked.
                Gizmos.color = lastWrapClear ? new Color(0.3f, 0.8f, 1f, 1f) : new Color(0.8f, 0.8f, 0.8f, 1f);
                Gizmos.DrawSphere(lastLeftProbe, 0.5f);
                Gizmos.DrawSphere(lastRightProbe, 0.5f);

                Gizmos.DrawLine(lastLeftProbe, lastSoundPos);
                Gizmos.DrawLine(lastRightProbe, lastSoundPos);
            }
        }
    }
}
