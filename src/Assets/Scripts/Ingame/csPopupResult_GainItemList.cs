/*
 * Holds six list-item views, mItem_Equip through mItem_Gold, and is reached through
 * ShowGainItemListPopup, which csPopupResult_BoxInfo calls with a box type.
 */
namespace Assets.Scripts.Ingame
{
    using Assets.Scripts.Ingame.Config;
    using UnityEngine;

    public class csPopupResult_GainItemList : MonoBehaviour
    {
        public csPopupResult_GainItemListItem mItem_Equip;
        public csPopupResult_GainItemListItem mItem_Material;
        public csPopupResult_GainItemListItem mItem_Hero;
        public csPopupResult_GainItemListItem mItem_Card;
        public csPopupResult_GainItemListItem mItem_Honor;
        public csPopupResult_GainItemListItem mItem_Gold;

        public void ShowGainItemListPopup(csStaticValue.BOXTYPE _boxType)
        {
        }
    }
}
