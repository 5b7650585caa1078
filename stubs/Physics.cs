// Stand-in for the Unity engine's physics (Physics, Collider, Rigidbody, Collision, RaycastHit,
// LayerMask): plain, not a physics engine. A collider is a box centred on its transform and sized by its
// localScale, along the world axes. Bodies are moved by their velocity, with gravity down to a floor at
// y = 0; they pass through each other, and overlapping colliders get the trigger and collision messages.
// Colliders on the NoCollision layer touch nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Collider collider;
    }

    public class Collision
    {
        public Transform transform;
    }

    public class Collider : Behaviour
    {
        public bool isTrigger;
        internal Vector3 min => transform.position - transform.localScale / 2;
        internal Vector3 max => transform.position + transform.localScale / 2;
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public float mass = 1, drag, angularDrag = 0.05f;
        public Vector3 centerOfMass, velocity, angularVelocity;

        /// <summary>A force over one physics step.</summary>
        public void AddForce(Vector3 force)
        {
            if (!isKinematic) velocity += force / mass * Time.deltaTime;
        }

        /// <summary>Changes the angular velocity only: the plain physics turns no body.</summary>
        public void AddTorque(Vector3 torque)
        {
            if (!isKinematic) angularVelocity += torque / mass * Time.deltaTime;
        }

        internal void Step()
        {
            if (isKinematic) return;
            velocity = (velocity + Vector3.down * 9.81f * Time.deltaTime) * Math.Max(0, 1 - drag * Time.deltaTime);
            Vector3 next = transform.position + velocity * Time.deltaTime;
            if (next.y < 0)
            {
                next.y = 0;
                velocity.y = 0;
            }
            transform.position = next;
        }
    }

    public static class LayerMask
    {
        static readonly List<string> layers = new List<string> { "Default", "NoCollision", "NoHitIgnoreRaycast" };
        public static int NameToLayer(string layerName) => layers.IndexOf(layerName);
    }

    public static class Physics
    {
        internal static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders() => Host.Active<Collider>().FindAll(collider => collider.enabled);
        static float[] Axes(Vector3 vector) => new[] { vector.x, vector.y, vector.z };

        /// <summary>
        /// The nearest collider that the ray enters within maxDistance; one that holds the origin is not hit.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            float[] start = Axes(origin), way = Axes(direction.normalized);
            foreach (Collider collider in Colliders())
            {
                float[] low = Axes(collider.min), high = Axes(collider.max);
                float enter = 0, exit = maxDistance;
                bool inside = true;
                for (int axis = 0; axis < 3; axis++)
                {
                    inside &= start[axis] > low[axis] && start[axis] < high[axis];
                    if (way[axis] == 0)
                    {
                        if (start[axis] < low[axis] || start[axis] > high[axis]) exit = -1;
                        continue;
                    }
                    float near = (low[axis] - start[axis]) / way[axis], far = (high[axis] - start[axis]) / way[axis];
                    enter = Math.Max(enter, Math.Min(near, far));
                    exit = Math.Min(exit, Math.Max(near, far));
                }
                if (!inside && enter <= exit)
                {
                    hitInfo.collider = collider;
                    maxDistance = enter;
                }
            }
            return hitInfo.collider;
        }

        static bool Overlap(Collider a, Collider b)
        {
            float[] lowA = Axes(a.min), highA = Axes(a.max), lowB = Axes(b.min), highB = Axes(b.max);
            return Enumerable.Range(0, 3).All(axis => lowA[axis] < highB[axis] && lowB[axis] < highA[axis]);
        }

        /// <summary>
        /// Moves the bodies, then sends the messages for the colliders of different bodies that overlap,
        /// where at least one side has a Rigidbody on itself or a parent.
        /// </summary>
        internal static void Step()
        {
            foreach (Rigidbody body in Host.Active<Rigidbody>())
            {
                body.Step();
            }
            List<Collider> colliders = Colliders().Where(collider => collider.gameObject.layer != LayerMask.NameToLayer("NoCollision")).ToList();
            List<Rigidbody> bodies = colliders.Select(collider => collider.GetComponentInParent<Rigidbody>()).ToList();
            var touching = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    if (bodies[i] != bodies[j] && Overlap(colliders[i], colliders[j])) touching.Add((colliders[i], colliders[j]));
                }
            }
            foreach (var pair in touching)
            {
                bool trigger = pair.Item1.isTrigger || pair.Item2.isTrigger;
                if (!contacts.Contains(pair)) Touch(pair, trigger ? "OnTriggerEnter" : "OnCollisionEnter");
                else if (trigger) Touch(pair, "OnTriggerStay");
            }
            foreach (var pair in contacts.Where(pair => !touching.Contains(pair) && pair.Item1 && pair.Item2 && (pair.Item1.isTrigger || pair.Item2.isTrigger)))
            {
                Touch(pair, "OnTriggerExit");
            }
            contacts = touching;
        }

        static void Touch((Collider, Collider) pair, string message)
        {
            Tell(pair.Item1, pair.Item2, message);
            Tell(pair.Item2, pair.Item1, message);
        }

        static void Tell(Collider receiver, Collider other, string message)
        {
            object argument = message == "OnCollisionEnter" ? new Collision { transform = other.transform } : (object)other;
            foreach (Behaviour behaviour in receiver.gameObject.components.OfType<Behaviour>().ToList())
            {
                Host.Send(behaviour, message, argument);
            }
        }
    }
}
