/*
 * Result popup for ranking mode that pauses the game while enabled and shows the score and the
 * clear time. Returning to SceneMain works only after an "End" listener event has set
 * mIsAnimationOver. Each ShowPopup resets that flag, so every showing waits for its own "End"
 * event.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;

using Tabomsoft;
using Valvivel;
using Tabomsoft.JSON;

using OneP.InfinityScrollView;

public class csPopupVictory_Ranking : csPopup
{
	public Text mScoreText;
	public Text mClearTimeText;
	//---------------------------------------------------------------------------------------ㅁ
	bool mIsAnimationOver;				//파이널 씬 나갈때 쓰임

	private void OnEnable()
	{
		csTimeManager.StopTime(); //타임스케일 0
		csPlayGameController.GetInstance().mTouchController.SetHeroSummonState(false); //소환 못하게 막음
		csPlayGameController.GetInstance().mTouchController.SetHeroMoveState(false); //용병 배치 못 하게 막음
	}

	private void OnDisable()
	{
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
	public void ShowPopup(csPopupController _popupController, int _score, float _sec, csEventReceiver _listener = null, string _tag = "")
	{
		base.ShowPopup(_popupController, _listener, _tag);
		
		mIsAnimationOver = false;

		// The score is cast to BigInteger so the digit-string converter can format it.
		mScoreText.text = string.Format(LO.String("Key_1158"), csStringNumberConverter.CreateDigitString((BigInteger)_score));
		// Minutes, two-digit seconds, then hundredths truncated, not rounded; 125.37 seconds gives
		// 125/60 = 2, 125%60 = 5 and 37, shown as "2:05.37".
		mClearTimeText.text = string.Format("{0}:{1:00}.{2:00}", (int)_sec / 60, (int)_sec % 60, (int)((_sec - (int)_sec) * 100));
	}

	//리스너
	public override void Listener(string _tag = "", Dictionary<string, string> _info = null)
	{
		base.Listener(_tag, _info);

		if (_tag == "End")
		{
			mIsAnimationOver = true;
		}
	}


	//-------------------------------------------------XXX-------------------------------------
	//XXX---------------------------------------버튼 이벤트-------------------------------XXX---
	//-------------------------------------------------XXX-------------------------------------
	public void ButtonActionReturn()
	{
		// A tap before the "End" event does nothing.
		if (mIsAnimationOver)
		{
			csPlayGameController.GetInstance().MoveScene("SceneMain");
		}
	}
}
