// Stand-in for Unity UI's Slider: value is kept between minValue and maxValue; onValueChanged fires
// when it changes.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        float mValue;

        public float minValue { get; set; } = 0f;
        public float maxValue { get; set; } = 1f;
        public UnityEvent<float> onValueChanged { get; set; } = new UnityEvent<float>();

        public float value
        {
            get { return mValue; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (mValue == v)
                    return;
                mValue = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}
