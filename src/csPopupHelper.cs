using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tutorial helper talk (Prefabs/popup/PopupHelper): the messages one a tap beside the standing
/// character; after the last one the popup closes and calls the next step.
/// </summary>
public class csPopupHelper : csPopup
{
	public Image mStandingImage;
	public Text mMessageText;

	private List<string> mMessageList = new List<string>();
	private int mIndex;
	private csEventHandler.EventListener mNextAction;

	public void ShowPopup(List<string> _messageList, csEventHandler.EventListener _nextAction, string _standingSpriteName)
	{
		mIsCloseEscapeState = false;
		mMessageList = _messageList != null ? new List<string>(_messageList) : new List<string>();
		mNextAction = _nextAction;
		mIndex = 0;
		mStandingImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", _standingSpriteName);
		ShowMessage();
	}

	private void ShowMessage()
	{
		mMessageText.text = mIndex < mMessageList.Count ? mMessageList[mIndex] : string.Empty;
	}

	public void ButtonActionNext()
	{
		++mIndex;
		if (mIndex < mMessageList.Count)
		{
			ShowMessage();
			return;
		}
		csEventHandler.EventListener next = mNextAction;
		mNextAction = null;
		CloseObject();
		if (mPopupController.mObjectContainer.Count <= 0)
		{
			csTimeManager.ContinueTime();
		}
		if (next != null)
		{
			next();
		}
	}
}
