using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Game speed notice (Prefabs/popup/PopupSpeed): title and text; OK steps the game speed (csTopUI.SetSpeedState) and closes it.
/// </summary>
public class csPopupSpeed : csPopup
{
	public Text mTitleText;
	public Text mDescText;

	public void ShowPopup(string _titleText, string _descText)
	{
		mTitleText.text = _titleText;
		mDescText.text = _descText;
	}

	public void ButtonActionOK()
	{
		csPlayGameController.GetInstance().mTopUIBase.SetSpeedState();
		CloseObject();
	}

	public override void ButtonActionEscape()
	{
		CloseObject();
	}
}
