/*
 * Shows a level-up message for the PTA popup that can be closed only after its animation ends.
 * Listener sets the done flag when it gets the "End" tag; until then CloseObject does nothing, and
 * each ShowLevelUpPopup call clears the flag again.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class csPTA_LevelUp : csEventReceiver
{
	private csPopupPTA mPTAPopupController = null;

	public Text mLevelText = null;
	public Text mDescText = null;

	private bool mIsAnimationDone = false;



	public void ShowLevelUpPopup(int _level, csPopupPTA _ptaPopupController)
	{
		mIsAnimationDone = false;

		mPTAPopupController = _ptaPopupController;
		this.gameObject.SetActive( true );
		mLevelText.text = _level.ToString();
		mDescText.text = string.Format("PTA 레벨이 <Color=#FFba00FF>{0}</color>이 되었습니다!", _level);
	}

	public void CloseObject()
	{
		if(mIsAnimationDone)
		{
			mPTAPopupController.mPopupBase.SetActive( true );
			this.gameObject.SetActive( false );
		}
	}


	public override void Listener (string _tag = "", Dictionary<string, string> _info = null)
	{
		base.Listener (_tag, _info);

		if(_tag == "End")
		{
			mIsAnimationDone = true;
		}
	}
}
