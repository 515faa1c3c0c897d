using System.Collections.Generic;
using UnityEngine;

// Base of the controllers and popups: a receiver other objects report to by tag.
public class csEventReceiver : MonoBehaviour
{
    public virtual void Listener(string _tag, Dictionary<string, string> _info = null)
    {
    }

    public virtual void Listener(string _tag, string _value)
    {
    }
}
