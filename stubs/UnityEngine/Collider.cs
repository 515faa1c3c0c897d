// Stand-in for Unity's Collider and BoxCollider: a BoxCollider is an axis-aligned box that Physics.Raycast tests.
namespace UnityEngine
{
    public class Collider : Component
    {
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1f, 1f, 1f);
    }
}
