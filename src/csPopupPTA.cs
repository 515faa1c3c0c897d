/*
 * Shows the account grade level and the sandglass count that csPTACounter supplies, and raises the
 * level when the count is full. ShowPopup registers the window with the counter, which then calls
 * RefreshPTACount, and closing unregisters it. The grade chart and the level-up panel replace
 * mPopupBase, and Escape closes whichever of them is open before closing the window.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Account grade (PTA) window (Prefabs/popup/PopupPTA): level, sandglass count and the minute timer
/// that csPTACounter runs; the grade chart and the level-up panel open over mPopupBase.
/// </summary>
public class csPopupPTA : csPopup
{
	public GameObject mPopupBase;
	public Text mTimerText;
	public Text mLevelText;
	public Text mCountText;
	public Image mCountGuageImage;
	public csPTA_GradeChart mGradeChart;
	public csPTA_LevelUp mLevelUpPopup;

	/// <summary>
	/// Last values pushed by the counter; the level-up check relies on them instead of reading the
	/// items again.
	/// </summary>
	private int mCurrentCount;
	private int mMaxCount;

	public void ShowPopup()
	{
		mGradeChart.gameObject.SetActive(false);
		mLevelUpPopup.gameObject.SetActive(false);
		mPopupBase.SetActive(true);
		mLevelText.text = GetLevel().ToString();
		csPTACounter.GetInstance().SetPTAPopup(this);
	}

	private int GetLevel()
	{
		// The stored level starts from 0, so the shown level is one higher: a stored 2 reads as 3.
		return csCashItemInfoManager.GetInstance().GetItemCount("PTA_Level").IntValue() + 1;
	}

	public void RefreshPTACount(int _count, int _max)
	{
		mCurrentCount = _count;
		mMaxCount = _max;
		mCountText.text = _max > 0 ? string.Format("{0}/{1}", _count, _max) : _count.ToString();
		// A max of 0 or less shows the bare count with a full gauge.
		mCountGuageImage.fillAmount = _max > 0 ? Mathf.Clamp01((float)_count / _max) : 1f;
	}

	public void ButtonActionGradeChart()
	{
		mPopupBase.SetActive(false);
		mGradeChart.SetGradeChartInfo(GetLevel(), this);
	}

	/// <summary>
	/// A full sandglass raises the level by one and starts the count again.
	/// </summary>
	public void ButtonActionLevelUp()
	{
		if (mMaxCount <= 0 || mCurrentCount < mMaxCount)
		{
			return;
		}
		// Exactly one full sandglass is spent, so a count above the max keeps its surplus.
		csCashItemInfoManager.GetInstance().SubItemCount("PTA_Count", mMaxCount);
		csCashItemInfoManager.GetInstance().AddItemCount("PTA_Level", 1);
		mLevelText.text = GetLevel().ToString();
		csMainGameController.GetMainGameController().mMainSceneTopUI.RefreshPTALevelText(GetLevel());
		csPTACounter.GetInstance().RefreshSandglassMaxValue();
		csPTACounter.GetInstance().NoticeRestart();
		csPTACounter.GetInstance().RefreshPTAUI();

		mPopupBase.SetActive(false);
		mLevelUpPopup.ShowLevelUpPopup(GetLevel(), this);
	}

	public void ButtonActionClose()
	{
		csPTACounter.GetInstance().SetPTAPopup(null);
		CloseObject();
	}

	public override void ButtonActionEscape()
	{
		if (mGradeChart.gameObject.activeSelf)
		{
			mGradeChart.ButtonActionClose();
		}
		else if (mLevelUpPopup.gameObject.activeSelf)
		{
			mLevelUpPopup.CloseObject();
		}
		else
		{
			ButtonActionClose();
		}
	}
}
