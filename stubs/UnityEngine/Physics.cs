// A stand-in for the Unity engine: colliders as axis-aligned boxes, raycasts, rigidbodies, contacts and mouse events.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }
    [Flags] public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }
    public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }
    [Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }


    public class Collider : Component
    {
        bool enabledField = true;
        public bool isTrigger;
        public bool enabled { get => enabledField; set => enabledField = value; }
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        internal bool Active => enabledField && !destroyed && gameObject != null && gameObject.activeInHierarchy;

        // The collider's shape in its own space, as a box: centre and size.
        internal virtual Bounds LocalBox => new Bounds(Vector3.zero, Vector3.one);

        /// <summary>
        /// Every collider is treated as its local box turned into a world axis-aligned box, so
        /// raycasts, overlaps and contacts use that box and not the sphere, capsule or mesh shape
        /// Unity tests.
        /// </summary>
        public Bounds bounds
        {
            get
            {
                Bounds l = LocalBox;
                Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = l.center + Vector3.Scale(l.extents, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                    Vector3 w = transform.TransformPoint(corner);
                    min = Vector3.Min(min, w); max = Vector3.Max(max, w);
                }
                return new Bounds((min + max) / 2, max - min);
            }
        }

        /// <summary>
        /// Clamps into the world box, so for a rotated box, a capsule or a mesh the point can
        /// differ from Unity's, which uses the collider's own shape.
        /// </summary>
        public Vector3 ClosestPoint(Vector3 p)
        {
            Bounds b = bounds;
            return Vector3.Max(b.min, Vector3.Min(b.max, p));
        }

        public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = default;
            if (!Physics.HitBox(bounds, ray, out float d, out Vector3 n) || d > maxDistance) return false;
            hit = new RaycastHit { collider = this, distance = d, point = ray.GetPoint(d), normal = n };
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        internal override Bounds LocalBox => new Bounds(center, size);
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, height = 2f;
        public int direction = 1;
        /// <summary>
        /// A capsule is approximated as the box around it, with height along the direction axis,
        /// e.g. radius 0.5 and height 2 on axis 1 gives size (1, 2, 1); Unity tests the rounded
        /// shape.
        /// </summary>
        internal override Bounds LocalBox
        {
            get
            {
                Vector3 s = Vector3.one * radius * 2;
                s[direction] = Math.Max(height, radius * 2);
                return new Bounds(center, s);
            }
        }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;
        /// <summary>
        /// Uses the mesh's bounding box rather than its triangles, and a unit box when there is no
        /// mesh or it has no vertices.
        /// </summary>
        internal override Bounds LocalBox => sharedMesh != null && sharedMesh.vertices.Length > 0 ? sharedMesh.bounds : base.LocalBox;
    }

    public class CharacterController : Collider
    {
        public float radius = 0.5f, height = 2f, slopeLimit = 45f, stepOffset = 0.3f, skinWidth = 0.08f, minMoveDistance;
        public Vector3 center;
        public bool isGrounded { get; private set; }
        public Vector3 velocity { get; private set; }
        public CollisionFlags collisionFlags { get; private set; }
        internal override Bounds LocalBox => new Bounds(center, new Vector3(radius * 2, Math.Max(height, radius * 2), radius * 2));

        // Moves the transform; a downward move stops on top of a solid collider below.
        public CollisionFlags Move(Vector3 motion)
        {
            Vector3 before = transform.position;
            Bounds b = bounds;
            transform.position = before + motion;
            collisionFlags = CollisionFlags.None;
            // Only a move with no upward part is checked, and only against ground below; sideways
            // and upward moves pass through colliders, where Unity's controller slides along them
            // and also handles slopes and steps.
            if (motion.y <= 0 && Physics.Support(this, b, bounds, out float top))
            {
                transform.position += new Vector3(0, top - bounds.min.y, 0);
                collisionFlags = CollisionFlags.Below;
            }
            isGrounded = collisionFlags == CollisionFlags.Below;
            velocity = Time.deltaTime > 0 ? (transform.position - before) / Time.deltaTime : Vector3.zero;
            return collisionFlags;
        }

    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1f, drag, angularDrag = 0.05f, maxAngularVelocity = 7f, sleepThreshold = 0.005f;
        public bool useGravity = true, isKinematic, detectCollisions = true;
        public RigidbodyConstraints constraints;
        public RigidbodyInterpolation interpolation;
        internal Vector3 pendingVelocity, pendingAngular;
        internal Vector3? movePosition;

        public bool freezeRotation
        {
            get => (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation;
            set => constraints = value ? constraints | RigidbodyConstraints.FreezeRotation : constraints & ~RigidbodyConstraints.FreezeRotation;
        }
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

        /// <summary>
        /// The mode has no default here; Unity's AddForce and AddTorque default it to
        /// ForceMode.Force.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode) => pendingVelocity += Change(force, mode);
        public void AddTorque(Vector3 torque, ForceMode mode) => pendingAngular += Change(torque, mode);
        // A force becomes a change of velocity at the next fixed step.
        Vector3 Change(Vector3 f, ForceMode mode)
        {
            float dt = Time.fixedDeltaTime;
            switch (mode)
            {
                case ForceMode.Force: return f / mass * dt;
                case ForceMode.Acceleration: return f * dt;
                case ForceMode.Impulse: return f / mass;
                default: return f;
            }
        }

        public void MovePosition(Vector3 p) => movePosition = p;

        internal void Step(float dt)
        {
            if (movePosition.HasValue) { transform.position = movePosition.Value; movePosition = null; }
            if (isKinematic) { pendingVelocity = pendingAngular = Vector3.zero; return; }
            Collider own = GetComponentsInChildren<Collider>().FirstOrDefault(c => !c.isTrigger && c.Active);
            Bounds before = own != null ? own.bounds : default;
            velocity += pendingVelocity + (useGravity ? Physics.gravity * dt : Vector3.zero);
            angularVelocity += pendingAngular;
            pendingVelocity = pendingAngular = Vector3.zero;
            velocity *= Math.Max(0, 1 - drag * dt);
            angularVelocity *= Math.Max(0, 1 - angularDrag * dt);
            if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0;
            if (freezeRotation) angularVelocity = Vector3.zero;
            transform.position += velocity * dt;
            if (angularVelocity.sqrMagnitude > 0)
                transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
            // Only landing on top of a collider is resolved; a body moving sideways or upward
            // passes through others, unlike Unity's physics, which pushes bodies apart on every
            // side.
            if (own != null && velocity.y <= 0 && Physics.Support(own, before, own.bounds, out float top))
            {
                transform.position += new Vector3(0, top - own.bounds.min.y, 0);
                velocity.y = 0;
            }
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }
        /// <summary>
        /// Moves the transform at once; Unity's Rigidbody2D.MovePosition takes effect at the next
        /// physics step.
        /// </summary>
        public void MovePosition(Vector2 p) => position = p;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point, normal;
        public float distance;
        public Transform transform => collider?.transform;
    }

    public struct ContactPoint
    {
        public Vector3 point, normal;
        public Collider thisCollider, otherCollider;
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Rigidbody rigidbody => collider.attachedRigidbody;
        public Vector3 relativeVelocity { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;
        public const int AllLayers = ~0;
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        public static bool queriesHitTriggers = true;
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
        static GameObject mouseOver, mousePressed;

        internal static void Reset()
        {
            gravity = new Vector3(0, -9.81f, 0); queriesHitTriggers = true;
            contacts.Clear(); mouseOver = mousePressed = null;
        }

        internal static List<Collider> AllColliders() => Engine.FindAll<Collider>(false).Where(c => c.Active).ToList();

        // ---- queries ----
        internal static bool HitBox(Bounds b, Ray ray, out float distance, out Vector3 normal)
        {
            distance = 0; normal = Vector3.zero;
            if (b.Contains(ray.origin)) return false;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = 0;
            for (int i = 0; i < 3; i++)
            {
                float o = ray.origin[i], d = ray.direction[i], lo = b.min[i], hi = b.max[i];
                if (Math.Abs(d) < 1e-9f) { if (o < lo || o > hi) return false; continue; }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > tmin) { tmin = t1; axis = i; }
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            if (tmin < 0) return false;
            distance = tmin;
            normal = Vector3.zero;
            normal[axis] = ray.direction[axis] > 0 ? -1 : 1;
            return true;
        }

        static bool Counts(Collider c, int mask, QueryTriggerInteraction q) =>
            (mask & (1 << c.gameObject.layer)) != 0 &&
            (!c.isTrigger || (q == QueryTriggerInteraction.Collide || (q == QueryTriggerInteraction.UseGlobal && queriesHitTriggers)));

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            var hits = new List<RaycastHit>();
            foreach (var c in AllColliders())
                if (Counts(c, layerMask, q) && c.Raycast(ray, out RaycastHit h, maxDistance)) hits.Add(h);
            return hits.OrderBy(h => h.distance).ToArray();
        }
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            var all = RaycastAll(ray, maxDistance, layerMask, q);
            hit = all.FirstOrDefault();
            return all.Length > 0;
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) =>
            Raycast(new Ray(origin, direction), out hit, maxDistance, layerMask, q);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) =>
            Raycast(new Ray(origin, direction), out _, maxDistance, layerMask, q);

        /// <summary>
        /// The distance is measured to each collider's world box, so a rotated or round collider
        /// may count where Unity, which tests the real shape, would not.
        /// </summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) =>
            AllColliders().Where(c => Counts(c, layerMask, q) && (c.ClosestPoint(position) - position).sqrMagnitude <= radius * radius).ToArray();

        // ---- bodies ----
        // Whether a body that moved from one box to another came down onto a solid collider, or grew into one that
        // up is the shortest way out of (the engine pushes it out); the top it rests on.
        internal static bool Support(Collider self, Bounds before, Bounds after, out float top)
        {
            top = float.NegativeInfinity;
            Rigidbody own = self.attachedRigidbody;
            foreach (var c in AllColliders())
            {
                if (c == self || c.isTrigger || (own != null && c.attachedRigidbody == own)) continue;
                Bounds b = c.bounds;
                float side = Math.Min(Math.Min(after.max.x - b.min.x, b.max.x - after.min.x), Math.Min(after.max.z - b.min.z, b.max.z - after.min.z));
                bool landed = before.min.y >= b.max.y - 0.05f || (after.max.y > b.min.y && b.max.y - after.min.y <= side);
                if (side > 0 && after.min.y < b.max.y && landed && b.max.y > top) top = b.max.y;
            }
            return !float.IsNegativeInfinity(top);
        }

        static bool IsBody(Collider c) => c is CharacterController || c.attachedRigidbody != null;
        static bool Dynamic(Collider c) => c.attachedRigidbody != null && !c.attachedRigidbody.isKinematic;

        static bool Touching(Bounds a, Bounds b)
        {
            const float e = 0.01f;
            return a.min.x <= b.max.x + e && a.max.x >= b.min.x - e && a.min.y <= b.max.y + e && a.max.y >= b.min.y - e
                && a.min.z <= b.max.z + e && a.max.z >= b.min.z - e;
        }

        internal static void Step(float dt)
        {
            foreach (var rb in Engine.FindAll<Rigidbody>(false).ToList()) if (!rb.destroyed) rb.Step(dt);
            var cols = AllColliders();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    if (!IsBody(a) && !IsBody(b)) continue;
                    // Collisions need a non-kinematic body on one side; triggers any body.
                    if (!a.isTrigger && !b.isTrigger && !Dynamic(a) && !Dynamic(b)) continue;
                    if (a.attachedRigidbody != null && a.attachedRigidbody == b.attachedRigidbody) continue;
                    // Two colliders touch when their world boxes overlap or lie within 0.01 on
                    // every axis, not when their shapes meet as in Unity.
                    if (!Touching(a.bounds, b.bounds)) continue;
                    now.Add((a, b));
                }
            foreach (var p in now) Notify(p, contacts.Contains(p) ? "Stay" : "Enter");
            foreach (var p in contacts)
                if (!now.Contains(p) && p.Item1.Active && p.Item2.Active) Notify(p, "Exit");
            contacts = now;
        }

        static void Notify((Collider a, Collider b) p, string phase)
        {
            if (p.a.destroyed || p.b.destroyed) return;
            bool trigger = p.a.isTrigger || p.b.isTrigger;
            Deliver(p.a, p.b, trigger, phase);
            if (!p.a.destroyed && !p.b.destroyed) Deliver(p.b, p.a, trigger, phase);
        }

        static void Deliver(Collider self, Collider other, bool trigger, string phase)
        {
            object arg = other;
            if (!trigger)
            {
                // A single contact point is reported, the other collider's box clamped toward this
                // collider's box centre, in place of the contact points Unity computes.
                Vector3 point = other.ClosestPoint(self.bounds.center);
                arg = new Collision
                {
                    collider = other,
                    relativeVelocity = (other.attachedRigidbody?.velocity ?? Vector3.zero) - (self.attachedRigidbody?.velocity ?? Vector3.zero),
                    contacts = new[] { new ContactPoint { point = point, normal = (self.bounds.center - point).normalized, thisCollider = self, otherCollider = other } }
                };
            }
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
            Engine.Send(self.gameObject, message, arg);
            Rigidbody rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject && !self.destroyed) Engine.Send(rb.gameObject, message, arg);
        }

        // The collider under the mouse, through the main camera, gets the mouse messages.
        internal static void MouseEvents()
        {
            Camera cam = Camera.main;
            GameObject over = null;
            if (cam != null && Raycast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit hit)) over = hit.collider.gameObject;
            if (mouseOver != null && mouseOver.destroyed) mouseOver = null;
            if (over != mouseOver)
            {
                if (mouseOver != null) Engine.Send(mouseOver, "OnMouseExit");
                mouseOver = over;
                if (over != null) Engine.Send(over, "OnMouseEnter");
            }
            if (over != null) Engine.Send(over, "OnMouseOver");
            if (Input.GetMouseButtonDown(0) && over != null) { mousePressed = over; Engine.Send(over, "OnMouseDown"); }
            else if (Input.GetMouseButton(0) && mousePressed != null && !mousePressed.destroyed) Engine.Send(mousePressed, "OnMouseDrag");
            if (Input.GetMouseButtonUp(0) && mousePressed != null)
            {
                GameObject pressed = mousePressed;
                mousePressed = null;
                if (!pressed.destroyed)
                {
                    Engine.Send(pressed, "OnMouseUp");
                    if (pressed == over) Engine.Send(pressed, "OnMouseUpAsButton");
                }
            }
        }
    }
}
