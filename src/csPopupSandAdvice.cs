using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sandglass advice (Prefabs/popup/PopupSandAdvice): what the next speed level does, from the
/// player's Speed_Level.
/// </summary>
public class csPopupSandAdvice : csPopup
{
	public Text mSpeedLevelText;

	public void ShowPopup()
	{
		mSpeedLevelText.text = "LV " + csCashItemInfoManager.GetInstance().GetItemCount("Speed_Level").ToString();
	}

	public void ButtonActionClose()
	{
		CloseObject();
	}

	public override void ButtonActionEscape()
	{
		CloseObject();
	}
}
