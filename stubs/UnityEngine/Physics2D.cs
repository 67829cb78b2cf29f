// Stand-in for Unity's 2D physics (Unity engine): colliders keep their settings; the physics step comes later.
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }
}
