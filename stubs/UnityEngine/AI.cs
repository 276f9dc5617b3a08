// A stand-in for the Unity engine: NavMeshAgent, moving straight toward its destination.
using System.Linq;

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, angularSpeed = 120f, acceleration = 8f, stoppingDistance, radius = 0.5f, height = 2f, baseOffset;
        public bool autoBraking = true, updateRotation = true, updatePosition = true, autoRepath = true;
        bool stopped;
        Vector3? target;
        public Vector3 velocity { get; set; }
        public bool isStopped { get => stopped; set { stopped = value; if (value) velocity = Vector3.zero; } }
        public bool pathPending => false;
        public bool isOnNavMesh => isActiveAndEnabled;
        public bool hasPath => target.HasValue;
        public Vector3 nextPosition => transform.position;
        public Vector3 destination { get => target ?? transform.position; set => SetDestination(value); }
        public float remainingDistance => target.HasValue ? Vector3.Distance(transform.position, target.Value) : 0f;
        public Vector3 steeringTarget => destination;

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
        public void ResetPath() { target = null; velocity = Vector3.zero; }
        public bool Warp(Vector3 position) { transform.position = position; target = null; return true; }
        public void Stop() => isStopped = true;
        public void Resume() => isStopped = false;
        public void Move(Vector3 offset) => transform.position += offset;

        internal override void EngineDisable() { target = null; velocity = Vector3.zero; }

        // Each frame, every enabled agent that isn't stopped moves at its speed toward its destination and faces its way.
        internal static void StepAll(float dt)
        {
            foreach (var a in Engine.FindAll<NavMeshAgent>(false).ToList())
            {
                if (!a.isActiveAndEnabled || !a.target.HasValue) continue;
                if (a.stopped || dt <= 0) { a.velocity = Vector3.zero; continue; }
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
                if (a.updatePosition) a.transform.position += move;
                a.velocity = move / dt;
                Vector3 flat = new Vector3(move.x, 0, move.z);
                if (a.updateRotation && flat.sqrMagnitude > 1e-8f)
                    a.transform.rotation = Quaternion.RotateTowards(a.transform.rotation, Quaternion.LookRotation(flat), a.angularSpeed * dt);
            }
        }
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;
        public static bool SamplePosition(Vector3 source, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = source, hit = true };
            return true;
        }
    }
    public struct NavMeshHit { public Vector3 position; public bool hit; public float distance; }
}
