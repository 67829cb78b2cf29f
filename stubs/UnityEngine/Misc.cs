// Stand-in for small Unity engine types (Unity engine): Screen, Camera, Texture, Collider (3D, as NGUI's buttons
// carry one), Gizmos (records nothing: there is no editor).
namespace UnityEngine
{
    public static class Screen
    {
        public static int width = 960;
        public static int height = 640;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class Collider : Component
    {
        [SerializeField]
        private bool mEnabled = true;

        public bool enabled
        {
            get { return mEnabled; }
            set { mEnabled = value; }
        }
    }

    public class BoxCollider : Collider
    {
    }

    public static class Gizmos
    {
        public static Color color;

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }
    }
}
