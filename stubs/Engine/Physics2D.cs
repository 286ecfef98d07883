// Stand-in for Unity's 2D physics: bodies fall and move each fixed step, colliders are circles,
// and a moving body's collider that starts to overlap another sends contact messages to both
// objects. A collider with a material bounces the body back, reflected across the line between
// the centres, times the bounciness. Colliders of two bodies do not meet (one layer that ignores
// itself, as the balls and fireworks are set up).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force = 0, Impulse = 1 }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
        public float gravityScale = 1;
        public float mass = 1;

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            velocity += mode == ForceMode2D.Impulse ? force / mass : force * (Player.FixedTime / mass);
        }

        /// <summary>Deactivating the object removes the body from the simulation, and its velocity with it.</summary>
        internal override void OnActivation(bool active)
        {
            if (!active) velocity = Vector2.zero;
        }
    }

    public class PhysicsMaterial2D : Object
    {
        public float bounciness;

        public PhysicsMaterial2D(string name, float bounciness) { this.name = name; this.bounciness = bounciness; }
    }

    public class Collider2D : Behaviour
    {
        public float radius = 0.5f;
        public bool isTrigger;
        public PhysicsMaterial2D sharedMaterial;

        internal Vector2 center { get { return transform.position; } }
    }

    public class Collision2D
    {
        public Collider2D collider { get; private set; }
        public GameObject gameObject { get { return collider.gameObject; } }

        public Collision2D(Collider2D other) { collider = other; }
    }

    public static class Physics2D
    {
        internal static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        static bool Live(Component c) { return !c.destroyed && c.gameObject.activeInHierarchy; }

        internal static void Step(float dt)
        {
            var all = Player.Live<Collider2D>().ToList();
            var bodies = Player.Live<Rigidbody2D>().Where(b => !b.isKinematic).ToList();
            foreach (var b in bodies)
            {
                b.velocity += (Vector2)Physics.gravity * (b.gravityScale * dt);
                b.transform.position += (Vector3)(b.velocity * dt);
            }
            foreach (var b in bodies)
            {
                var own = b.GetComponent<Collider2D>();
                if (own == null) continue;
                foreach (var other in all)
                {
                    if (other.gameObject == b.gameObject || other.GetComponent<Rigidbody2D>() != null) continue;
                    var key = (own, other);
                    bool overlap = Live(b) && !b.isKinematic && own.enabled && Live(other) && other.enabled
                        && (own.center - other.center).magnitude < own.radius + other.radius;
                    if (!overlap) { contacts.Remove(key); continue; }
                    if (!contacts.Add(key)) continue;
                    Touch(b, own, other);
                }
            }
        }

        static void Touch(Rigidbody2D body, Collider2D own, Collider2D other)
        {
            if (own.isTrigger || other.isTrigger)
            {
                own.gameObject.SendMessage("OnTriggerEnter2D", other);
                other.gameObject.SendMessage("OnTriggerEnter2D", own);
                return;
            }
            if (other.sharedMaterial != null)
            {
                var n = (own.center - other.center).normalized;
                var along = Vector2.Dot(body.velocity, n);
                if (along < 0) body.velocity = (body.velocity - n * (2 * along)) * other.sharedMaterial.bounciness;
            }
            own.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(other));
            other.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(own));
        }
    }
}
