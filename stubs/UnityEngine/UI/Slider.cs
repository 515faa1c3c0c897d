// Stand-in for Unity UI's Slider: value is kept between minValue and maxValue (rounded with wholeNumbers);
// onValueChanged fires when it changes.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        float mValue;

        public float minValue { get; set; } = 0f;
        public float maxValue { get; set; } = 1f;
        public bool wholeNumbers { get; set; }
        public UnityEvent<float> onValueChanged { get; set; } = new UnityEvent<float>();

        public float value
        {
            get { return mValue; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (wholeNumbers)
                    v = Mathf.Round(v);
                if (mValue == v)
                    return;
                mValue = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}
