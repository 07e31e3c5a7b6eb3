/*
 * Runs a guard's patrol, chase and search behaviour on a NavMeshAgent. Each frame while canAct is
 * true it refreshes playerInSight, switches to CHASE on sight and to SEARCH when sight is lost,
 * then runs the current state's step. AIHearing calls OnHeardSound to start a search at a sound,
 * and GuardController clears canAct to pin the agent in place.
 */
using UnityEngine;
using UnityEngine.AI;

public class EnemyChase : MonoBehaviour
{
    [Header("Movement Speeds")]
    [SerializeField] public float patrolSpeed = 1.5f;
    [SerializeField] public float chaseSpeed = 3f;
    [SerializeField] public float searchSpeed = 2f;

    [SerializeField] public State state;
    public NavMeshAgent agent;
    public Transform player;
    public Transform[] patrolAreas;
    /// <summary>
    /// Index of the next patrol point to visit, advanced with wraparound by GoToNextPatrolPoint.
    /// </summary>
    int patrolArea;

    public LayerMask obstruction;

    public bool playerInSight;

    public float viewRange = 10f, viewAngle = 90f, eyeHeight = 1.6f;

    Vector3 lastPlaceSeen;
    float heardRecentlyTimer, searchTimer, repathTimer, nextSearchPointTimer;
    public float searchDuration = 30f, searchRadius = 4f, repathRate = 0.15f;

    public bool canAct = true;

    void Start()
    {
        // Start walking between points
        if (agent && patrolAreas!=null && patrolAreas.Length > 0)
        {
            agent.speed = patrolSpeed; // walk speed
            GoToNextPatrolPoint();
            agent.angularSpeed = 180f;
        }

    }   

    void Update()
    {      
        if (canAct)
        {
            // Sight is checked first, so a guard that sees the player enters CHASE this frame.
            // Losing sight during CHASE starts a search from the last seen position.
            playerInSight = CanSeePlayer();

            heardRecentlyTimer -= Time.deltaTime;

            if (playerInSight)
            {
                lastPlaceSeen = player.position;
                if (state != State.CHASE) state = State.CHASE;
            }
            else if (state == State.CHASE)
            {
                StartSearch();
            }

            switch (state)
            {
                case State.PATROL:
                    Patrol();
                    break;
                case State.CHASE:
                    Chase();
                    break;
                case State.SEARCH:
                    Search();
                    break;
            }
        }
        else
        { 
            // While canAct is false the agent is sent to its own position, which holds it in
            // place.
            agent.SetDestination(transform.position);  
        }

    }

    void Patrol()
    {
        if (patrolAreas == null || patrolAreas.Length == 0) return;

        if (agent.speed != patrolSpeed)
            agent.speed = patrolSpeed;

        if (!agent.pathPending && agent.remainingDistance <= .5f)
            GoToNextPatrolPoint();
    }

    void GoToNextPatrolPoint()
    {
        if (patrolAreas == null || patrolAreas.Length == 0) return;
        agent.SetDestination(patrolAreas[patrolArea].position);
        // Example with three points: index 2 sends the agent to point 2 and wraps the index to 0.
        patrolArea = (patrolArea + 1) % patrolAreas.Length;
    }

    void Chase()
    {
        if (agent.speed != chaseSpeed)
            agent.speed = chaseSpeed;

        repathTimer -= Time.deltaTime;

        // Path requests are throttled: with repathRate 0.15 the destination is refreshed about six
        // or seven times a second. repathTimer starts at 0, so the first chase frame repaths at
        // once.
        if (repathTimer <= 0f)
        {
            repathTimer = repathRate;
            agent.SetDestination(player.position);
        }
    }

    void StartSearch()
    {
        state = State.SEARCH;
        searchTimer = searchDuration;
        // With this timer at 0, the first Search call picks a random point near lastPlaceSeen
        // right away. When such a point is found, it replaces the destination set below.
        nextSearchPointTimer = 0f;
        agent.SetDestination(lastPlaceSeen);
    }

    void Search()
    {
        if (agent.speed != searchSpeed)
            agent.speed = searchSpeed;

        if (heardRecentlyTimer <= 0f)
        {
            state = State.SEARCH;
        }

        searchTimer -= Time.deltaTime;

        // After searchDuration seconds with no new sighting or sound (30 by default), the guard
        // resumes patrol at its next point.
        if (searchTimer <= 0f)
        {
            state = State.PATROL;
            GoToNextPatrolPoint();
            return;
        }

        nextSearchPointTimer -= Time.deltaTime;

        // A new search point is chosen on arrival within 0.8 units or every 0.8 seconds, whichever
        // comes first.
        if ((!agent.pathPending && agent.remainingDistance <= 0.8f) || nextSearchPointTimer <= 0f)
        {
            nextSearchPointTimer = 0.8f;
            if (TryGetRandomPoint(lastPlaceSeen, searchRadius, out var point))
                agent.SetDestination(point);
        }
    }

    bool TryGetRandomPoint(Vector3 center, float radius, out Vector3 result)
    {
        for (int i = 0; i < 10; ++i)
        {
            // insideUnitSphere also varies height, and SamplePosition snaps each candidate to the
            // NavMesh within 2 units. It tries up to 10 times before returning center and false.
            Vector3 randomPoint = center + Random.insideUnitSphere * radius;
            if (NavMesh.SamplePosition(randomPoint, out var hit, 2.0f, NavMesh.AllAreas))
            {
                result = hit.position;
                return true;
            }
        }
        result = center;
        return false;
    }
    bool CanSeePlayer()
    {
        if (!player) return false;

        Vector3 eye = transform.position + Vector3.up * eyeHeight;
        // Aims from an eye eyeHeight above the guard's pivot at a point 1 unit above the player's
        // pivot.
        Vector3 to = (player.position + Vector3.up * 1.0f) - eye;
        float dist = to.magnitude;
        Vector3 dir = to / dist;

        float angle = Vector3.Angle(transform.forward, dir);
        // The cone is split evenly, so a viewAngle of 90 accepts directions up to 45 degrees
        // either side of forward.
        if (dist > viewRange || angle > viewAngle * .5f) return false;

        if (Physics.Raycast(eye, dir, dist, obstruction)) return false;

        return true;
    }

    public void OnHeardSound(Vector3 pos, EmittedSoundType type)
    {
        if (playerInSight) return; // prioritise direct sight

        // Each heard sound restarts the search from its position, so repeated noises keep the full
        // searchDuration running.
        heardRecentlyTimer = 3f;
        lastPlaceSeen = pos;
        StartSearch();
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        // Scene-view aid: the red rays mark the edges of the vision cone 0.62 units above the
        // pivot, and the green ray marks forward.
        Gizmos.DrawRay(transform.position + Vector3.up * 0.62f, Quaternion.Euler(0, -viewAngle / 2, 0) * transform.forward * viewRange);
        Gizmos.DrawRay(transform.position + Vector3.up * 0.62f, Quaternion.Euler(0, viewAngle / 2, 0) * transform.forward * viewRange);

        Gizmos.color = Color.green;
        Gizmos.DrawRay(transform.position + Vector3.up * 0.62f, Quaternion.Euler(0, 0, 0) * transform.forward * viewRange);

        Gizmos.color = Color.white;
        Gizmos.DrawRay(transform.position + Vector3.up * 0.62f, Quaternion.Euler(0, viewAngle, 0) * transform.forward * viewRange);

    }

    public enum State { PATROL, CHASE, SEARCH };
}
