/*
 * Runs a one-minute real-time refill timer that adds one "PTA_Count" item per minute until a
 * per-level cap is reached. It shows the count, the cap and the remaining time on a top bar, a
 * popup and a timer text. One instance is created on demand and survives scene loads. Callers set
 * the cap with RefreshSandglassMaxValue, start the timer with NoticeRestart, and attach or detach
 * the UI. While running, Update counts, stops itself at the cap, and saves the elapsed whole
 * seconds as "PTA_SavedTimeValue".
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class csPTACounter : MonoBehaviour
{
	private static csPTACounter _instance = null;

	public csMainSceneTopUI mMainSceeneTopUI = null;
	public csPopupPTA mPopupPTA = null;
	public Text mTimerText = null;

	/// <summary>
	/// Elapsed seconds in the current minute. The int copy below is the last whole second handled,
	/// so the body of Update runs at most once per second.
	/// </summary>
	private float mPTATimeCountFloatValue;
	private int mPTATimeCount;
	private bool mIsRunning = false;
	private bool mIsMaxLevel = false;
	/// <summary>
	/// Cap on PTA_Count for the current level. It is 0 until RefreshSandglassMaxValue runs, and 0
	/// at max level.
	/// </summary>
	private int mMaxSandglassValue;


	public static csPTACounter GetInstance()
	{
		if(_instance)
		{	   
			return _instance;
		}	

		var go = new GameObject("PTACounter");
		_instance = go.AddComponent<csPTACounter>();
		return _instance;
	}

	void Awake()
	{
		DontDestroyOnLoad(this);
	}

	public void Init()
	{
	}

	void Update()
	{
		if(mIsMaxLevel == true || mIsRunning == false)
		{
			return;
		}

		mPTATimeCountFloatValue += csTimeManager.unscaledDeltaTime;

		// Acts only when the whole-second part grows, for example when the time moves from 41.9 to
		// 42.1.
		if((int)mPTATimeCountFloatValue > mPTATimeCount)
		{
			mPTATimeCount = (int)mPTATimeCountFloatValue;

			// 60초가 넘어갔으면
			if(mPTATimeCountFloatValue >= 60)
			{
				// Both counters restart at 0, so the value saved at the end of this block is 0.
				mPTATimeCountFloatValue = mPTATimeCount = 0;

				// PTA 지급
				int addValue = csCashItemInfoManager.GetInstance().GetItemCount("PTA_Count").IntValue();

				// At or above the cap nothing is added, and addValue keeps the stored count.
				if(addValue < mMaxSandglassValue)
				{
					addValue = csCashItemInfoManager.GetInstance().AddItemCount("PTA_Count", 1).IntValue();
				}

				if(mPopupPTA)
				{
					mPopupPTA.RefreshPTACount(addValue, mMaxSandglassValue);
				}
				if(mMainSceeneTopUI)
				{
					mMainSceeneTopUI.RefreshPTAUI(addValue, mMaxSandglassValue);
				}

				if(addValue >= mMaxSandglassValue)
				{
					if(mTimerText)
					{
						mTimerText.text = "Max";
					}

					mIsRunning = false;
				}
				else
				{
					if(mTimerText)
					{
						mTimerText.text = "10:00";
					}
				}
			}
			else// 타이머 UI 갱신
			{	
				// Here at least one second has passed, so minutes is always 0. For example, 42.7
				// gives 60 - 42 = 18 and the text "00:18".
				int leftSeconds = 60 - (int)mPTATimeCountFloatValue;
				int seconds = leftSeconds % 60;
				int minutes = leftSeconds / 60;
				
				if(mTimerText)
				{
					mTimerText.text = string.Format("{0:00}:{1:00}", minutes, seconds);
				}
			}

			csCashItemInfoManager.GetInstance().SetItemCount("PTA_SavedTimeValue", mPTATimeCount);
		}
	}	

	public void RefreshSandglassMaxValue()
	{
		// mIsMaxLevel is only set here, so once a lookup finds no row, the cap stays 0 for this
		// instance's lifetime.
		if(mIsMaxLevel == false)
		{
			// The cap comes from the next level's table row, and a missing row marks max level.
			// int.Parse throws if the Sandglass cell is not an integer.
			int playerLevel = csCashItemInfoManager.GetInstance().GetItemCount("PTA_Level").IntValue() + 1;
			Dictionary<string, string> levelInfo = csGameInfoManager.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_LevelUpValue, playerLevel.ToString());
			mIsMaxLevel = levelInfo == null;
			mMaxSandglassValue = mIsMaxLevel ? 0 : int.Parse(levelInfo["Sandglass"]);
		}
		else
		{
			mMaxSandglassValue = 0;
		}
	}

	public void SetMainSceneTopUI(csMainSceneTopUI _topUI)
	{
		mMainSceeneTopUI = _topUI;

		if(mMainSceeneTopUI)
		{	
			if(!mIsMaxLevel)
			{
				int curPTACount = csCashItemInfoManager.GetInstance().GetItemCount("PTA_Count").IntValue();

				if(mMainSceeneTopUI)
				{
					mMainSceeneTopUI.RefreshPTAUI(curPTACount, mMaxSandglassValue);
				}
			}
			else
			{
				if(mMainSceeneTopUI)
				{
					mMainSceeneTopUI.RefreshPTAUI(0, 0);
				}
			}
		}

	}

	public void SetPTAPopup(csPopupPTA _popup)
	{
		if(_popup)
		{
			mPopupPTA = _popup;
			mTimerText = _popup.mTimerText;

			if(mIsMaxLevel)
			{
				mTimerText.text = "Max";

				_popup.RefreshPTACount(0, 0);
			}
			else
			{
				if(mTimerText)
				{
					// A timer that is not running shows "Max" instead of a countdown.
					if(mIsRunning == false)
					{
						mTimerText.text = "Max";
					}
					else
					{
						int leftSeconds = 60 - (int)mPTATimeCountFloatValue;
						int seconds = leftSeconds % 60;
						int minutes = leftSeconds / 60;
						
						if(mTimerText)
						{
							mTimerText.text = string.Format("{0:00}:{1:00}", minutes, seconds);
						}
					}
				}

				int curPTACount = csCashItemInfoManager.GetInstance().GetItemCount("PTA_Count").IntValue();

				_popup.RefreshPTACount(curPTACount, mMaxSandglassValue);
			}
		}
		else
		{
			mPopupPTA = null;
			mTimerText = null;
		}
	}

	public void RefreshPTAUI()
	{
		int curPTACount = csCashItemInfoManager.GetInstance().GetItemCount("PTA_Count").IntValue();

		if(mPopupPTA)
		{
			mPopupPTA.RefreshPTACount(curPTACount, mMaxSandglassValue);
		}
		if(mMainSceeneTopUI)
		{
			mMainSceeneTopUI.RefreshPTAUI(curPTACount, mMaxSandglassValue);
		}
	}

	public void NoticeRestart()
	{
		// A second call while running must not reset the minute in progress.
		if(mIsRunning)
		{
			return;
		}

		mIsRunning = true;

		int playerLevel = csCashItemInfoManager.GetInstance().GetItemCount("PTA_Level").IntValue() + 1;

		// Elapsed time restarts only below the cap, so the cap must be set first. With 0 elapsed,
		// the text becomes 60 seconds, shown as "01:00".
		if(csCashItemInfoManager.GetInstance().GetItemCount("PTA_Count").IntValue() < mMaxSandglassValue)
		{
			mPTATimeCountFloatValue = 0;
		}

		int leftSeconds = 60 - (int)mPTATimeCountFloatValue;
		int seconds = leftSeconds % 60;
		int minutes = leftSeconds / 60;
		
		if(mTimerText)
		{
			mTimerText.text = string.Format("{0:00}:{1:00}", minutes, seconds);
		}
	}
}
