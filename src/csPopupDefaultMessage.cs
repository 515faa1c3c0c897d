/*
 * Message popup that reports only a bool to a plain delegate instead of the tag-based receiver.
 * Accept calls the delegate with true and closes. Escape accepts when the popup was opened as
 * compulsory and otherwise just closes, so in that case the delegate is not called.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class csPopupDefaultMessage : csPopup {
    // 메시지 보여주는 용도
    public Text mCurrentMessageText;

    csEventHandler.EventHandler mCustomListener;
    bool mIsCompulsion = false;
    public void ShowPopup(csPopupController _popupController, string _message, csEventHandler.EventHandler _listener, bool _isCompulsion = false)
    {
        // The base gets no receiver and an empty tag, so the result goes only through
        // mCustomListener.
        base.ShowPopup(_popupController, null, string.Empty);
        mCustomListener = _listener;
        mCurrentMessageText.text = _message;
        mIsCompulsion = _isCompulsion;
    }

    //-------------------------------------------------------------------------------//
    // 버튼 기능
    //-------------------------------------------------------------------------------//

    public override void ButtonActionEscape()
    {
        base.ButtonActionEscape();

        // A compulsory popup routes escape through accept, so its delegate also gets true on
        // escape.
        if(mIsCompulsion)
        {
            ButtonActionAccept();
        }
        else
        {
            CloseObject();
        }
    }

    public void ButtonActionAccept()
    {
        Dictionary<string, string> resultParameter = new Dictionary<string, string>();
        resultParameter["RESULT"] = "Y";

        // With a null delegate the popup still closes.
        if (mCustomListener != null)
            mCustomListener(true);

        CloseObject();
    }
};
