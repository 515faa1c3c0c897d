using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Team check before a battle (Prefabs/popup/PopupHeroSelect): the team of the current PlayGameMode
/// in csPopupTeam_Mid_Cell slots, a button to the team window, and Start, which needs at least one
/// hero and goes to the battle scene of the field.
/// </summary>
public class csPopupHeroSelect : csPopup
{
	public List<csPopupTeam_Mid_Cell> mTeamCellList = new List<csPopupTeam_Mid_Cell>();
	public Text mFieldNameText;

	private csStageController.STAGETYPE mStageType;

	public void ShowPopup(csStageController.STAGETYPE _stageType, bool _isContinueSiege, csEventReceiver _listener, string _tag)
	{
		mStageType = _stageType;
		mListener = _listener;
		mTag = _tag;
		// the field's name as csPopupSiege shows it; an exam (STAGETYPE_END) shows "Exam"
		mFieldNameText.text = LO.String(_stageType == csStageController.STAGETYPE.STAGETYPE_END ? "Key_2197" : csPopupSiege.sFieldNameKeys[(int)_stageType]);
		RefreshTeam();
	}

	// The base popup calls this each time the popup shows again, e.g. after the team window closes.
	public override void RefreshCashState()
	{
		if (mPopupController != null)
		{
			RefreshTeam();
		}
	}

	private void RefreshTeam()
	{
		List<string> team = csHeroInfoManager.GetTeamHeroKeyList(csPlayerSecure.GetInstance().GetString("PlayGameMode"));
		Dictionary<string, Dictionary<string, string>> heroTable = csSingleton<csGameInfoManager>.GetInstance().GetTableDataContainer(csGameInfoManager.TABLEKEY.TABLEKEY_Hero);
		for (int i = 0; i < mTeamCellList.Count; ++i)
		{
			string heroKey = i < team.Count ? team[i] : string.Empty;
			mTeamCellList[i].SettingData(heroKey, heroKey != string.Empty && heroTable.ContainsKey(heroKey) ? heroTable[heroKey] : null);
		}
	}

	public void ButtonActionTeam()
	{
		mPopupController.ShowPopupTeam(this, "Team");
	}

	public void ButtonActionStart()
	{
		if (csHeroInfoManager.GetTeamHeroKeyList(csPlayerSecure.GetInstance().GetString("PlayGameMode")).Count == 0)
		{
			mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_0183"), 1.5f);
			return;
		}
		if (mListener != null)
		{
			mListener.Listener(mTag, "Start");
		}
		CloseObject();
		if (csMainGameController.GetMainGameController() != null)
		{
			csMainGameController.GetMainGameController().GoToPlayGameScene(mStageType);
		}
		else if (csWorldMapController.GetWorldMapController() != null)
		{
			csWorldMapController.GetWorldMapController().GoToPlayGameScene(mStageType);
		}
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
