// Stand-in for Unity's UnityEngine.AI.NavMeshAgent (engine not available here): walks straight toward the destination at its speed, with no navigation mesh.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float angularSpeed = 120f;
        public float acceleration = 8f;
        public float stoppingDistance;
        public bool updateRotation = true;

        private bool m_isStopped;
        private Vector3 m_destination;

        public bool hasPath { get; private set; }
        public Vector3 velocity { get; set; }

        public bool isStopped
        {
            get => m_isStopped;
            set { m_isStopped = value; if (value) velocity = Vector3.zero; }
        }

        public Vector3 destination { get => hasPath ? m_destination : transform.position; set => SetDestination(value); }

        public float remainingDistance => hasPath ? Vector3.Distance(transform.position, m_destination) : 0f;

        // Like Unity, an agent that is disabled or on an inactive object does not take a destination.
        public bool SetDestination(Vector3 target)
        {
            if (!isActiveAndEnabled) return false;
            m_destination = target;
            hasPath = true;
            return true;
        }

        public void ResetPath() { hasPath = false; velocity = Vector3.zero; }

        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            ResetPath();
            return true;
        }

        // Moves by the offset right away, as Unity does, without changing the path.
        public void Move(Vector3 offset)
        {
            if (!isActiveAndEnabled) return;
            transform.position = transform.position + offset;
        }

        // A disabled agent forgets its path.
        private void OnDisable() => ResetPath();

        // One frame of walking.
        private void Update()
        {
            float deltaTime = Time.deltaTime;
            if (!hasPath || m_isStopped) { velocity = Vector3.zero; return; }
            Vector3 pos = transform.position;
            Vector3 toTarget = m_destination - pos;
            float left = toTarget.magnitude - stoppingDistance;
            if (left <= 0f)
            {
                velocity = Vector3.zero;
                if (toTarget.magnitude < 1e-4f) hasPath = false;
                return;
            }
            Vector3 dir = toTarget.normalized;
            float step = Mathf.Min(speed * deltaTime, left);
            transform.position = pos + dir * step;
            velocity = deltaTime > 0f ? dir * (step / deltaTime) : Vector3.zero;
            Vector3 flat = new Vector3(dir.x, 0f, dir.z);
            if (updateRotation && flat.sqrMagnitude > 1e-8f) transform.rotation = Quaternion.LookRotation(flat);
        }
    }
}
