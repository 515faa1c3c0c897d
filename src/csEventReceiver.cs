using System.Collections.Generic;
using UnityEngine;

// Base of the controllers and popups: a receiver other objects report to by tag.
public class csEventReceiver : MonoBehaviour
{
    public virtual void Listener(string _tag, Dictionary<string, string> _info = null)
    {
    }

    // A receiver whose steps are its animator's states (the lobby tutorial: its clips' events call
    // Tutorial_02_03 / Tutorial_04_08 by name) plays the state named by the tag.
    public virtual void Listener(string _tag, string _value)
    {
        Animator animator = GetComponent<Animator>();
        if (animator != null)
        {
            animator.Play(_tag);
        }
    }
}
