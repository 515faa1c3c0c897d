// Stand-in for Unity UI's Button: onClick is a working UnityEvent.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : Selectable
    {
        public UnityEvent onClick { get; set; } = new UnityEvent();
    }
}
