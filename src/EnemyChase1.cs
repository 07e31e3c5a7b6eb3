/*
 * Drives an enemy through three states: patrol cycles through waypoints, chase follows the player,
 * and search walks to where the player was last seen. Trigger callbacks on the enemy's collider
 * test whether the player is within the view cone and not behind an obstruction layer. They set
 * either the state directly or the playerInSight flag that Update reads each frame. Update
 * promotes sight to CHASE, turns a finished search back into patrol, then runs the current state's
 * handler.
 */
using UnityEngine;
using UnityEngine.AI;

public class EnemyChase1 : MonoBehaviour
{
    public enum State { PATROL, CHASE, SEARCH }
    /// <summary>
    /// Starts as PATROL, the enum's first value, so a new enemy patrols until it notices the
    /// player.
    /// </summary>
    State state;

    [Header("Pathfinder")]
    public NavMeshAgent agent;
    public Transform player;
    public Transform[] patrolAreas;
    /// <summary>
    /// Index of the next waypoint to visit, kept in range by the modulo in GoToNextPatrolPoint.
    /// </summary>
    int patrolArea;
    
    [Header("Sight")]
    public float viewRange = 10.0f;
    public float viewAngle = 60.0f;
    public LayerMask obstruction; // determined in the inspector in Unity - basically a
    // "list" of tags attributed to game objects to determine if they obstruct "view", e.g. 
    // the enemy can't see through walls but can see through windows.

    bool playerInSight;

    Vector3 lastPlaceSeen;

    void Update()
    {
        // check status
        if (playerInSight)
        {
            setPlayerLastSeen();
            state = State.CHASE;
        }

        // destination reached
        if (!agent.pathPending && agent.remainingDistance < 0.5f
            && state == State.SEARCH)
        {
            // Only a search that has arrived (path computed, under 0.5 units left) reverts to
            // patrol, and the switch below then runs Patrol in the same frame.
            state=State.PATROL;
            GoToNextPatrolPoint();
        }
        // act according to status
        switch (state)
        {
            case State.PATROL: Patrol(); break;
            case State.CHASE: Chase(); break;
            case State.SEARCH: Search(lastPlaceSeen); break;
        }
    }

    void Patrol()
    {
        // destination reached
        if (!agent.pathPending && agent.remainingDistance < 0.5f)
        {
            GoToNextPatrolPoint();
        }
    }

    void GoToNextPatrolPoint()
    {
        // skip it if no points are provided
        if (patrolAreas == null || patrolAreas.Length == 0)
        {
            return;
        }

        // set destination
        Debug.Log("Going to patrol point #" + patrolArea);
        // The index is read before it advances, so the first call targets point 0; with three
        // points the order is 0, 1, 2, 0.
        agent.destination = patrolAreas[patrolArea].position;

        // go to next point - if you've reached the end, go back to the beginning
        patrolArea = (patrolArea + 1) % patrolAreas.Length;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            Vector3 direction = (other.transform.position - agent.transform.position).normalized;
            float angle = Vector3.Angle(agent.transform.forward, direction);
            // Vector3.Angle gives an unsigned angle, so with viewAngle 60 the player must be
            // within 30 degrees of the enemy's forward direction.
            if (angle <= viewAngle * 0.5f && angle >= -viewAngle * 0.5f)
            {
                // Any collider on an obstruction layer between the enemy and the player blocks
                // sight.
                if (!Physics.Raycast(agent.transform.position, direction, 
                    Vector3.Distance(agent.transform.position, other.transform.position), obstruction))
                {
                    state = State.CHASE;
                }
                    
                else
                {
                    Debug.Log("Player not detected within radius AND angle");
                }
            }
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // Uses the assigned player field rather than the collider's transform, unlike the
            // enter and exit handlers.
            Vector3 direction = (player.position - agent.transform.position).normalized;
            float angle = Vector3.Angle(agent.transform.forward, direction);
            if (angle <= viewAngle * 0.5f && angle >= -viewAngle * 0.5f)
            {
                if (!Physics.Raycast(agent.transform.position, direction,
                    Vector3.Distance(agent.transform.position, player.position), obstruction))
                {
                    setPlayerLastSeen();
                    playerInSight = true;
                }

                else
                {
                    playerInSight = false;
                }
            }
            else
            {
                playerInSight = false;
            }
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            playerInSight = false;
            Vector3 direction = (other.transform.position - agent.transform.position).normalized;
            float angle = Vector3.Angle(agent.transform.forward, direction);
            if (angle <= viewAngle * 0.5f && angle >= -viewAngle * 0.5f &&
                !Physics.Raycast(agent.transform.position, direction,
                    Vector3.Distance(agent.transform.position, other.transform.position), obstruction))
            {
                setPlayerLastSeen();
                // Leaving the trigger while still visible starts a search at the exit position;
                // leaving unseen keeps the current state.
                state = State.SEARCH;
            }
            else
            {
                return;
            }
        }
    }

    void Chase()
    {
        // Re-targeting every frame lets the agent follow a moving player.
        agent.destination = player.transform.position;

        // Enemy "loses" player after certain distance
        if (Vector3.Distance(agent.transform.position, player.transform.position) > 10f)//lose target at 10m
        {
            // Beyond 10 units this overwrites the destination just set, so the agent heads for
            // lastPlaceSeen instead and stays in SEARCH until sight returns or it arrives.
            Search(lastPlaceSeen);
        }
    }

    void Search(Vector3 place) 
    {
        state = State.SEARCH;
        lastPlaceSeen = place;
        agent.destination = lastPlaceSeen;
    }

    void setPlayerLastSeen()
    {
        lastPlaceSeen = player.position;
    }
}
