// Plain stand-in for Unity's navigation: the ground plane y = 0 is the walkable mesh, and an agent
// walks straight to its destination at its speed, facing its way. It is not the engine: it holds
// only what the game's scripts call, written from those callers.
namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position;
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        /// <summary>The nearest point of the ground plane, if it lies within maxDistance.</summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = new Vector3(sourcePosition.x, 0f, sourcePosition.z) };
            return Mathf.Abs(sourcePosition.y) <= maxDistance;
        }
    }

    public class NavMeshAgent : Behaviour
    {
        Vector3 target;
        bool hasPath;

        public float speed = 3.5f;
        public float angularSpeed = 120f;
        public Vector3 velocity { get; private set; }
        public bool pathPending => false;
        /// <summary>0 while the agent has no destination.</summary>
        public float remainingDistance => hasPath ? Vector3.Distance(Flat(transform.position), target) : 0f;

        public Vector3 destination
        {
            get => hasPath ? target : transform.position;
            set
            {
                target = Flat(value);
                hasPath = true;
            }
        }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        static Vector3 Flat(Vector3 v) => new Vector3(v.x, 0f, v.z);

        internal void Tick(float deltaTime)
        {
            if (!hasPath) return;
            Vector3 position = Flat(transform.position);
            Vector3 toTarget = target - position;
            float step = speed * deltaTime;
            if (toTarget.magnitude <= step)
            {
                transform.position = target;
                velocity = deltaTime > 0f && toTarget.magnitude > 0f ? toTarget / deltaTime : Vector3.zero;
                return;
            }
            velocity = toTarget.normalized * speed;
            transform.position = position + velocity * deltaTime;
            transform.rotation = Quaternion.LookRotation(toTarget);
        }
    }
}
