// Stand-in for the engine's physics: box colliders for raycasts and contacts, rigidbodies that
// turn forces into velocities at each fixed step, and hinge joints that keep their motor and limits.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public class Collider : Behaviour
    {
        /// <summary>
        /// Only BoxCollider overrides these, so any other collider is never hit by a ray and has
        /// bounds shrunk to its position in this stub, unlike Unity, where every collider shape has
        /// its own geometry for raycasts and contacts.
        /// </summary>
        internal virtual bool Raycast(Ray ray, out float distance) { distance = 0; return false; }
        internal virtual void Bounds(out Vector3 min, out Vector3 max) { min = max = transform.position; }
        internal Rigidbody body
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody r = t.GetComponent<Rigidbody>();
                    if (r) return r;
                }
                return null;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override bool Raycast(Ray ray, out float distance)
        {
            // The slab test in the box's own space; the distance is measured back in world space.
            Vector3 o = transform.InverseTransformPoint(ray.origin) - center;
            Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - center - o;
            double near = double.NegativeInfinity, far = double.PositiveInfinity;
            distance = 0;
            for (int i = 0; i < 3; i++)
            {
                double h = size[i] / 2;
                if (Math.Abs(d[i]) < 1e-9)
                {
                    if (Math.Abs(o[i]) > h) return false;
                    continue;
                }
                double t1 = (-h - o[i]) / d[i], t2 = (h - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            // A ray that starts inside the box hits it at distance 0 here, unlike Unity, whose
            // raycasts do not detect a collider the ray starts inside.
            if (far < Math.Max(near, 0)) return false;
            double t = Math.Max(near, 0);
            distance = Vector3.Distance(ray.origin, transform.TransformPoint(center + o + d * (float)t));
            return true;
        }

        internal override void Bounds(out Vector3 min, out Vector3 max)
        {
            min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            max = -min;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
                Vector3 p = transform.TransformPoint(center + Vector3.Scale(corner, size));
                for (int k = 0; k < 3; k++)
                {
                    min[k] = Math.Min(min[k], p[k]);
                    max[k] = Math.Max(max[k], p[k]);
                }
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity, centerOfMass;
        public float mass = 1;
        public float maxAngularVelocity = 7;
        Vector3 force, torque;

        public void AddRelativeForce(Vector3 relativeForce) { force += transform.rotation * relativeForce; }
        public void AddRelativeTorque(float x, float y, float z) { torque += transform.rotation * new Vector3(x, y, z); }

        /// <summary>
        /// In this stub no gravity, drag or contact response acts, and torque is divided by mass,
        /// not by an inertia tensor, unlike Unity, where a rigidbody falls under gravity by default
        /// and turns by its inertia.
        /// </summary>
        internal void Step(float dt)
        {
            velocity += force / mass * dt;
            angularVelocity += torque / mass * dt;
            if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
            force = torque = Vector3.zero;
            transform.position += velocity * dt;
            float angle = angularVelocity.magnitude * dt * Mathf.Rad2Deg;
            if (angle > 0) transform.rotation = Quaternion.AngleAxis(angle, angularVelocity) * transform.rotation;
        }
    }

    public struct JointMotor
    {
        public float targetVelocity;
    }

    public struct JointLimits
    {
        public float min, max;
    }

    /// <summary>
    /// Motor and limits are only stored here and move nothing, unlike Unity, where they drive and
    /// bound the joined bodies.
    /// </summary>
    public class HingeJoint : Component
    {
        public JointMotor motor;
        public bool useMotor;
        public JointLimits limits;
    }

    public static class Physics
    {
        internal static HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

        static List<Collider> Colliders()
        {
            List<Collider> all = new List<Collider>();
            foreach (GameObject go in Engine.objects)
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Collider c in go.GetComponents<Collider>())
                    if (c.enabled) all.Add(c);
            }
            return all;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        }

        /// <summary>The nearest enabled collider on an active object in the mask.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float best = maxDistance;
            bool found = false;
            foreach (Collider c in Colliders())
            {
                float d;
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || !c.Raycast(ray, out d) || d > best) continue;
                best = d;
                found = true;
                hitInfo = new RaycastHit { collider = c, point = ray.origin + ray.direction * d };
            }
            return found;
        }

        /// <summary>One fixed step: bodies move, then overlapping colliders, one with a body, get
        /// OnCollisionStay, and those that parted OnCollisionExit.</summary>
        internal static void Step(float dt)
        {
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                Rigidbody r = go.GetComponent<Rigidbody>();
                if (r) r.Step(dt);
            }
            List<Collider> all = Colliders();
            HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    Rigidbody ra = a.body, rb = b.body;
                    if ((!ra && !rb) || ra == rb) continue;
                    Vector3 amin, amax, bmin, bmax;
                    a.Bounds(out amin, out amax);
                    b.Bounds(out bmin, out bmax);
                    bool overlap = true;
                    for (int k = 0; k < 3; k++)
                        overlap &= amin[k] <= bmax[k] && bmin[k] <= amax[k];
                    if (overlap) now.Add(new KeyValuePair<Collider, Collider>(a, b));
                }
            }
            foreach (var pair in now) Send(pair, "OnCollisionStay");
            foreach (var pair in touching)
                if (!now.Contains(pair)) Send(pair, "OnCollisionExit");
            touching = now;
        }

        static void Send(KeyValuePair<Collider, Collider> pair, string message)
        {
            if (pair.Key) pair.Key.gameObject.SendMessage(message, new Collision { collider = pair.Value });
            if (pair.Value) pair.Value.gameObject.SendMessage(message, new Collision { collider = pair.Key });
        }
    }
}
