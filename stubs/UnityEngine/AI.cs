// Stand-in for Unity's navigation (UnityEngine.AI), which is not in this repository: no navigation
// mesh, the agent walks a straight line to its destination at its speed and stops once within its
// stopping distance.
namespace UnityEngine.AI
{
    public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }

    public class NavMeshAgent : Behaviour
    {
        Vector3 destination;
        bool pathSet;

        public float speed { get; set; } = 3.5f;
        public float stoppingDistance { get; set; }
        public bool hasPath { get { return pathSet && enabled; } }
        // A straight line needs no computing, so a path is never pending.
        public bool pathPending { get { return false; } }
        public NavMeshPathStatus pathStatus { get { return NavMeshPathStatus.PathComplete; } }
        public float remainingDistance { get { return hasPath ? Vector3.Distance(transform.position, destination) : 0; } }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            pathSet = true;
            return true;
        }

        void OnDisable() { pathSet = false; }

        void Update()
        {
            if (!pathSet) return;
            float distance = Vector3.Distance(transform.position, destination);
            if (distance <= stoppingDistance) return;
            float step = Mathf.Clamp(speed * Time.deltaTime, 0, distance - stoppingDistance);
            transform.position = Vector3.MoveTowards(transform.position, destination, step);
        }
    }

    public class NavMeshObstacle : Behaviour
    {
    }
}
