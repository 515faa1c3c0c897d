/*
 * Review prompt: accepting writes a player flag, opens the store page through the Android plug-in,
 * then closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using SolrofenAssets;

public class csPopupAskReview :  csPopup 
{
    public csPopupAskReview()
    {

    }

    public void ButtonActionReview()
    {
        csPlayerSecure.GetInstance().SetString("PlayerReview_Moved", "N");

        csAndroidPlugInManager.GetInstance().MoveOtherProcess("market://details?id=" + "com.synorio.sasingo");

        this.CloseObject();
    }
}
