// Stand-in for Unity UI's InputField: holds the typed text.
namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        string mText = "";

        public string text { get { return mText; } set { mText = value ?? ""; } }
    }
}
