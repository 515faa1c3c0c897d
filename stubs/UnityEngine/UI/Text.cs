// Stand-in for Unity UI's Text: holds the string shown.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        string mText = "";

        public string text { get { return mText; } set { mText = value ?? ""; } }
    }
}
