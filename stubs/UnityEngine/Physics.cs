// A stand-in for the Unity engine: rigidbodies, box colliders and the contacts between them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float drag;
        Vector3 force;

        public void AddForce(Vector3 force) => this.force += force;

        internal void Step(float dt)
        {
            velocity = velocity * (1 - drag * dt) + force * dt;
            force = Vector3.zero;
            transform.position += velocity * dt;
        }
    }

    /// <summary>An axis-aligned box around its object's position; its tag is its object's.</summary>
    public class Collider : Component
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal bool Overlaps(Collider other)
        {
            Vector3 d = transform.position + center - other.transform.position - other.center;
            Vector3 reach = (size + other.size) / 2;
            return Math.Abs(d.x) < reach.x && Math.Abs(d.y) < reach.y && Math.Abs(d.z) < reach.z;
        }
    }

    public class BoxCollider : Collider { }

    public class Collision
    {
        public Collider collider;
    }

    static class Physics
    {
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        /// <summary>
        /// Moves each body, then calls OnCollisionEnter once on both objects of each pair that a
        /// body's collider has started to overlap.
        /// </summary>
        internal static void Step(float dt)
        {
            List<GameObject> live = Engine.objects.Where(g => g.activeInHierarchy).ToList();
            live.Select(g => g.GetComponent<Rigidbody>()).Where(r => r != null).ToList().ForEach(r => r.Step(dt));
            List<Collider> colliders = live.Select(g => g.GetComponent<Collider>()).Where(c => c != null).ToList();
            var now = new HashSet<(Collider, Collider)>();
            foreach (Collider a in colliders.Where(c => c.GetComponent<Rigidbody>() != null))
            {
                foreach (Collider b in colliders.Where(c => c != a && !now.Contains((c, a)) && a.Overlaps(c)))
                {
                    now.Add((a, b));
                    if (!contacts.Contains((a, b)) && !contacts.Contains((b, a)))
                    {
                        Engine.Call(a.gameObject, "OnCollisionEnter", new Collision { collider = b });
                        Engine.Call(b.gameObject, "OnCollisionEnter", new Collision { collider = a });
                    }
                }
            }
            contacts = now;
        }
    }
}
