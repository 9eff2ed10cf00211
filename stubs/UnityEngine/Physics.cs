// Stand-in for the Unity engine's physics, with no physics engine: boxes, rays and velocities.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // A box centred on the object's position, its size times the object's scale.
    public class Collider : Component
    {
        public bool isTrigger;
        public Vector3 size = new Vector3(1, 1, 1);

        internal Vector3 Extents
        {
            get { return new Vector3(size.x * transform.localScale.x, size.y * transform.localScale.y, size.z * transform.localScale.z) / 2; }
        }

        internal bool Overlaps(Collider other)
        {
            Vector3 distance = transform.position - other.transform.position;
            Vector3 reach = Extents + other.Extents;
            return Math.Abs(distance.x) < reach.x && Math.Abs(distance.y) < reach.y && Math.Abs(distance.z) < reach.z;
        }

        // How far along the ray the box begins; a box that the ray starts inside is not hit.
        internal bool Hit(Vector3 origin, Vector3 direction, out float distance)
        {
            Vector3 low = transform.position - Extents - origin;
            Vector3 high = transform.position + Extents - origin;
            float[] lows = { low.x / direction.x, low.y / direction.y, low.z / direction.z };
            float[] highs = { high.x / direction.x, high.y / direction.y, high.z / direction.z };
            float near = float.NegativeInfinity;
            float far = float.PositiveInfinity;
            for (int axis = 0; axis < 3; axis++)
            {
                near = Math.Max(near, Math.Min(lows[axis], highs[axis]));
                far = Math.Min(far, Math.Max(lows[axis], highs[axis]));
            }
            distance = near;
            return near > 0 && near <= far;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;

        // An impulse, the only mode the game uses, changes the velocity at once.
        public void AddForce(Vector3 force, ForceMode mode)
        {
            // The mode is ignored, so every mode acts as Impulse here, while Unity scales Force
            // and Acceleration by the time step.
            velocity += force / mass;
        }
    }

    public struct RaycastHit
    {
        public Transform transform;
        internal float Distance;
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            RaycastHit[] hits = RaycastAll(origin, direction, maxDistance);
            hitInfo = hits.FirstOrDefault();
            return hits.Length > 0;
        }

        // Every box along the ray within maxDistance, nearest first.
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
        {
            direction.Normalize();
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider collider in GameObject.Every<Collider>())
            {
                if (collider.Hit(origin, direction, out float distance) && distance <= maxDistance)
                {
                    hits.Add(new RaycastHit { transform = collider.transform, Distance = distance });
                }
            }
            return hits.OrderBy(hit => hit.Distance).ToArray();
        }

        // Moves each body by its velocity, then tells both objects when a trigger and a body start or stop overlapping.
        internal static void Step()
        {
            foreach (Rigidbody body in GameObject.Every<Rigidbody>())
            {
                // Bodies get no gravity and pass through every collider, trigger or not, and no
                // collision messages are sent, unlike Unity's physics.
                body.transform.position += body.velocity * Time.deltaTime;
            }
            List<Collider> colliders = GameObject.Every<Collider>();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i];
                    Collider b = colliders[j];
                    if (a.gameObject != b.gameObject && (a.isTrigger || b.isTrigger) && (a.GetComponent<Rigidbody>() != null || b.GetComponent<Rigidbody>() != null) && a.Overlaps(b))
                    {
                        now.Add((a, b));
                    }
                }
            }
            foreach ((Collider a, Collider b) in now.Where(pair => !touching.Contains(pair)))
            {
                Tell(a, "OnTriggerEnter", b);
                Tell(b, "OnTriggerEnter", a);
            }
            foreach ((Collider a, Collider b) in touching.Where(pair => !now.Contains(pair) && colliders.Contains(pair.Item1) && colliders.Contains(pair.Item2)))
            {
                Tell(a, "OnTriggerExit", b);
                Tell(b, "OnTriggerExit", a);
            }
            touching = now;
        }

        internal static void Clear()
        {
            touching.Clear();
        }

        static void Tell(Collider receiver, string message, Collider other)
        {
            foreach (MonoBehaviour behaviour in receiver.gameObject.Components.OfType<MonoBehaviour>().ToList())
            {
                behaviour.Send(message, other);
            }
        }
    }
}
