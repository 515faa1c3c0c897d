using System.Collections.Generic;
using UnityEngine;
using OneP.InfinityScrollView;

/// <summary>
/// Daily missions window (Prefabs/popup/PopupMission): one csPopupMissionCell row a mission slot
/// that csPlayerMissionManager holds open, plus one locked row to buy the next slot, and the top
/// row (Mission_Key_13) in mTopMissionCell.
/// </summary>
public class csPopupMission : csPopup
{
	public const int MISSION_SLOT_MAX = 22;

	public InfinityScrollView mInfinityScrollView;
	public csPopupMissionCell mTopMissionCell;

	[HideInInspector] public int mCurrentItemCount = 0;
	private List<string> mMissionKeyList = new List<string>();

	public void ShowPopup()
	{
		mTopMissionCell.mPopupController = this;
		mTopMissionCell.mIsTOP_Mission = true;
		RefreshDataInfo();
		RefreshUIInfo();
	}

	public void RefreshDataInfo()
	{
		mMissionKeyList = csPlayerMissionManager.GetInstance().GetEnableMissionList();
		mCurrentItemCount = Mathf.Min(mMissionKeyList.Count + 1, MISSION_SLOT_MAX);
	}

	public void RefreshUIInfo()
	{
		csPopupMissionCell template = mInfinityScrollView.itemPrefab != null ? mInfinityScrollView.itemPrefab.GetComponent<csPopupMissionCell>() : null;
		if (template != null)
		{
			template.mPopupController = this;
		}
		foreach (csPopupMissionCell cell in mInfinityScrollView.GetComponentsInChildren<csPopupMissionCell>(true))
		{
			cell.mPopupController = this;
		}
		mInfinityScrollView.Setup(mCurrentItemCount, -1);
		mInfinityScrollView.InternalReload();
		mTopMissionCell.RefreshUI();
	}

	/// <summary>
	/// The MissionInfo row of the _index-th open mission slot, or null for a slot not open yet.
	/// </summary>
	public Dictionary<string, string> GetMissionInfoIndex(int _index)
	{
		if (_index < 0 || _index >= mMissionKeyList.Count)
		{
			return null;
		}
		return csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_MissionInfo, mMissionKeyList[_index]);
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
