// Stand-in for Unity's UnityEngine.EventSystems: the pointer-down handler interface and its event
// data. No pointer exists, so nothing calls a handler by itself.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public class PointerEventData
    {
    }
}
