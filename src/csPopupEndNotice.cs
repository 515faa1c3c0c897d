/*
 * Notice popup that shows a message. Its market button notifies the receiver under the popup's tag
 * with a null parameter dictionary, then closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class csPopupEndNotice : csPopup {
    public Text mMessageText;


    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void ShowPopup(csPopupController _popupController, string _message, csEventReceiver _listener = null, string _tag = "")
    {
        base.ShowPopup(_popupController, _listener, _tag);
        mMessageText.text = _message;

    }

    public void ButtonActionMoveMarket()
    {
        if (mListener != null)
            mListener.Listener(mTag, (System.Collections.Generic.Dictionary<string, string>)null);

        CloseObject();
    }
};
