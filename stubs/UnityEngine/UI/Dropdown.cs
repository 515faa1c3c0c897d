// Stand-in for Unity UI's Dropdown: its options and the chosen index; onValueChanged fires when the
// index changes.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public OptionData(string text) { this.text = text; }
            public string text { get; set; }
        }

        int mValue;

        public List<OptionData> options { get; set; } = new List<OptionData>();
        public UnityEvent<int> onValueChanged { get; set; } = new UnityEvent<int>();

        public void AddOptions(List<string> options)
        {
            foreach (string option in options)
                this.options.Add(new OptionData(option));
        }

        public int value
        {
            get { return mValue; }
            set
            {
                if (value == mValue || options.Count == 0)
                    return;
                mValue = value < 0 ? 0 : (value > options.Count - 1 ? options.Count - 1 : value);
                onValueChanged.Invoke(mValue);
            }
        }
    }
}
