using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

// Reports a press on its object to mEventReceiver as the tag "OnPointerDown".
public class csMyEventTrigger : MonoBehaviour, IPointerDownHandler
{
    public csEventReceiver mEventReceiver;

    public void OnPointerDown(PointerEventData _eventData)
    {
        if (mEventReceiver != null)
            mEventReceiver.Listener("OnPointerDown", (Dictionary<string, string>)null);
    }
}
