// Stand-in for Unity's 3D physics queries (Physics, Ray, RaycastHit). Nothing is simulated; a raycast
// finds the nearest active BoxCollider box (axis-aligned, scaled by its transform) along the ray.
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
            float best = maxDistance;
            foreach (GameObject root in Engine.RootObjects)
            {
                // Only BoxCollider components are tested in this stub, as boxes that ignore
                // rotation, while Unity tests every collider type and applies its rotation.
                foreach (BoxCollider box in root.GetComponentsInChildren<BoxCollider>())
                {
                    Vector3 scale = box.transform.lossyScale, c = box.transform.position;
                    float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
                    float[] mid = { c.x + box.center.x * scale.x, c.y + box.center.y * scale.y, c.z + box.center.z * scale.z };
                    float[] half = { System.Math.Abs(box.size.x * scale.x) * 0.5f, System.Math.Abs(box.size.y * scale.y) * 0.5f, System.Math.Abs(box.size.z * scale.z) * 0.5f };
                    float near = 0f, far = best;
                    for (int i = 0; i < 3 && near <= far; i++)
                    {
                        float lo = mid[i] - half[i] - o[i], hi = mid[i] + half[i] - o[i];
                        if (d[i] == 0f) { if (lo > 0f || hi < 0f) near = far + 1f; continue; }
                        float t1 = lo / d[i], t2 = hi / d[i];
                        near = System.Math.Max(near, System.Math.Min(t1, t2));
                        far = System.Math.Min(far, System.Math.Max(t1, t2));
                    }
                    // A ray whose origin is inside a box hits it here with near at 0, unlike
                    // Unity, which does not detect colliders that contain the ray origin.
                    if (near <= far && near < best)
                    {
                        best = near;
                        hitInfo.collider = box;
                    }
                }
            }
            return hitInfo.collider != null;
        }
    }
}
