// Stand-in for Unity UI's Button: onClick is a working UnityEvent; OnPointerClick is a tap on it.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : Selectable
    {
        public UnityEvent onClick { get; set; } = new UnityEvent();

        public virtual void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
        {
            if (isActiveAndEnabled && interactable)
                onClick.Invoke();
        }
    }
}
