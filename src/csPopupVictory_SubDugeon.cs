/*
 * Win popup for sub-dungeons that pauses the game while enabled. It fills reward slots from a list
 * of key/count pairs. It also shows a headline reward, either gold or honor, taken from the wave
 * row of a table chosen by field. The stored item counts "CurrentSubDungeonFieldIndex" and
 * "CurrentSubDungeonIndex" pick the table and the row. Both the return button and the back key
 * load SceneWorldMap.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using Tabomsoft.JSON;
using OneP.InfinityScrollView;

public class csPopupVictory_SubDugeon : csPopup
{
	/// <summary>
	/// This field and the two texts below are set only by RefreshUI, from the table row, not from
	/// the reward list.
	/// </summary>
	public Image mRewardIconImage;
	public Text mRewardText;
	public Text mRewardDescText;
	public List<csPopupSiegeWaitingRoom_EquipSlot> mRewardSlotList = new List<csPopupSiegeWaitingRoom_EquipSlot>();
	//---------------------------------------------------------------------------------------ㅁ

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
	public void ShowPopup(csPopupController _popupController, List<KeyValuePair<string, int>> _rewardList, csEventReceiver _listener = null, string _tag = "")
	{
		base.ShowPopup(_popupController, _listener, _tag);
		
		// RefreshUI reads its data from stored counts and tables, not from _rewardList.
		RefreshUI();
		// The list order maps slot by slot. Extra slots are hidden, and rewards beyond the slot
		// count are not shown.
		for (int i = 0; i < mRewardSlotList.Count; ++i)
		{
			if (i < _rewardList.Count)
			{
				mRewardSlotList[i].gameObject.SetActive(true);
				mRewardSlotList[i].SetEquipInfo(_rewardList[i].Key, _rewardList[i].Value);
			}
			else
			{
				mRewardSlotList[i].gameObject.SetActive(false);
			}
		}
	}

	//UI 갱신
	void RefreshUI()
	{
		// TABLEKEY_END stays when the field index falls outside 0..13.
		csGameInfoManager.TABLEKEY tableKey = csGameInfoManager.TABLEKEY.TABLEKEY_END;
		int _currentField = csCashItemInfoManager.GetInstance().GetItemCount("CurrentSubDungeonFieldIndex").IntValue();
		// Maps field index 0..13 to a base-information table; for example, 4 selects
		// TABLEKEY_Desert_Base_Information2.
		switch (_currentField)
		{
			case 0:
				tableKey = csGameInfoManager.TABLEKEY.TABLEKEY_Gress_Base_Information;
				break;

			case 1:
				tableKey = csGameInfoManager.TABLEKEY.TABLEKEY_Gress_Base_Information1;
				break;

			case 2:
				tableKey = csGameInfoManager.TABLEKEY.TABLEKEY_Desert_Base_Information;
				break;

			case 3:
				tableKey = csGameInfoManager.TABLEKEY.TABLEKEY_Desert_Base_Information1;
				break;

			case 4:
				tableKey = csGameInfoManager.TABLEKEY.TABLEKEY_Desert_Base_Information2;
				break;

			case 5:
				tableKey = csGameInfoManager.TABLEKEY.TABLEKEY_Desert_Base_Information3;
				break;

			case 6:
				tableKey = csGameInfoManager.TABLEKEY.TABLEKEY_Snowy_Base_Information;
				break;

			case 7:
				tableKey = csGameInfoManager.TABLEKEY.TABLEKEY_Snowy_Base_Information1;
				break;

			case 8:
				tableKey = csGameInfoManager.TABLEKEY.TABLEKEY_Snowy_Base_Information2;
				break;

			case 9:
				tableKey = csGameInfoManager.TABLEKEY.TABLEKEY_Fantasy_Base_Information;
				break;

			case 10:
				tableKey = csGameInfoManager.TABLEKEY.TABLEKEY_Fantasy_Base_Information1;
				break;

			case 11:
				tableKey = csGameInfoManager.TABLEKEY.TABLEKEY_Lava_Base_Information;
				break;

			case 12:
				tableKey = csGameInfoManager.TABLEKEY.TABLEKEY_Lava_Base_Information1;
				break;

			case 13:
				tableKey = csGameInfoManager.TABLEKEY.TABLEKEY_Lava_Base_Information2;
				break;
		}

		// The row key is "Wave_" plus the 1-based wave in at least two digits: stored index 0
		// gives "Wave_01" and 9 gives "Wave_10".
		Dictionary<string, string> info = csSingleton<csGameInfoManager>.GetInstance().GetTableData(tableKey, string.Format("Wave_{0:00}", csCashItemInfoManager.GetInstance().GetItemCount("CurrentSubDungeonIndex").IntValue() + 1));
		// The literal string "null" marks a reward the row lacks. Gold is checked first and honor
		// only when gold is "null". When both are "null", the icon and texts keep their earlier
		// values. The row must contain both keys, because the indexer throws for a missing key.
		if (info["Gold"] != "null")
		{
			//채굴기 - 골드
			mRewardIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Coin");
			mRewardText.text = string.Format("+{0}", info["Gold"]);
			mRewardDescText.text = LO.String("Key_0216");
		}
		else if (info["Honor"] != "null")
		{
			//채굴기 - 명예
			mRewardIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Honor");
			mRewardText.text = string.Format("+{0}", info["Honor"]);
			mRewardDescText.text = LO.String("Key_0217");
		}
	}

	//--------------------------------------------------------------------------------------------------------------------------------
	//                                                  ▶ 버튼 이벤트
	//--------------------------------------------------------------------------------------------------------------------------------
	//안드로이드 뒤로가기 버튼
	public override void ButtonActionEscape()
	{
		base.ButtonActionEscape();
		ButtonActionReturn();
	}

	//나가기 버튼
	public void ButtonActionReturn()
	{
		csPlayGameController.GetInstance().MoveScene("SceneWorldMap");
	}
}
