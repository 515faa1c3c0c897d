/*
 * Shows a notice mark on the lobby statue when stored honor or gold has reached the current statue
 * level's requirement. The check runs on Start and again from a timer callback registered under
 * "Statue_RestTime" when that timer exists. RestartStatueTimer registers it again, and OnDestroy
 * removes it. Requirements default to 500 honor and 2500 gold when the level has no table row.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using LitJson;

using Solrofen.Network;
using KingNetworkProtocol;

using eKingMakerProtocol;

using eKingMakerGame.KingContents;

public class csStatueController : MonoBehaviour
{
	public GameObject 		mNoticeMark;

	// Use this for initialization
	private void Start ()
	{
		int ptaLevel = csCashItemInfoManager.GetInstance().GetItemCount("PTA_Level").IntValue() + 1;

		int statueValue_Honor = csCashItemInfoManager.GetInstance().GetItemCount("StatueValue_Honor").IntValue();
		int statueValue_Gold = csCashItemInfoManager.GetInstance().GetItemCount("StatueValue_Gold").IntValue();

		// Statue_Level is stored zero-based, so a stored 0 looks up row "Statue_1".
		int statueLevel = csCashItemInfoManager.GetInstance().GetItemCount("Statue_Level").IntValue() + 1;

		int	requireHonorMaxValue = 500;
		int	requireGoldMaxValue = 2500;

		Dictionary<string, string> tableValue = csGameInfoManager.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Statue, string.Format("Statue_{0}", statueLevel) );

		if(tableValue != null)
		{
			requireHonorMaxValue = int.Parse(tableValue["Default_Honor"]);
			requireGoldMaxValue = int.Parse(tableValue["Default_Gold"]);
		}

		// Either resource alone raises the mark; e.g. 600 honor against a 500 requirement shows it
		// even with no gold.
		if(statueValue_Honor >= requireHonorMaxValue || statueValue_Gold >= requireGoldMaxValue)
		{
			mNoticeMark.SetActive(true);
		}
		else
		{
			mNoticeMark.SetActive(false);
		}

		// Registration happens only if a destination time is already set for this key.
		if(csSolrofenTimeSyncManager.GetInstance().IsContainsKey_DestTime("Statue_RestTime") == true)
		{
			csSolrofenTimeSyncManager.GetInstance().AddTimeTableDelegator("Statue_RestTime", TimeOverMethod);
		}
	}

	private void OnDestroy()
	{
		// Removal depends on the key still existing at destroy time.
		if(csSolrofenTimeSyncManager.GetInstance().IsContainsKey_DestTime("Statue_RestTime") == true)
		{
			csSolrofenTimeSyncManager.GetInstance().RemoveTimeTableDelegator("Statue_RestTime", TimeOverMethod);
		}
	}

	public void RestartStatueTimer()
	{
		if(csSolrofenTimeSyncManager.GetInstance().IsContainsKey_DestTime("Statue_RestTime") == true)
		{
			csSolrofenTimeSyncManager.GetInstance().AddTimeTableDelegator("Statue_RestTime", TimeOverMethod);
		}
	}

	/// <summary>
	/// Runs the same requirement check as Start when the timer fires.
	/// </summary>
	public void TimeOverMethod()
	{
		int statueValue_Honor = csCashItemInfoManager.GetInstance().GetItemCount("StatueValue_Honor").IntValue();
		int statueValue_Gold = csCashItemInfoManager.GetInstance().GetItemCount("StatueValue_Gold").IntValue();
		
		int statueLevel = csCashItemInfoManager.GetInstance().GetItemCount("Statue_Level").IntValue() + 1;
		
		int	requireHonorMaxValue = 500;
		int	requireGoldMaxValue = 2500;
		
		Dictionary<string, string> tableValue = csGameInfoManager.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Statue, string.Format("Statue_{0}", statueLevel) );
		
		if(tableValue != null)
		{
			requireHonorMaxValue = int.Parse(tableValue["Default_Honor"]);
			requireGoldMaxValue = int.Parse(tableValue["Default_Gold"]);
		}
		
		if(statueValue_Honor >= requireHonorMaxValue || statueValue_Gold >= requireGoldMaxValue)
		{
			mNoticeMark.SetActive(true);
		}
		else
		{
			mNoticeMark.SetActive(false);
		}
	}
}
