// Stand-in for Unity's Camera: an orthographic camera looking along +z; nothing is rendered.
namespace UnityEngine
{
    /// <summary>
    /// Rays always point along +z, ignoring the camera's rotation, and start at the camera's z.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        public Ray ScreenPointToRay(Vector3 pos)
        {
            float halfHeight = orthographicSize;
            float halfWidth = halfHeight * Screen.width / Screen.height;
            Vector3 center = transform.position;
            Vector3 origin = new Vector3(
                center.x + (pos.x / Screen.width * 2f - 1f) * halfWidth,
                center.y + (pos.y / Screen.height * 2f - 1f) * halfHeight,
                center.z);
            return new Ray(origin, Vector3.forward);
        }
    }
}
