/*
 * Wave-clear popup for infinite mode that pauses time and blocks summoning and placement while
 * enabled. ShowPopup plays a sound and reads the gold and honor amounts from the reward JSON. An
 * "End" listener event closes it, and closing opens the reward-card selection popup with the
 * stored big-wave flag.
 */
using System.Collections.Generic;
using UnityEngine;

using System;
using Tabomsoft.JSON;
using Valvivel.JSON;
using UnityEngine.UI;
using Tabomsoft;

public class csPopupVictory_Infinite : csPopup
{
	public Text mHonorAmountText;
	public Text mGoldAmountText;
	//---------------------------------------------------------------------------------------ㅁ
	bool mIsBigWave;

	private void OnEnable()
	{
		csTimeManager.StopTime(); //타임스케일 0
		csPlayGameController.GetInstance().mTouchController.SetHeroSummonState(false); //소환 못하게 막음
		csPlayGameController.GetInstance().mTouchController.SetHeroMoveState(false); //용병 배치 못 하게 막음
	}

	private void OnDisable()
	{
		// Resumes only when the controller holds no other popups, as in the other victory popups.
		if (mPopupController && mPopupController.mObjectContainer.Count <= 0)
		{
			csTimeManager.ContinueTime();
			csPlayGameController gameController = csPlayGameController.GetInstance();
			if (gameController)
			{
				gameController.mTouchController.SetHeroSummonState(true); //소환 할 수 있게 함
				gameController.mTouchController.SetHeroMoveState(true); //용병 배치 할 수 있게 함
			}
		}
	}

	//--------------------------------------------------------------------------------------------------------------------------------
	//                                                  ▶ Public 함수
	//--------------------------------------------------------------------------------------------------------------------------------

	//매니저에서 호출할 때 사용하는 함수
	public void ShowPopup(csPopupController _popupController, JSONObject _rewardInfoJO, bool _isBigWave, csEventReceiver _listener = null, string _tag = "")
	{
		base.ShowPopup(_popupController, _listener, _tag);
		mIsBigWave = _isBigWave;
		AudioController.Play("Basic_MapMove");

		// The JSON must contain "Gold" and "Honor" objects with a numeric "TempValue". The float
		// .n is truncated by the int cast, so 12.9 becomes 12.
		RefreshUI((int)_rewardInfoJO.GetField("Gold").GetField("TempValue").n, (int)_rewardInfoJO.GetField("Honor").GetField("TempValue").n);
	}

	//UI 갱신
	void RefreshUI(int _goldAmount, int _honorAmount)
	{

	}

	//리스너
	public override void Listener(string _tag = "", Dictionary<string, string> _info = null)
	{
		base.Listener(_tag, _info);

		// Only the "End" tag closes the popup; other tags go to the base listener alone.
		if (_tag == "End")
		{
			CloseObject();
		}
	}

	//-------------------------------------------------XXX-------------------------------------
	//XXX---------------------------------------버튼 이벤트-------------------------------XXX---
	//-------------------------------------------------XXX-------------------------------------

	//파괴 됨 호출
	public override void CloseObject()
	{
		base.CloseObject();
		// The base close runs first, then the reward-card popup is opened through the game
		// controller's popup controller. This completes the chain "End" → close → card selection.
		csPlayGameController.GetInstance().mPopupController.ShowPopupSelectRewardCard(mIsBigWave);
	}
}
