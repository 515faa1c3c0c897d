/*
 * Event popup whose only actions open the settings popup or the cash tab of the shop.
 */
using UnityEngine;
using UnityEngine.UI;
using Valvivel;

public class csPopupEvent_Unique : csPopup
{


    public override void ShowPopup(csPopupController _popupController, csEventReceiver _listener = null, string _tag = "")
    {
        base.ShowPopup(_popupController, _listener, _tag);
    }

    public void ButtonActionSetting()
    {
        mPopupController.ShowPopupSetting();

    }

    public void ButtonActionShop()
    {
        mPopupController.ShowPopupShop((int)csPopupShop.eShopTabType.Shop_Cash, string.Empty);
    }


}
