// Stand-in for Unity UI's ScrollRect: only which axes scroll.
namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour
    {
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
    }
}
