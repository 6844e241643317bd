// Stand-in for Unity's navigation (UnityEngine.AI): a flat NavMesh everywhere, and an agent that
// walks straight to its destination.
namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position;
    }

    public static class NavMesh
    {
        /// <summary>
        /// Ignores areaMask: the hit is the source dropped to height 0, found when that height lies
        /// within maxDistance; Unity looks for the nearest point on a baked NavMesh.
        /// </summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = new Vector3(sourcePosition.x, 0, sourcePosition.z) };
            return System.Math.Abs(sourcePosition.y) <= maxDistance;
        }
    }

    public class NavMeshAgent : Behaviour
    {
        // Seconds that an agent inside stoppingDistance takes to brake to a stand.
        const float BrakeTime = 0.5f;
        public float speed = 3.5f;
        public float stoppingDistance;
        public bool isStopped;
        public bool updatePosition = true;
        public bool updateRotation = true;
        public int areaMask = -1;
        public Vector3 velocity;
        public Vector3 desiredVelocity;
        public bool hasPath;
        public bool pathPending;
        Vector3 m_Destination;
        float m_Braking;

        public Vector3 destination
        {
            get { return m_Destination; }
        }
        public float remainingDistance
        {
            get { return hasPath ? Vector3.Distance(transform.position, m_Destination) : 0f; }
        }

        /// <summary>
        /// Takes the target at once and always returns true; Unity plans a path first.
        /// </summary>
        public bool SetDestination(Vector3 target)
        {
            m_Destination = target;
            hasPath = true;
            return true;
        }

        internal void Tick(float dt)
        {
            desiredVelocity = Vector3.zero;
            if (!hasPath || isStopped)
            {
                velocity = Vector3.zero;
                return;
            }
            Vector3 toGo = m_Destination - transform.position;
            if (toGo.magnitude > stoppingDistance && toGo.magnitude > 1e-3f)
            {
                m_Braking = 0f;
                desiredVelocity = toGo.normalized * speed;
                velocity = desiredVelocity;
                Vector3 step = velocity * dt;
                if (updatePosition)
                {
                    transform.position += step.magnitude > toGo.magnitude ? toGo : step;
                }
                if (updateRotation)
                {
                    transform.rotation = Quaternion.LookRotation(new Vector3(toGo.x, 0, toGo.z));
                }
                return;
            }
            m_Braking += dt;
            if (m_Braking >= BrakeTime)
            {
                velocity = Vector3.zero;
                hasPath = false;
            }
            else
            {
                velocity = velocity * (1f - m_Braking / BrakeTime);
            }
        }
    }
}
