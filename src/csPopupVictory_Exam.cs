/*
 * Win popup that freezes time and blocks hero summoning and placement while it is enabled.
 * ShowPopup fills fixed reward slots from a dictionary of item key to count string. Both the
 * return button and the back key load SceneWorldMap. OnDisable resumes time and input only when
 * the popup controller's object container is empty.
 */
using System.Collections.Generic;
using UnityEngine;

using System;
using Tabomsoft.JSON;

public class csPopupVictory_Exam : csPopup
{
	/// <summary>
	/// Slot i shows the i-th dictionary key; slots past the reward count are hidden.
	/// </summary>
	public List<csPopupSiegeWaitingRoom_EquipSlot> mRewardContainer = new List<csPopupSiegeWaitingRoom_EquipSlot>();
	//---------------------------------------------------------------------------------------ㅁ

	private void OnEnable()
	{
		csTimeManager.StopTime(); //타임스케일 0
		csPlayGameController.GetInstance().mTouchController.SetHeroSummonState(false); //소환 못하게 막음
		csPlayGameController.GetInstance().mTouchController.SetHeroMoveState(false); //용병 배치 못 하게 막음
	}

	private void OnDisable()
	{
		// Time and input are restored only when no popup is left in the controller's container, so
		// another open popup keeps the game paused. Unity object checks make this skip cleanly
		// when the controller or the game controller is already destroyed.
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
	public void ShowPopup(csPopupController _popupController, Dictionary<string, string> _resultItemList, csEventReceiver _listener = null, string _tag = "")
	{
		base.ShowPopup(_popupController, _listener, _tag);

		RefreshUI(_resultItemList);
	}

	//UI 갱신
	void RefreshUI(Dictionary<string, string> _rewardList)
	{
		// The keys are copied into an array because dictionary keys can't be indexed; the slot
		// order follows the dictionary's enumeration order.
		string[] itemkeyArray = new string[_rewardList.Keys.Count];
		_rewardList.Keys.CopyTo(itemkeyArray, 0);

		for (int i = 0; i < mRewardContainer.Count; ++i)
		{
			if (i >= _rewardList.Count)
			{
				mRewardContainer[i].gameObject.SetActive(false);
				continue;
			}

			mRewardContainer[i].gameObject.SetActive(true);
			// Values must be integer strings, since int.Parse throws otherwise; for example, key
			// "A" with value "3" gives slot 0 ("A", 3).
			mRewardContainer[i].SetEquipInfo(itemkeyArray[i], int.Parse(_rewardList[itemkeyArray[i]]));
		}
	}

	//--------------------------------------------------------------------------------------------------------------------------------
	//                                                  ▶ 버튼 이벤트
	//--------------------------------------------------------------------------------------------------------------------------------
	//안드로이드 뒤로가기 버튼
	public override void ButtonActionEscape()
	{
		base.ButtonActionEscape();
		// Runs the base escape handling first, then leaves the scene as the return button does.
		ButtonActionReturn();
	}

	//나가기 버튼
	public void ButtonActionReturn()
	{
		csPlayGameController.GetInstance().MoveScene("SceneWorldMap");
	}
}
