// Stand-in for the Unity engine (not the engine itself): plain physics with no contact response.
// Bodies move by their forces, gravity and drag; box colliders are tested as oriented boxes, and
// touching pairs get OnCollisionEnter or OnTriggerEnter/Stay/Exit; Raycast finds the nearest box.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1, drag;
        public bool isKinematic, useGravity = true;
        public RigidbodyConstraints constraints;

        public void AddForce(Vector3 force, ForceMode mode) =>
            velocity += force / mass * (mode == ForceMode.Impulse ? 1 : Engine.FixedStep);
        public void AddRelativeForce(float x, float y, float z, ForceMode mode) => AddForce(transform.rotation * new Vector3(x, y, z), mode);
        /// <summary>
        /// The position is ignored here, so an off-centre push adds no spin, unlike Unity, where a
        /// force applied away from the centre of mass also adds torque.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode) => AddForce(force, mode);
        public void AddExplosionForce(float force, Vector3 position, float radius, float upwardsModifier, ForceMode mode)
        {
            Vector3 d = transform.position - position;
            // upwardsModifier is ignored here, unlike Unity, which uses it to tilt the push
            // upward. The push falls off linearly with distance: at half the radius it is half the
            // force.
            if (d.magnitude <= radius) AddForce(d.normalized * (force * (1 - d.magnitude / radius)), mode);
        }
        // Torque is left out: nothing the scripts show depends on spin from torque.
        public void AddRelativeTorque(float x, float y, float z) { }
        public void AddRelativeTorque(float x, float y, float z, ForceMode mode) { }
        public void MoveRotation(Quaternion rotation) => transform.rotation = rotation;

        internal override void CopyTo(Component clone)
        {
            var r = (Rigidbody)clone;
            r.velocity = velocity; r.mass = mass; r.drag = drag; r.isKinematic = isKinematic; r.useGravity = useGravity;
        }
    }

    public class ConstantForce : Behaviour
    {
        public Vector3 force, relativeForce, relativeTorque;
        internal override void CopyTo(Component clone)
        {
            var c = (ConstantForce)clone;
            c.force = force; c.relativeForce = relativeForce; c.relativeTorque = relativeTorque;
        }
    }

    /// <summary>
    /// Nothing here joins the two bodies, unlike Unity, where a hinge joint constrains this body to
    /// connectedBody.
    /// </summary>
    public class HingeJoint : Component
    {
        public Rigidbody connectedBody;
    }

    public class Collision
    {
        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
        internal Collision(GameObject other) { gameObject = other; }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                    if (t.gameObject.rigidbody is Rigidbody r) return r;
                return null;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override void CopyTo(Component clone)
        {
            var b = (BoxCollider)clone;
            b.enabled = enabled; b.isTrigger = isTrigger; b.center = center; b.size = size;
        }

        internal Box World()
        {
            var t = transform;
            Quaternion q = t.rotation;
            Vector3 s = Vector3.Scale(t.lossyScale, size) * 0.5f;
            return new Box
            {
                center = t.TransformPoint(center),
                axes = new[] { q * Vector3.right, q * Vector3.up, q * Vector3.forward },
                half = new[] { Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z) },
            };
        }
    }

    internal class Box
    {
        public Vector3 center;
        public Vector3[] axes;
        public float[] half;
        public float Radius => (float)Math.Sqrt(half[0] * half[0] + half[1] * half[1] + half[2] * half[2]);

        float Reach(Vector3 axis) => half[0] * Math.Abs(Vector3.Dot(axes[0], axis)) + half[1] * Math.Abs(Vector3.Dot(axes[1], axis)) + half[2] * Math.Abs(Vector3.Dot(axes[2], axis));

        public bool Overlaps(Box o)
        {
            Vector3 d = o.center - center;
            if (d.magnitude > Radius + o.Radius) return false;
            var tests = axes.Concat(o.axes).ToList();
            foreach (var a in axes)
                foreach (var b in o.axes)
                {
                    var c = Vector3.Cross(a, b);
                    if (c.magnitude > 1e-4f) tests.Add(c.normalized);
                }
            foreach (var axis in tests)
                if (Math.Abs(Vector3.Dot(d, axis)) > Reach(axis) + o.Reach(axis)) return false;
            return true;
        }

        /// <summary>The distance along the ray at which it enters the box, or -1.</summary>
        public float Enter(Ray ray)
        {
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            Vector3 d = ray.origin - center;
            for (int i = 0; i < 3; i++)
            {
                float o = Vector3.Dot(d, axes[i]), v = Vector3.Dot(ray.direction, axes[i]);
                if (Math.Abs(v) < 1e-6f) { if (Math.Abs(o) > half[i]) return -1; continue; }
                float t1 = (-half[i] - o) / v, t2 = (half[i] - o) / v;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far && near >= 0 ? near : -1;
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        internal static readonly HashSet<(BoxCollider a, BoxCollider b)> contacts = new HashSet<(BoxCollider, BoxCollider)>();

        static List<BoxCollider> Colliders() => Engine.objects
            .Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<BoxCollider>()
            .Where(c => c.enabled && !c.IsGone).ToList();

        internal static void Step(float dt)
        {
            foreach (var body in Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.rigidbody).Where(r => r != null && !r.isKinematic).ToList())
            {
                var cf = body.constantForce;
                if (cf != null && cf.enabled)
                    body.velocity += (cf.force + body.transform.rotation * cf.relativeForce) / body.mass * dt;
                if (body.useGravity) body.velocity += gravity * dt;
                body.velocity *= Math.Max(0, 1 - body.drag * dt);
                body.transform.position += body.velocity * dt;
            }

            var colliders = Colliders();
            var boxes = colliders.Select(c => c.World()).ToList();
            var bodies = colliders.Select(c => c.attachedRigidbody).ToList();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            var events = new List<(BoxCollider a, BoxCollider b, string message)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    if (bodies[i] is null && bodies[j] is null || ReferenceEquals(bodies[i], bodies[j])) continue;
                    if (!boxes[i].Overlaps(boxes[j])) continue;
                    var pair = (colliders[i], colliders[j]);
                    now.Add(pair);
                    bool trigger = colliders[i].isTrigger || colliders[j].isTrigger;
                    // Solid pairs get only OnCollisionEnter here, unlike Unity, which also sends
                    // OnCollisionStay while they touch and OnCollisionExit when they part.
                    if (!contacts.Contains(pair)) events.Add((colliders[i], colliders[j], trigger ? "OnTriggerEnter" : "OnCollisionEnter"));
                    else if (trigger) events.Add((colliders[i], colliders[j], "OnTriggerStay"));
                }
            foreach (var old in contacts)
                if (!now.Contains(old) && (old.a.isTrigger || old.b.isTrigger) && !old.a.IsGone && !old.b.IsGone)
                    events.Add((old.a, old.b, "OnTriggerExit"));
            contacts.Clear();
            contacts.UnionWith(now);
            foreach (var (a, b, message) in events)
            {
                Deliver(a, b, message);
                Deliver(b, a, message);
            }
        }

        static void Deliver(Collider self, Collider other, string message)
        {
            if (self.IsGone) return;
            object arg = message == "OnCollisionEnter" ? new Collision((other.attachedRigidbody ?? (Component)other).gameObject) : (object)other;
            var owner = self.attachedRigidbody?.gameObject;
            foreach (var go in new[] { self.gameObject, owner }.Where(g => g != null).Distinct())
                foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
                    if (b.awoken && !b.IsGone) Engine.Send(b, message, arg);
        }

        public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
        {
            hit = default;
            float best = float.PositiveInfinity;
            foreach (var c in Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                float t = c.World().Enter(ray);
                // Only distance and point are set on the hit, unlike Unity, which also fills the
                // collider, normal and transform.
                if (t >= 0 && t <= distance && t < best) { best = t; hit = new RaycastHit { distance = t, point = ray.GetPoint(t) }; }
            }
            return best <= distance;
        }
    }
}
