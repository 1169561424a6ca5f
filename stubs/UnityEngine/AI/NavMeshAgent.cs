// Stand-in for UnityEngine.AI.NavMeshAgent (engine; written from the game's calls).
namespace UnityEngine.AI
{
    /// <summary>
    /// An agent that walks straight to its destination at speed each frame, facing its motion,
    /// and drops its path once within stoppingDistance. There are no obstacles: every point is on
    /// the mesh and every path is found at once.
    /// </summary>
    public class NavMeshAgent : Behaviour
    {
        private Vector3 destinationPoint;
        private bool pathSet;
        private Vector3 currentVelocity;

        public float speed { get; set; } = 3.5f;

        public float angularSpeed { get; set; } = 120f;

        public float stoppingDistance { get; set; }

        public float baseOffset { get; set; }

        public bool updatePosition { get; set; } = true;

        public bool updateRotation { get; set; } = true;

        public bool isStopped { get; set; }

        public ObstacleAvoidanceType obstacleAvoidanceType { get; set; } = ObstacleAvoidanceType.HighQualityObstacleAvoidance;

        public Vector3 destination
        {
            get { return this.destinationPoint; }
            set { this.SetDestination(value); }
        }

        public bool hasPath
        {
            get { return this.pathSet; }
        }

        public bool pathPending
        {
            // Always false in this stub, because SetDestination sets the path at once; Unity works
            // out the path asynchronously and reports true until it is ready.
            get { return false; }
        }

        public bool isOnNavMesh
        {
            // This stub checks only that the agent is enabled and its object active; Unity also
            // needs the agent to be placed on a built nav mesh.
            get { return this.enabled && this.gameObject.activeInHierarchy; }
        }

        public Vector3 velocity
        {
            get { return this.currentVelocity; }
        }

        public float remainingDistance
        {
            get { return Vector3.Distance(this.transform.position, this.destinationPoint); }
        }

        public bool SetDestination(Vector3 target)
        {
            this.destinationPoint = target;
            this.pathSet = true;
            return true;
        }

        public void ResetPath()
        {
            this.pathSet = false;
            this.currentVelocity = Vector3.zero;
        }

        public void Stop()
        {
            this.isStopped = true;
            this.currentVelocity = Vector3.zero;
        }

        public void Stop(bool stopUpdates)
        {
            this.Stop();
        }

        public void Resume()
        {
            this.isStopped = false;
        }

        public bool Warp(Vector3 newPosition)
        {
            this.transform.position = newPosition;
            this.destinationPoint = newPosition;
            this.ResetPath();
            return this.isOnNavMesh;
        }

        private void OnDisable()
        {
            this.ResetPath();
        }

        private void Update()
        {
            if (!this.pathSet || this.isStopped || !this.updatePosition)
            {
                this.currentVelocity = Vector3.zero;
                return;
            }
            Vector3 position = this.transform.position;
            Vector3 toTarget = this.destinationPoint - position;
            if (toTarget.magnitude > this.stoppingDistance)
            {
                this.transform.position = Vector3.MoveTowards(position, this.destinationPoint, this.speed * Time.deltaTime);
                // Velocity jumps to full speed at once, with no acceleration as in Unity.
                this.currentVelocity = toTarget.normalized * this.speed;
                Vector3 flat = new Vector3(toTarget.x, 0f, toTarget.z);
                if (this.updateRotation && flat != Vector3.zero)
                {
                    this.transform.rotation = Quaternion.LookRotation(flat, Vector3.up);
                }
            }
            if (this.remainingDistance <= this.stoppingDistance)
            {
                this.ResetPath();
            }
        }
    }
}
