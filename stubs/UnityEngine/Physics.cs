// Stand-in for Unity's 3D physics queries (Physics, Ray, RaycastHit). Nothing is simulated and no
// collider has a shape, so a raycast hits nothing; the callers handle the miss.
namespace UnityEngine
{
    public struct Ray
    {
        Vector3 mDirection;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; mDirection = direction.normalized; }

        public Vector3 origin { get; set; }
        public Vector3 direction { get { return mDirection; } set { mDirection = value.normalized; } }
    }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            return false;
        }
    }
}
