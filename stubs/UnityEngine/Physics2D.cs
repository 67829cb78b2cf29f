// Stand-in for Unity's 2D physics (Unity engine): colliders keep their settings; the physics step comes later.
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 center = Vector2.zero;
        public Vector2 size = Vector2.one;
    }

    public class CircleCollider2D : Collider2D
    {
        public Vector2 center = Vector2.zero;
        public float radius = 0.5f;
    }

    public class Rigidbody2D : Component
    {
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public Collider2D collider;
    }
}
