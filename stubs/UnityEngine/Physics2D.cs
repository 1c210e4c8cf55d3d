// Stand-in for the engine's 2D physics: bodies move by velocity and gravity, hinge chains hold, overlaps send
// enter messages. There is no collision response.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1f;
        public bool isKinematic;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        internal int physicsId;

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var rb = t.GetComponent<Rigidbody2D>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class HingeJoint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
        public Vector2 anchor;
    }

    public class Collision2D
    {
        public Collider2D collider { get; }
        public Rigidbody2D rigidbody { get; }
        public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : collider.gameObject;

        internal Collision2D(Collider2D other, Rigidbody2D other_body)
        {
            collider = other;
            rigidbody = other_body;
        }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        /// <summary>
        /// None of these three settings is read by the simulation below; in Unity
        /// maxTranslationSpeed caps how far a body may move in one physics step, and the two counts
        /// set the solver's iterations.
        /// </summary>
        public static float maxTranslationSpeed = 100f;
        public static int positionIterations = 3;
        public static int velocityIterations = 8;

        const float MaxSubStep = 5f;
        static int nextId;
        static readonly HashSet<long> ignored = new HashSet<long>();
        static readonly HashSet<long> overlapping = new HashSet<long>();

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2)
        {
            ignored.Add(Key(collider1, collider2));
        }

        internal static void ResetState()
        {
            gravity = new Vector2(0, -9.81f);
            maxTranslationSpeed = 100f;
            positionIterations = 3;
            velocityIterations = 8;
            ignored.Clear();
            overlapping.Clear();
        }

        static int Id(Collider2D c)
        {
            if (c.physicsId == 0) c.physicsId = ++nextId;
            return c.physicsId;
        }

        static long Key(Collider2D a, Collider2D b)
        {
            int x = Id(a), y = Id(b);
            return x < y ? ((long)x << 32) | (uint)y : ((long)y << 32) | (uint)x;
        }

        // Bodies tied through hinge joints to a joint with no connected body are held in place.
        static HashSet<Rigidbody2D> HeldBodies()
        {
            var links = new Dictionary<Rigidbody2D, List<Rigidbody2D>>(ReferenceEqualityComparer.Instance);
            var held = new HashSet<Rigidbody2D>(ReferenceEqualityComparer.Instance);
            var open = new Stack<Rigidbody2D>();
            foreach (var joint in Engine.ActiveComponents<HingeJoint2D>())
            {
                if (!joint.enabled) continue;
                var own = joint.GetComponent<Rigidbody2D>();
                if (own == null) continue;
                if (ReferenceEquals(joint.connectedBody, null))
                {
                    if (held.Add(own)) open.Push(own);
                }
                else if (joint.connectedBody != null)
                {
                    Link(links, own, joint.connectedBody);
                    Link(links, joint.connectedBody, own);
                }
            }
            while (open.Count > 0)
            {
                if (!links.TryGetValue(open.Pop(), out var next)) continue;
                foreach (var b in next)
                    if (held.Add(b)) open.Push(b);
            }
            return held;
        }

        static void Link(Dictionary<Rigidbody2D, List<Rigidbody2D>> links, Rigidbody2D a, Rigidbody2D b)
        {
            if (!links.TryGetValue(a, out var list)) links[a] = list = new List<Rigidbody2D>();
            list.Add(b);
        }

        internal static void Simulate(float dt)
        {
            if (dt <= 0) return;
            var held = HeldBodies();
            var bodies = new List<Rigidbody2D>();
            float fastest = 0;
            foreach (var rb in Engine.ActiveComponents<Rigidbody2D>())
            {
                // A held body is skipped outright, so it neither falls, moves nor turns; in Unity
                // a hinge with no connected body only pins its anchor to the world, and the body,
                // and any chain hung from it, can still swing about that point.
                if (held.Contains(rb)) continue;
                if (!rb.isKinematic) rb.velocity = new Vector2(rb.velocity.x + gravity.x * dt, rb.velocity.y + gravity.y * dt);
                bodies.Add(rb);
                fastest = Math.Max(fastest, (float)Math.Sqrt(rb.velocity.x * rb.velocity.x + rb.velocity.y * rb.velocity.y) * dt);
            }

            var colliders = new List<Collider2D>();
            var owners = new List<Rigidbody2D>();
            var live = new HashSet<int>();
            foreach (var c in Engine.ActiveComponents<Collider2D>())
            {
                if (!c.enabled) continue;
                colliders.Add(c);
                owners.Add(c.attachedRigidbody);
                live.Add(Id(c));
            }
            overlapping.RemoveWhere(k => !live.Contains((int)(k >> 32)) || !live.Contains((int)k));

            int steps = Math.Max(1, (int)Math.Ceiling(fastest / MaxSubStep));
            float h = dt / steps;
            var moved = new HashSet<Rigidbody2D>(ReferenceEqualityComparer.Instance);
            for (int s = 0; s < steps; ++s)
            {
                moved.Clear();
                foreach (var rb in bodies)
                {
                    if (rb.velocity.x == 0 && rb.velocity.y == 0 && rb.angularVelocity == 0) continue;
                    var t = rb.transform;
                    var p = t.position;
                    t.position = new Vector3(p.x + rb.velocity.x * h, p.y + rb.velocity.y * h, p.z);
                    if (rb.angularVelocity != 0)
                    {
                        var e = t.rotation.eulerAngles;
                        t.rotation = Quaternion.Euler(e.x, e.y, e.z + rb.angularVelocity * h);
                    }
                    moved.Add(rb);
                }
                if (moved.Count > 0) Contacts(colliders, owners, moved);
            }
        }

        static void Contacts(List<Collider2D> colliders, List<Rigidbody2D> owners, HashSet<Rigidbody2D> moved)
        {
            int n = colliders.Count;
            var shapes = new Shape[n];
            var moving = new bool[n];
            for (int i = 0; i < n; ++i)
            {
                moving[i] = owners[i] != null && moved.Contains(owners[i]);
                shapes[i] = new Shape(colliders[i]);
            }
            for (int i = 0; i < n; ++i)
            {
                for (int j = i + 1; j < n; ++j)
                {
                    if (!moving[i] && !moving[j]) continue;
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D ra = owners[i], rb = owners[j];
                    if (ReferenceEquals(ra, rb) && ra != null) continue;
                    long key = Key(a, b);
                    if (ignored.Contains(key)) continue;
                    if (!shapes[i].Overlaps(shapes[j]))
                    {
                        // A pair that stops overlapping is forgotten without a message; Unity
                        // would also send OnTriggerExit2D or OnCollisionExit2D, and Stay messages
                        // while the pair keeps overlapping.
                        overlapping.Remove(key);
                        continue;
                    }
                    if (!overlapping.Add(key)) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        Engine.SendMessage(a.gameObject, "OnTriggerEnter2D", b);
                        Engine.SendMessage(b.gameObject, "OnTriggerEnter2D", a);
                    }
                    else if ((ra != null && !ra.isKinematic) || (rb != null && !rb.isKinematic))
                    {
                        Engine.SendMessage(a.gameObject, "OnCollisionEnter2D", new Collision2D(b, rb));
                        Engine.SendMessage(b.gameObject, "OnCollisionEnter2D", new Collision2D(a, ra));
                    }
                }
            }
        }

        // A collider in world space: a rotated box (centre, unit axes u and v, half sizes) or a circle.
        struct Shape
        {
            float cx, cy, ux, uy, hx, hy, r;
            bool circle;

            public Shape(Collider2D col)
            {
                var t = col.transform;
                Vector3 p = t.position, s = t.lossyScale;
                cx = p.x;
                cy = p.y;
                double a = t.rotation.eulerAngles.z * Math.PI / 180;
                ux = (float)Math.Cos(a);
                uy = (float)Math.Sin(a);
                hx = hy = r = 0;
                circle = col is CircleCollider2D;
                if (circle)
                {
                    r = ((CircleCollider2D)col).radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
                    return;
                }
                Vector2 size = ((BoxCollider2D)col).size;
                if (size.x == 0 && size.y == 0)
                {
                    var sr = col.GetComponent<SpriteRenderer>();
                    if (sr != null && sr.sprite != null) size = sr.sprite.bounds.size;
                }
                hx = size.x * Math.Abs(s.x) / 2;
                hy = size.y * Math.Abs(s.y) / 2;
            }

            // Half the length of the shape's projection on the unit axis (x, y).
            float Extent(float x, float y)
            {
                return circle ? r : hx * Math.Abs(ux * x + uy * y) + hy * Math.Abs(uy * x - ux * y);
            }

            bool SeparatedOn(Shape o, float x, float y)
            {
                return Math.Abs((o.cx - cx) * x + (o.cy - cy) * y) > Extent(x, y) + o.Extent(x, y);
            }

            public bool Overlaps(Shape o)
            {
                float dx = o.cx - cx, dy = o.cy - cy;
                if (circle && o.circle) return dx * dx + dy * dy <= (r + o.r) * (r + o.r);
                if (circle) return o.Overlaps(this);
                if (o.circle)
                {
                    // The circle's centre in the box's frame, and its distance from the nearest point of the box.
                    float lx = dx * ux + dy * uy, ly = dy * ux - dx * uy;
                    float ex = Math.Max(Math.Abs(lx) - hx, 0), ey = Math.Max(Math.Abs(ly) - hy, 0);
                    return ex * ex + ey * ey <= o.r * o.r;
                }
                return !(SeparatedOn(o, ux, uy) || SeparatedOn(o, -uy, ux) || SeparatedOn(o, o.ux, o.uy) || SeparatedOn(o, -o.uy, o.ux));
            }
        }
    }
}
