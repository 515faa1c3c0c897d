// Stand-in for Unity UI's Selectable, the base of the UI controls. Select() only gives focus, as in
// Unity; the focused control is kept in currentSelected.
namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        Image mImage;

        public static Selectable currentSelected { get; private set; }

        public bool interactable { get; set; } = true;

        // Unity's default target graphic is the Image on the control's own object.
        public Image image
        {
            get
            {
                if (mImage == null)
                    mImage = GetComponent<Image>() ?? gameObject.AddComponent<Image>();
                return mImage;
            }
            set { mImage = value; }
        }

        public void Select() { currentSelected = this; }
    }
}
