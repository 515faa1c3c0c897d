/*
 * Popup that shows a message with one accept button. Accepting sends the receiver a dictionary
 * with RESULT set to Y under the popup's tag, then closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class csPopupDefault : csPopup
{
    public Text mCurrentMessageText;

    public void ShowPopup(csPopupController _popupController, string _message, csEventReceiver _listener, string _tag)
    {
        base.ShowPopup(_popupController, _listener, _tag);
        mCurrentMessageText.text = _message;
    }

    //-------------------------------------------------------------------------------//
    // 버튼 기능
    //-------------------------------------------------------------------------------//
    public void ButtonActionAccept()
    {
        Dictionary<string, string> resultParameter = new Dictionary<string, string>();
        resultParameter["RESULT"] = "Y";

        // With no receiver the popup still closes.
        if (mListener != null)
            mListener.Listener(mTag, resultParameter);

        base.CloseObject();
    }
}
