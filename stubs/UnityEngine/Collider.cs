// Stand-in for Unity's Collider and BoxCollider: components without shape (see Physics.cs).
namespace UnityEngine
{
    public class Collider : Component
    {
    }

    public class BoxCollider : Collider
    {
    }
}
