// Stand-in for the Unity engine: bodies, box colliders, contacts and the 2D physics step.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyConstraints2D { None, FreezeAll }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public float mass = 1;
        public RigidbodyConstraints2D constraints;

        public void AddForce(Vector2 force) => velocity = new Vector2(velocity.x + force.x / mass * Time.deltaTime, velocity.y + force.y / mass * Time.deltaTime);
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;
        internal Vector2 min => new Vector2(transform.position.x + offset.x - size.x / 2, transform.position.y + offset.y - size.y / 2);
        internal Vector2 max => new Vector2(transform.position.x + offset.x + size.x / 2, transform.position.y + offset.y + size.y / 2);
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public Collider2D collider;
        public Collider2D otherCollider;
    }

    public static class Physics2D
    {
        public static bool queriesStartInColliders = true;
        private const float gravity = -9.81f, margin = 0.001f;
        internal static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) =>
            Boxes().FirstOrDefault(b => (layerMask & 1 << b.gameObject.layer) != 0 && Distance(b, point) <= radius);

        private static BoxCollider2D[] Boxes() => Object.FindObjectsOfType<BoxCollider2D>();

        private static float Distance(BoxCollider2D b, Vector2 p) =>
            Vector2.Distance(p, new Vector2(Mathf.Clamp(p.x, b.min.x, b.max.x), Mathf.Clamp(p.y, b.min.y, b.max.y)));

        private static bool Touch(BoxCollider2D a, BoxCollider2D b) =>
            a.min.x <= b.max.x + margin && b.min.x <= a.max.x + margin && a.min.y <= b.max.y + margin && b.min.y <= a.max.y + margin;

        /// <summary>
        /// Bodies only land on top of body-less, non-trigger boxes while falling, and nothing
        /// blocks sideways or upward motion, unlike Unity's full collision solving.
        /// </summary>
        internal static void Simulate()
        {
            float dt = Time.deltaTime;
            var boxes = Boxes();
            foreach (var rb in Object.FindObjectsOfType<Rigidbody2D>())
            {
                if (rb.constraints == RigidbodyConstraints2D.FreezeAll)
                {
                    rb.velocity = new Vector2(0, 0);
                    continue;
                }
                rb.velocity = new Vector2(rb.velocity.x, rb.velocity.y + gravity * rb.gravityScale * dt);
                var box = rb.GetComponent<BoxCollider2D>();
                float bottom = box ? box.min.y : 0;
                rb.transform.position += rb.velocity * dt;
                if (box == null || rb.velocity.y >= 0)
                {
                    continue;
                }
                foreach (var ground in boxes)
                {
                    if (!ground.isTrigger && ground.GetComponent<Rigidbody2D>() == null && ground.transform.parent != rb.transform
                        && box.min.x < ground.max.x && ground.min.x < box.max.x && bottom >= ground.max.y - margin && box.min.y < ground.max.y)
                    {
                        rb.transform.position += new Vector3(0, ground.max.y - box.min.y, 0);
                        rb.velocity = new Vector2(rb.velocity.x, 0);
                    }
                }
            }

            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            foreach (var a in boxes)
            {
                foreach (var b in boxes)
                {
                    if (a != b && Touch(a, b) && (a.GetComponent<Rigidbody2D>() || b.GetComponent<Rigidbody2D>())
                        && a.transform.parent != b.transform && b.transform.parent != a.transform)
                    {
                        now.Add((a, b));
                    }
                }
            }
            // No Stay messages are sent and collisions send no Exit message, unlike Unity, which
            // sends OnCollisionExit2D and the Stay messages too.
            foreach (var (a, b) in now.Except(touching).ToList())
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Engine.Send(a.gameObject, "OnTriggerEnter2D", b);
                }
                else
                {
                    Engine.Send(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject, collider = b, otherCollider = a });
                }
            }
            foreach (var (a, b) in touching.Except(now).ToList())
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Engine.Send(a.gameObject, "OnTriggerExit2D", b);
                }
            }
            touching = now;
        }
    }
}
