/*
 * A list row whose only configured part is one Text label.
 */
namespace Assets.Scripts.Ingame
{
    using UnityEngine;
    using UnityEngine.UI;

    public class csPopupResult_GainItemListItem : MonoBehaviour
    {
        public Text mText;
    }
}
