// Stand-in for Unity's physics: queries and contacts only, no solver. A collider's world bounds are its box
// (center/size through the transform) as an axis-aligned box; bodies integrate velocity, gravity, forces and drag.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Unity's ForceMode also has VelocityChange, which this stub lacks.
    /// </summary>
    public enum ForceMode { Force, Acceleration, Impulse }
    public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public class PhysicMaterial : Object { }

    public class Collider : Component
    {
        bool on = true;
        public bool isTrigger;
        public PhysicMaterial material;
        public bool enabled { get => on; set => on = value; }
        public Rigidbody attachedRigidbody => gameObject.GetComponentInParent<Rigidbody>();
        internal virtual (Vector3 min, Vector3 max) LocalBox => (Vector3.one * -0.5f, Vector3.one * 0.5f);

        /// <summary>The world bounds: the eight corners of the local box through the transform.</summary>
        internal (Vector3 min, Vector3 max) WorldBox()
        {
            (Vector3 lo, Vector3 hi) = LocalBox;
            Vector3 min = Vector3.one * float.MaxValue, max = Vector3.one * float.MinValue;
            for (int i = 0; i < 8; i++)
            {
                Vector3 p = transform.TransformPoint(new Vector3((i & 1) == 0 ? lo.x : hi.x, (i & 2) == 0 ? lo.y : hi.y, (i & 4) == 0 ? lo.z : hi.z));
                for (int k = 0; k < 3; k++) { min[k] = Math.Min(min[k], p[k]); max[k] = Math.Max(max[k], p[k]); }
            }
            return (min, max);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override (Vector3, Vector3) LocalBox => (center - size / 2f, center + size / 2f);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        /// <summary>
        /// The sphere is treated as the cube that encloses it. Raycasts, OverlapSphere and contacts
        /// near its corners therefore hit here, where Unity, which tests the true sphere, would
        /// miss.
        /// </summary>
        internal override (Vector3, Vector3) LocalBox => (center - Vector3.one * radius, center + Vector3.one * radius);
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool useGravity = true, isKinematic, freezeRotation;
        public float mass = 1f, drag, angularDrag = 0.05f;
        public RigidbodyConstraints constraints;
        public RigidbodyInterpolation interpolation;
        Vector3 force;

        public void AddForce(Vector3 f) => AddForce(f, ForceMode.Force);
        public void AddForce(Vector3 f, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: force += f / mass; break;
                case ForceMode.Acceleration: force += f; break;
                case ForceMode.Impulse: velocity += f / mass; break;
            }
        }

        /// <summary>
        /// Only position is integrated. angularVelocity, angularDrag, freezeRotation, the rotation
        /// constraints and interpolation have no effect here, while Unity also turns the body by
        /// its angular velocity.
        /// </summary>
        internal void Step(float dt)
        {
            if (isKinematic) { force = Vector3.zero; return; }
            Vector3 a = force + (useGravity ? Physics.gravity : Vector3.zero);
            force = Vector3.zero;
            velocity = (velocity + a * dt) * Math.Max(0f, 1f - drag * dt);
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0;
            transform.position += velocity * dt;
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform => collider?.transform;
        public Rigidbody rigidbody => collider?.attachedRigidbody;
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Rigidbody rigidbody => collider.attachedRigidbody;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Live() => Engine.Active<Collider>().Where(c => c.enabled && !c.destroyed).ToList();

        static bool Overlap((Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b) =>
            a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y && a.min.z < b.max.z && b.min.z < a.max.z;

        /// <summary>Moves the bodies, then sends trigger and collision messages for the boxes that overlap.</summary>
        internal static void Step(float dt)
        {
            foreach (Rigidbody r in Engine.Active<Rigidbody>())
                r.Step(dt);
            List<Collider> live = Live();
            var boxes = live.ToDictionary(c => c, c => c.WorldBox());
            var bodies = live.ToDictionary(c => c, c => c.attachedRigidbody);
            var now = new HashSet<(Collider, Collider)>();
            foreach (Collider a in live.Where(c => bodies[c] != null))
                foreach (Collider b in live)
                {
                    if (a == b || bodies[b] == bodies[a] || (bodies[b] != null && now.Contains((b, a)))) continue;
                    if (Overlap(boxes[a], boxes[b])) now.Add((a, b));
                }
            foreach ((Collider a, Collider b) in now)
            {
                bool known = touching.Contains((a, b));
                // Solid pairs get only OnCollisionEnter here; Unity also sends OnCollisionStay
                // while they touch and OnCollisionExit when they part.
                if (a.isTrigger || b.isTrigger) { Tell(a, b, known ? "OnTriggerStay" : "OnTriggerEnter"); }
                else if (!known) { Tell(a, b, "OnCollisionEnter"); }
            }
            foreach ((Collider a, Collider b) in touching.Where(p => !now.Contains(p)).ToList())
                if ((a.isTrigger || b.isTrigger) && a && b) Tell(a, b, "OnTriggerExit");
            touching = now;
        }

        static void Tell(Collider a, Collider b, string message)
        {
            bool collision = message == "OnCollisionEnter";
            Deliver(a, message, collision ? (object)new Collision { collider = b } : b);
            if (a && b) Deliver(b, message, collision ? (object)new Collision { collider = a } : a);
        }

        static void Deliver(Collider to, string message, object other)
        {
            var targets = new List<GameObject> { to.gameObject };
            Rigidbody body = to.attachedRigidbody;
            if (body != null && body.gameObject != to.gameObject) targets.Add(body.gameObject);
            // Only active and enabled scripts hear the message in this stub; Unity also sends
            // collision and trigger messages to disabled MonoBehaviours.
            foreach (GameObject g in targets)
                foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToList())
                    if (m.isActiveAndEnabled && g.activeInHierarchy) Engine.Send(m, message, new[] { other });
        }

        public static bool Raycast(Ray ray, out RaycastHit hit) => Raycast(ray.origin, ray.direction, out hit, float.PositiveInfinity);
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) => Raycast(ray.origin, ray.direction, out hit, maxDistance);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
        {
            hit = default;
            float best = maxDistance;
            bool found = false;
            Vector3 d = direction.normalized;
            foreach (Collider c in Live())
            {
                (Vector3 min, Vector3 max) = c.WorldBox();
                float tmin = 0f, tmax = best;
                int axis = -1;
                bool miss = false;
                for (int k = 0; k < 3 && !miss; k++)
                {
                    if (Math.Abs(d[k]) < 1e-8f) { miss = origin[k] < min[k] || origin[k] > max[k]; continue; }
                    float t1 = (min[k] - origin[k]) / d[k], t2 = (max[k] - origin[k]) / d[k];
                    if (t1 > t2) (t1, t2) = (t2, t1);
                    if (t1 > tmin) { tmin = t1; axis = k; }
                    tmax = Math.Min(tmax, t2);
                    miss = tmin > tmax;
                }
                if (miss || axis < 0 || tmin > best) continue;
                best = tmin;
                found = true;
                Vector3 n = Vector3.zero;
                n[axis] = -Math.Sign(d[axis]);
                hit = new RaycastHit { collider = c, distance = tmin, point = origin + d * tmin, normal = n };
            }
            return found;
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) => Raycast(origin, direction, out _, maxDistance);

        public static Collider[] OverlapSphere(Vector3 position, float radius) => Live().Where(c =>
        {
            (Vector3 min, Vector3 max) = c.WorldBox();
            Vector3 p = new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
            return (p - position).sqrMagnitude <= radius * radius;
        }).ToArray();
    }
}
