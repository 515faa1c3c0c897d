/*
 * Offers a fast-wave mode. Showing the popup sets the caller's text, stops time and blocks hero
 * summon and move input. OK switches the stage to fast waves, and closing restores time and input
 * only once no other popup remains open.
 */
using UnityEngine;
using UnityEngine.UI;

public class csPopupRushMode : csPopup
{
	public Text mTitleText;
	public Text mDescText;
	
	public void ShowPopup(csPopupController _popupController, string _titleText, string _descText, csEventReceiver _listener = null, string _tag = "")
	{
		base.ShowPopup(_popupController, _listener, _tag);
		mTitleText.text = _titleText;
		mDescText.text = _descText;

        csTimeManager.StopTime();
		csPlayGameController.GetInstance().mTouchController.SetHeroSummonState(false);
		csPlayGameController.GetInstance().mTouchController.SetHeroMoveState(false);
	}
	
	public override void ButtonActionEscape()
	{
		base.ButtonActionEscape();
		CloseObject();
	}

	public void ButtonActionOK()
	{
        csPlayGameController.GetInstance().mStageController.SetIsFastWaveMode();
		CloseObject();
	}
	
	public override void CloseObject()
	{
		base.CloseObject();

		// Checked after base.CloseObject has run, so the count is read after this close.
		if (mPopupController && mPopupController.mObjectContainer.Count <= 0)
		{
			csTimeManager.ContinueTime();
			csPlayGameController game = csPlayGameController.GetInstance();
			if (game)
			{
				game.mTouchController.SetHeroSummonState(true);
				game.mTouchController.SetHeroMoveState(true);
			}
		}
	}
}
