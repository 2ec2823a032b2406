// Stand-in of the engine's 2D physics: bodies move by their velocity and gravity, and box
// overlaps raise the trigger and collision messages. There is no collision response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// FreezeRotation is 2 in this stub. In Unity, 2 is FreezePositionY and FreezeRotation is 4.
    /// </summary>
    [Flags]
    public enum RigidbodyConstraints2D { FreezePositionX = 1, FreezeRotation = 2 }

    public enum ForceMode2D { Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public RigidbodyConstraints2D constraints;

        /// <summary>The mass is 1, so an impulse adds the force to the velocity.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            velocity += force;
        }
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal Vector2 Extent()
        {
            var e = size;
            for (var t = transform; t != null; t = t.parent)
            {
                e = new Vector2(e.x * t.localScale.x, e.y * t.localScale.y);
            }
            return e;
        }

        internal bool Holds(Vector2 p, Vector2 extra)
        {
            var e = Extent() + extra;
            return Math.Abs(p.x - transform.position.x) < e.x / 2 && Math.Abs(p.y - transform.position.y) < e.y / 2;
        }
    }

    /// <summary>
    /// This class is empty here. Unity's Collision2D carries the other collider, the bodies and the
    /// contact points.
    /// </summary>
    public class Collision2D { }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Transform transform => collider.transform;
    }

    public static class Physics2D
    {
        static HashSet<(BoxCollider2D, BoxCollider2D)> tocando = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        static List<T> Active<T>() =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToList();

        /// <summary>With a zero direction, the first active collider whose box holds the point.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            // In this stub a nonzero direction always gives no hit, whereas Unity casts a ray
            // along it.
            var caja = direction.magnitude == 0 ? Active<BoxCollider2D>().FirstOrDefault(c => c.Holds(origin, Vector2.zero)) : null;
            return new RaycastHit2D { collider = caja };
        }

        internal static void Step()
        {
            foreach (var rb in Active<Rigidbody2D>())
            {
                rb.velocity += new Vector2(0, -9.81f * rb.gravityScale * Time.deltaTime);
                if ((rb.constraints & RigidbodyConstraints2D.FreezePositionX) != 0) rb.velocity = new Vector2(0, rb.velocity.y);
                rb.transform.position += (Vector3)(rb.velocity * Time.deltaTime);
            }

            var cajas = Active<BoxCollider2D>();
            var cuerpos = cajas.Select(c => c.GetComponentInParent<Rigidbody2D>()).ToList();
            var ahora = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < cajas.Count; i++)
            {
                for (int j = i + 1; j < cajas.Count; j++)
                {
                    BoxCollider2D a = cajas[i], b = cajas[j];
                    // Colliders of one body never meet, and two static ones are not tested.
                    if (cuerpos[i] == cuerpos[j] || !a.Holds(b.transform.position, b.Extent())) continue;
                    ahora.Add((a, b));
                    if (tocando.Contains((a, b))) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        Engine.Send(a.gameObject, "OnTriggerEnter2D", b);
                        Engine.Send(b.gameObject, "OnTriggerEnter2D", a);
                    }
                    else
                    {
                        Engine.Send(a.gameObject, "OnCollisionEnter2D", new Collision2D());
                        Engine.Send(b.gameObject, "OnCollisionEnter2D", new Collision2D());
                    }
                }
            }
            // Only pairs with a trigger get an exit message. Unity also sends OnCollisionExit2D
            // and the Stay messages, which this stub never sends.
            foreach (var (a, b) in tocando.Where(p => !ahora.Contains(p) && p.Item1 && p.Item2 && (p.Item1.isTrigger || p.Item2.isTrigger)))
            {
                Engine.Send(a.gameObject, "OnTriggerExit2D", b);
                Engine.Send(b.gameObject, "OnTriggerExit2D", a);
            }
            tocando = ahora;
        }
    }
}
