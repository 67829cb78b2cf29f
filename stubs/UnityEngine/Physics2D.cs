// Stand-in for Unity's 2D physics (Unity engine): box and circle colliders (circles checked as their bounding
// boxes) at world position and scale, layers with the project's collision matrix, triggers, and a Rigidbody2D
// body pushed out of solid colliders. No forces, no rotation. As in Unity, a pair is only checked when one side
// has a Rigidbody2D (on its object or a parent).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        private static int nextId;
        internal readonly int id = ++nextId;

        public bool isTrigger;

        internal virtual Vector2 LocalCenter { get { return Vector2.zero; } }
        internal virtual Vector2 LocalExtents { get { return Vector2.zero; } }

        internal Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D body = t.gameObject.GetComponent<Rigidbody2D>();
                    if (body != null) return body;
                }
                return null;
            }
        }

        /// <summary>World-space box: min in x/y, max in z/w.</summary>
        internal Vector4 WorldBox()
        {
            Vector3 c = transform.TransformPoint(LocalCenter);
            Vector3 s = transform.lossyScale;
            Vector2 e = LocalExtents;
            float ex = Mathf.Abs(e.x * s.x);
            float ey = Mathf.Abs(e.y * s.y);
            return new Vector4(c.x - ex, c.y - ey, c.x + ex, c.y + ey);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 center = Vector2.zero;
        public Vector2 size = Vector2.one;

        internal override Vector2 LocalCenter { get { return center; } }
        internal override Vector2 LocalExtents { get { return size * 0.5f; } }
    }

    public class CircleCollider2D : Collider2D
    {
        public Vector2 center = Vector2.zero;
        public float radius = 0.5f;

        internal override Vector2 LocalCenter { get { return center; } }
        internal override Vector2 LocalExtents { get { return new Vector2(radius, radius); } }
    }

    /// <summary>Marks the body that the physics step moves out of solid colliders (unless kinematic).</summary>
    public class Rigidbody2D : Component
    {
        public bool isKinematic;
    }

    /// <summary>
    /// Holds only the other object and collider; Unity's Collision2D also carries contact points
    /// and relative velocity.
    /// </summary>
    public class Collision2D
    {
        public GameObject gameObject;
        public Collider2D collider;
    }

    public static class Physics2D
    {
        private static readonly bool[,] ignored = new bool[32, 32];
        private static Dictionary<(Collider2D, Collider2D), bool> touching = new Dictionary<(Collider2D, Collider2D), bool>();
        private static readonly Dictionary<Rigidbody2D, Vector4> previousBoxes = new Dictionary<Rigidbody2D, Vector4>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
            ignored[layer1, layer2] = ignore;
            ignored[layer2, layer1] = ignore;
        }

        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            IgnoreLayerCollision(layer1, layer2, true);
        }

        internal static void Reset()
        {
            touching.Clear();
            previousBoxes.Clear();
        }

        /// <summary>One physics step: solid overlaps are resolved, then enter, stay and exit messages are sent.</summary>
        internal static void Simulate()
        {
            List<Collider2D> colliders = new List<Collider2D>();
            foreach (GameObject go in EngineLoop.AllObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    Collider2D col = c as Collider2D;
                    if (col != null && col.enabled && !col.destroyed) colliders.Add(col);
                }
            }
            Dictionary<Collider2D, Rigidbody2D> bodies = new Dictionary<Collider2D, Rigidbody2D>();
            foreach (Collider2D col in colliders) bodies[col] = col.attachedRigidbody;

            Dictionary<(Collider2D, Collider2D), bool> now = new Dictionary<(Collider2D, Collider2D), bool>();
            List<(Collider2D, Collider2D)> candidates = Candidates(colliders, bodies);
            foreach ((Collider2D a, Collider2D b) in candidates)
            {
                Vector4 boxA = a.WorldBox();
                Vector4 boxB = b.WorldBox();
                if (!Overlap(boxA, boxB)) continue;
                bool trigger = a.isTrigger || b.isTrigger;
                if (!trigger) Resolve(a, b, bodies[a], bodies[b]);
                now[(a, b)] = trigger;
            }

            foreach (KeyValuePair<(Collider2D, Collider2D), bool> pair in now)
            {
                bool began = !touching.ContainsKey(pair.Key);
                // Solid pairs send only OnCollisionEnter2D here, and the exit loop below skips
                // them. Unity also sends OnCollisionStay2D and OnCollisionExit2D for solid
                // contacts.
                if (pair.Value) SendTrigger(pair.Key.Item1, pair.Key.Item2, began ? "OnTriggerEnter2D" : "OnTriggerStay2D", bodies);
                else if (began) SendCollision(pair.Key.Item1, pair.Key.Item2, bodies);
            }
            foreach (KeyValuePair<(Collider2D, Collider2D), bool> pair in touching)
            {
                if (now.ContainsKey(pair.Key) || !pair.Value) continue;
                Collider2D a = pair.Key.Item1;
                Collider2D b = pair.Key.Item2;
                if (a.destroyed || b.destroyed) continue;
                SendTrigger(a, b, "OnTriggerExit2D", null);
            }
            touching = now;

            previousBoxes.Clear();
            foreach (KeyValuePair<Collider2D, Rigidbody2D> pair in bodies)
            {
                if (pair.Value != null && !pair.Key.isTrigger) previousBoxes[pair.Value] = Union(previousBoxes, pair.Value, pair.Key.WorldBox());
            }
        }

        /// <summary>Pairs whose boxes overlap in x (sweep and prune), on colliding layers, of different bodies, one with a Rigidbody2D.</summary>
        private static List<(Collider2D, Collider2D)> Candidates(List<Collider2D> colliders, Dictionary<Collider2D, Rigidbody2D> bodies)
        {
            List<KeyValuePair<Collider2D, Vector4>> boxes = new List<KeyValuePair<Collider2D, Vector4>>();
            foreach (Collider2D col in colliders) boxes.Add(new KeyValuePair<Collider2D, Vector4>(col, col.WorldBox()));
            boxes.Sort((p, q) => p.Value.x.CompareTo(q.Value.x));
            List<(Collider2D, Collider2D)> result = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                Collider2D a = boxes[i].Key;
                for (int j = i + 1; j < boxes.Count && boxes[j].Value.x <= boxes[i].Value.z; j++)
                {
                    Collider2D b = boxes[j].Key;
                    Rigidbody2D ra = bodies[a];
                    Rigidbody2D rb = bodies[b];
                    if (ra == null && rb == null) continue;
                    if (ra != null && ra == rb) continue;
                    if (a.gameObject == b.gameObject) continue;
                    if (ignored[a.gameObject.layer, b.gameObject.layer]) continue;
                    result.Add(a.id < b.id ? (a, b) : (b, a));
                }
            }
            return result;
        }

        /// <summary>Shapes that touch count as a contact, as in Unity.</summary>
        private static bool Overlap(Vector4 a, Vector4 b)
        {
            return a.x <= b.z && b.x <= a.z && a.y <= b.w && b.y <= a.w;
        }

        private static Vector4 Union(Dictionary<Rigidbody2D, Vector4> boxes, Rigidbody2D body, Vector4 box)
        {
            Vector4 old;
            if (!boxes.TryGetValue(body, out old)) return box;
            return new Vector4(Mathf.Min(old.x, box.x), Mathf.Min(old.y, box.y), Mathf.Max(old.z, box.z), Mathf.Max(old.w, box.w));
        }

        /// <summary>
        /// Pushes the moving body out of the other collider along the shortest axis, or along the axis on which the
        /// body did not overlap the collider in the previous step (so a body running over a row of tiles is not
        /// caught on their seams).
        /// </summary>
        private static void Resolve(Collider2D a, Collider2D b, Rigidbody2D ra, Rigidbody2D rb)
        {
            // When both colliders have non-kinematic bodies, only a's body is moved, by the whole
            // overlap; Unity's solver moves both dynamic bodies.
            Collider2D mover = a;
            Collider2D other = b;
            Rigidbody2D body = ra;
            if (body == null || body.isKinematic)
            {
                mover = b;
                other = a;
                body = rb;
            }
            if (body == null || body.isKinematic) return;
            Vector4 m = mover.WorldBox();
            Vector4 o = other.WorldBox();
            float pushLeft = m.z - o.x;
            float pushRight = o.z - m.x;
            float pushDown = m.w - o.y;
            float pushUp = o.w - m.y;
            float dx = pushLeft < pushRight ? -pushLeft : pushRight;
            float dy = pushDown < pushUp ? -pushDown : pushUp;
            bool vertical = Mathf.Abs(dy) <= Mathf.Abs(dx);
            Vector4 prev;
            if (previousBoxes.TryGetValue(body, out prev))
            {
                bool wasBesideInX = prev.x < o.z && o.x < prev.z;
                bool wasBesideInY = prev.y < o.w && o.y < prev.w;
                if (wasBesideInX && !wasBesideInY) vertical = true;
                else if (wasBesideInY && !wasBesideInX) vertical = false;
            }
            Transform t = body.transform;
            t.position = t.position + (vertical ? new Vector3(0f, dy, 0f) : new Vector3(dx, 0f, 0f));
        }

        private static void SendTrigger(Collider2D a, Collider2D b, string message, Dictionary<Collider2D, Rigidbody2D> bodies)
        {
            Deliver(a, b, message, b, bodies);
            Deliver(b, a, message, a, bodies);
        }

        private static void SendCollision(Collider2D a, Collider2D b, Dictionary<Collider2D, Rigidbody2D> bodies)
        {
            Deliver(a, b, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject, collider = b }, bodies);
            Deliver(b, a, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject, collider = a }, bodies);
        }

        /// <summary>To the collider's object and, when the body is a parent, to the body's object too.</summary>
        private static void Deliver(Collider2D self, Collider2D other, string message, object arg, Dictionary<Collider2D, Rigidbody2D> bodies)
        {
            if (self.destroyed || !self.gameObject.activeInHierarchy) return;
            self.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            Rigidbody2D body = bodies != null ? bodies[self] : self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }
    }
}
