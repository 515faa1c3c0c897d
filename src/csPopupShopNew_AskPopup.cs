/*
 * A purchase confirmation dialog. ShowAskPopup shows it, fills in its texts and currency icon, and
 * stores a callback. OK or Cancel hides it and invokes that callback with true or false.
 */
using UnityEngine;
using UnityEngine.UI;

public class csPopupShopNew_AskPopup : MonoBehaviour 
{
	public csEventHandler.EventHandler mlistener = null;

	public Image mGoodsImage = null;
	public Text mTitleText = null;
	public Text mMessageText = null;
	public Text mPriceText = null;

	// Use this for initialization
	void Start ()
	{

	}

	// Update is called once per frame
	void Update ()
	{

	}

	public void ShowAskPopup(string _title, string _message, string _price, csEventHandler.EventHandler _listener, string _goodFileName = "Ui_Icon_Diamond")
	{
		gameObject.SetActive (true);
		mlistener = _listener;
		mTitleText.text = _title;
		// The message acts as a format string with the title as its {0}.
		mMessageText.text = string.Format (_message, _title);
		mPriceText.text = _price;

		mGoodsImage.sprite = csSpriteRESManager.GetInstance ().GetSprite (_goodFileName);
	}

	public void ButtonActionOK()
	{
		gameObject.SetActive (false);
		// The listener is cleared before the call, so a callback that reopens this popup keeps its
		// newly stored listener.
		csEventHandler.EventHandler tmpListener = mlistener;
		mlistener = null;

		tmpListener (true);
	}

	public void ButtonActionCancel()
	{
		gameObject.SetActive (false);
		csEventHandler.EventHandler tmpListener = mlistener;
		mlistener = null;

		tmpListener (false);
	}
}
