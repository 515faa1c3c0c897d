/*
 * Confirmation popup with two modes chosen in ShowPopup. The reward mode shows the gem count and
 * how full the box slots are; the other mode shows the life warning. OK closes the popup, then
 * sends "next" to the listener in reward mode and "true" otherwise. The box button opens the box
 * popup.
 */
using UnityEngine;
using System;
using UnityEngine.UI;


public class csPopupWorldMapCheckMessage : csPopup
{
	public GameObject mWarningLife; //코인 부족 메시지 표시할 때
	public GameObject mWarningReward; //상자, 보상 가득 찼을 때
	[Space]
	public Text mGemText;
	public Text mBoxText;
	bool mIsWarningReward;

	public void ShowPopup(csPopupController _popupController, csEventReceiver _listener, string _tag, bool _isWarningReward)
	{
		base.ShowPopup(_popupController, _listener, _tag);

		mIsWarningReward = _isWarningReward;
		RefreshUI();
	}

	//UI 갱신
	void RefreshUI()
	{
		if (mIsWarningReward)
		{
			mWarningLife.SetActive(false);
			mWarningReward.SetActive(true);
			mGemText.text = csStringNumberConverter.CreateDigitString(csCashItemInfoManager.GetInstance().GetItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gem));
			// Rich text with the box count colored, then the slot count; 8 boxes in 10 slots gives
			// the colored 8 followed by "/10".
			mBoxText.text = string.Format("<color=#e9431f>{0}</color>/{1}",  csSingleton<csBoxController>.GetInstance().GetBoxPidList().Count, csSingleton<csBoxController>.GetInstance().GetBoxSlotCount());

		}
		else
		{
			mWarningLife.SetActive(true);
			mWarningReward.SetActive(false);
		}

	}

	//--------------------------------------------------------------------------------------------------------------------------------
	//                                                  ▶ 버튼 이벤트
	//--------------------------------------------------------------------------------------------------------------------------------
	//OK
	public void ButtonActionOK()
	{
		// Closes before notifying. mListener must be non-null here, because it is used without a
		// check.
		CloseObject();

		if (mIsWarningReward)
		{
			mListener.Listener(mTag, "next");
		}
		else
		{
			mListener.Listener(mTag, "true");
		}
	}

	//골드 추가 버튼
	public void ButtonActionPlusGold()
	{
	}

	public void ButtonActionPlusBox()
	{
		mPopupController.ShowPopupBox();
	}
}
