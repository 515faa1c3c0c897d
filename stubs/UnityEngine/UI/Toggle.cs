// Stand-in for Unity UI's Toggle: onValueChanged fires when isOn changes.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Toggle : Selectable
    {
        bool mIsOn;

        public UnityEvent<bool> onValueChanged { get; set; } = new UnityEvent<bool>();

        public bool isOn
        {
            get { return mIsOn; }
            set
            {
                if (mIsOn == value)
                    return;
                mIsOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
