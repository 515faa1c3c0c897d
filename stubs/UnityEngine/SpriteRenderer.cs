// Stand-in for Unity's SpriteRenderer: holds the sprite; nothing is drawn.
namespace UnityEngine
{
    public class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }
    }
}
