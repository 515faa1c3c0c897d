// Stand-in for Unity's TextAsset: text read from a real file by whoever loads it.
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text ?? ""; }

        public string text { get; private set; }
        public byte[] bytes { get { return Encoding.UTF8.GetBytes(text); } }

        public override string ToString() { return text; }
    }
}
