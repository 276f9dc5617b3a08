// A stand-in for the Unity engine: NavMeshAgent, moving straight toward its destination.
using System.Linq;

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, angularSpeed = 120f, acceleration = 8f, stoppingDistance, radius = 0.5f, height = 2f, baseOffset;
        bool stopped;
        Vector3? target;
        public Vector3 velocity { get; set; }
        public bool isStopped { get => stopped; set { stopped = value; if (value) velocity = Vector3.zero; } }
        /// <summary>
        /// Always false in this stub; Unity reports true while a path is still being computed.
        /// </summary>
        public bool pathPending => false;
        public bool hasPath => target.HasValue;
        public Vector3 destination { get => target ?? transform.position; set => SetDestination(value); }
        public float remainingDistance => target.HasValue ? Vector3.Distance(transform.position, target.Value) : 0f;

        public bool SetDestination(Vector3 target)
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh.");
                return false;
            }
            this.target = target;
            return true;
        }

        public bool Warp(Vector3 newPosition) { transform.position = newPosition; velocity = Vector3.zero; return true; }

        internal override void EngineDisable() { target = null; velocity = Vector3.zero; }

        // Each frame, every enabled agent that isn't stopped moves at its speed toward its destination and faces its way.
        internal static void StepAll(float dt)
        {
            foreach (var a in Engine.FindAll<NavMeshAgent>(false).ToList())
            {
                if (!a.isActiveAndEnabled || !a.target.HasValue) continue;
                if (a.stopped || dt <= 0) { a.velocity = Vector3.zero; continue; }
                // This stub moves the agent straight at its full speed, with no acceleration or
                // obstacle avoidance; Unity follows a path planned on the NavMesh.
                Vector3 to = a.target.Value - a.transform.position;
                float dist = to.magnitude;
                if (dist <= a.stoppingDistance || dist < 1e-4f)
                {
                    a.velocity = Vector3.zero;
                    if (dist < 1e-4f) a.target = null;
                    continue;
                }
                float step = System.Math.Min(a.speed * dt, dist);
                Vector3 move = to / dist * step;
                a.transform.position += move;
                a.velocity = move / dt;
                Vector3 flat = new Vector3(move.x, 0, move.z);
                if (flat.sqrMagnitude > 1e-8f)
                    a.transform.rotation = Quaternion.RotateTowards(a.transform.rotation, Quaternion.LookRotation(flat), a.angularSpeed * dt);
            }
        }
    }
}
