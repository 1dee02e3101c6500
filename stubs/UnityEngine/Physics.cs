// Stand-in for the Unity engine: sphere colliders, trigger and collision messages, rigidbodies and
// raycasts. Not Unity's code, and no physics engine: bodies only move at their velocity.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
        internal virtual float Radius => 0;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override float Radius => radius;
    }

    public class CharacterController : Collider
    {
        public float radius = 0.5f;
        internal override float Radius => radius;
        /// <summary>
        /// Moves by the full motion with no collision at all, where Unity's controller stops and
        /// slides against colliders.
        /// </summary>
        public void Move(Vector3 motion) { transform.position += motion; }
    }

    public enum ForceMode { Force, VelocityChange }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public Vector3 velocity;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            velocity += mode == ForceMode.Force ? force * (Time.deltaTime / mass) : force;
        }
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
        public Vector3 relativeVelocity { get; internal set; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>The nearest non-trigger collider along the ray, skipping any that the ray starts inside.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit { distance = maxDistance };
            Vector3 dir = direction.normalized;
            // Triggers are never hit here, while Unity's raycast by default reports them too.
            // Every collider counts as a sphere of its Radius.
            foreach (Collider c in Object.FindObjectsOfType<Collider>().Where(c => !c.isTrigger))
            {
                Vector3 toCenter = c.transform.position - origin;
                float along = Vector3.Dot(toCenter, dir), r = c.Radius;
                float miss = toCenter.magnitude * toCenter.magnitude - along * along;
                if (toCenter.magnitude < r || along < 0 || miss > r * r) continue;
                float distance = along - System.MathF.Sqrt(r * r - miss);
                if (distance <= hitInfo.distance) hitInfo = new RaycastHit { collider = c, distance = distance };
            }
            return hitInfo.collider != null;
        }

        /// <summary>Moves the bodies, then sends the messages of the overlaps that began, go on and ended.</summary>
        internal static void Step()
        {
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
                body.transform.position += body.velocity * Time.deltaTime;
            Collider[] all = Object.FindObjectsOfType<Collider>();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (Vector3.Distance(a.transform.position, b.transform.position) >= a.Radius + b.Radius) continue;
                    now.Add((a, b));
                    bool began = !touching.Contains((a, b));
                    // Only OnCollisionEnter is sent, and bodies pass through each other. Unity
                    // also sends OnCollisionStay and OnCollisionExit and pushes the bodies apart.
                    if (a.isTrigger || b.isTrigger) Both(a, b, began ? "OnTriggerEnter" : "OnTriggerStay");
                    else if (began && (a.GetComponent<Rigidbody>() != null || b.GetComponent<Rigidbody>() != null))
                    {
                        Vector3 va = Velocity(a), vb = Velocity(b);
                        Send(a, "OnCollisionEnter", new Collision { gameObject = b.gameObject, relativeVelocity = vb - va });
                        Send(b, "OnCollisionEnter", new Collision { gameObject = a.gameObject, relativeVelocity = va - vb });
                    }
                }
            // A collider that is gone sends no exit.
            foreach ((Collider a, Collider b) in touching.Where(p => !now.Contains(p) && p.Item1 && p.Item2))
                if (a.isTrigger || b.isTrigger) Both(a, b, "OnTriggerExit");
            touching = now;
        }

        static Vector3 Velocity(Collider c) { return c.GetComponent<Rigidbody>()?.velocity ?? Vector3.zero; }

        static void Both(Collider a, Collider b, string message)
        {
            Send(a, message, b);
            Send(b, message, a);
        }

        static void Send(Collider to, string message, object arg)
        {
            foreach (MonoBehaviour b in to.GetComponents<MonoBehaviour>()) Engine.Invoke(b, message, arg);
        }
    }
}
