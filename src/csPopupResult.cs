/*
 * Drives the end-of-wave result popup. ShowPopupResult halts game time, disables hero input,
 * reports score and play time to the server, and activates one panel chosen by the result state
 * and the stage controller's game mode. In the win state, the Listener callbacks advance the panel
 * animation. CountLoop runs an eight-second countdown that closes the popup and calls
 * BigWaveCheck. Button handlers open sub-popups (auto mode, retry, return, box reward, home) by
 * hiding mPopupBase, and many of them pause or resume CountLoop by name. CloseObject restores time
 * and input once the popup controller holds no more popups.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Valvivel;
using System;
using MTGCoverView;
using Valvivel.JSON;
using Assets.Scripts.Ingame;

public class csPopupResult : csPopup
{
	/// <summary>
	/// Selects which panel ShowPopupResult activates; RefreshButtonState and the auto and box
	/// handlers also branch on it, and WIN is the only state whose countdown they pause and resume.
	/// </summary>
	public enum RESULTSTATE
	{
		/// <summary>
		/// Pause-style panel for the current game mode; RefreshButtonState updates the _Pause
		/// button pairs in this state.
		/// </summary>
		RESULTSTATE_DEFAULT,
		RESULTSTATE_WIN,
		RESULTSTATE_LOSE,
		/// <summary>
		/// Ranking summary showing the final score and clear time.
		/// </summary>
		RESULTSTATE_RANKRESULT,
	}

	/// <summary>
	/// Receives this popup in ShowSkipWavePopup after ButtonActionSkipWave hides mPopupBase.
	/// </summary>
	public csPopupResult_SkipWave mSkipWavePopupController;

	public GameObject mPausePopupObject_Infinite;
	public GameObject mWinPopupObject_Infinite;
	public GameObject mResultPopupObject_Ranking;
	public GameObject mLosePopupObject;

	public csPopupResult_RewardInfoBase mHomePopup;

	/// <summary>
	/// Parent of the main panels; the sub-popup handlers hide it while their own dialog is up and
	/// show it again when that dialog closes.
	/// </summary>
	public GameObject mPopupBase;

	public GameObject mReturnPopup;

	public Text mHonorText_Prev;
	public Text mCrownText_Prev;
	/// <summary>
	/// Countdown bar driven by CountLoop, full at the start and empty when the time runs out.
	/// </summary>
	public Slider mGuagebarFrontSlider;
	public Text mGuageText;
	/// <summary>
	/// Crown gauge animated by AddCrownGuage.
	/// </summary>
	public Slider mCrownGuagebarFrontSlider;
	public Text mHonorText_Next;
	public Text mCrownText_Next;
	public Slider mCrownGuagebarFrontSlider_Pause;
	public Text mCrownText_Pause;

	public Text mScoreText;
	public Text mClearTimeText;

	public Animator mAnimator;
	/// <summary>
	/// Set by the 'End' listener tag; ButtonActionWinPopup ignores input until it is true.
	/// </summary>
	bool mIsWinAnimationOver;
	/// <summary>
	/// Set by the 'MoveNextEnd' listener tag; AddCrownGuage waits on it before animating.
	/// </summary>
	bool mIsMoveNextAnimationOver;
	/// <summary>
	/// Guards the 'Next' trigger so it fires once per win; ShowPopupResult clears it.
	/// </summary>
	bool mIsPopupMoveNext;

	public GameObject mSubDungeonPausePopup;
	public Text mSubDungeonStarCountText_Pause;
	public Image mSubDungeonRewardIconImage_Pause;
	public Image mSubDungeonRewardIconFlagImage_Pause;
	public Text mSubDungeonRewardDescText_Pause;
	public Text mSubDungeonRewardText_Pause;
	public Text mSubDungeonAdResistText_Pause;
	public Text mSubDungeonApResistText_Pause;

	public GameObject mSubDungeonVictoryPopup;
	public Image mSubDungeonRewardIconImage_Victory;
	public Text mSubDungeonRewardDescText_Victory;
	public Text mSubDungeonRewardText_Victory;

	public Image mRewardBoxImage_Top_Pause;
	public Image mRewardBoxImage_Bottom_Pause;

	public GameObject mRetryCheckPopup;

	public GameObject mAutoPopup;
	public Text mAutoPopupGemPriceText;
	public Text mAutoPopupAdText;

	public GameObject mStopAutoPopup;

	public GameObject mAutoButton_On_Pause;
	public GameObject mAutoButton_Off_Pause;
	public GameObject mSkipButton_On_Pause;
	public GameObject mSkipButton_Off_Pause;

	public GameObject mAutoButton_On_Victory;
	public GameObject mAutoButton_Off_Victory;
	public GameObject mSkipButton_On_Victory;
	public GameObject mSkipButton_Off_Victory;

	public GameObject mOnSkipMark_Victory;
	public GameObject mOnSkipMark_Pause;

	public GameObject mGetBoxPopup;
	public Image mBoxImage_Top;
	public Image mBoxImage_Bottom;

	/// <summary>
	/// Simulated by hand in CustomUpdate with unscaled time, so the effects keep playing while game
	/// time is halted.
	/// </summary>
	public List<ParticleSystem> mParticleSystemContainer = new List<ParticleSystem>();

	RESULTSTATE mState;

	/// <summary>
	/// Length of the auto-close countdown in seconds.
	/// </summary>
	float mWaitTime = 8;
	/// <summary>
	/// Elapsed countdown time, shared by every CountLoop start. Restarting without zeroing it
	/// resumes from the remaining time, so pausing at 3 s elapsed and resuming continues with 5 s
	/// left.
	/// </summary>
	float mCurrentWaitTime = 0;

	/// <summary>
	/// Stage type from the last ShowPopupResult call, STAGETYPE_END until then; it is passed to the
	/// home popup and picks the box art in RefreshBoxImage.
	/// </summary>
	csStageController.STAGETYPE mStageType = csStageController.STAGETYPE.STAGETYPE_END;

	protected override void CustomUpdate()
	{
		base.CustomUpdate();

		foreach(var item in mParticleSystemContainer)
		{
			if(item.gameObject.active)
			{
				// Only active systems advance; Simulate with restart false adds the unscaled frame
				// time to each system's current time, children included.
				item.Simulate(csTimeManager.unscaledDeltaTime, true, false);
			}
		}
	}

	void OnDisable()
	{
		// Stops the countdown by name, which works because every start of CountLoop in this class
		// also passes the name string.
		StopCoroutine("CountLoop");
	}

	public void ShowPopupResult(csPopupController _popupController, RESULTSTATE _state, csStageController.STAGETYPE _stageType)
	{
		base.ShowPopup(_popupController, null, string.Empty);

		mStageType = _stageType;

		// Halts game time and hero input; CloseObject undoes both once no popup remains in the
		// controller.
		csTimeManager.StopTime();
		csPlayGameController.GetInstance().mTouchController.SetHeroSummonState(false);
		csPlayGameController.GetInstance().mTouchController.SetHeroMoveState(false);

		// The indicator stays up until the SendResult callback runs, whatever status that callback
		// receives.
		mPopupController.mLoadingIndicator.SetActive(true);

		// Sends the stored room id with the score and the play time truncated to whole seconds, so
		// 125.8 s is sent as "125".
		String _roomId = csPlayerSecure.GetInstance().GetString("RoomId");
		csSolrofenHttpManager.GetInstance().SendResult(
			delegate (JSONObject _result, csSolrofenHttpManager.ResponseStatus _status) {

				mPopupController.mLoadingIndicator.SetActive(false);
			},
			_roomId,
			csPlayGameController.GetInstance().mTopUIBase.GetScore().ToString(),
			((int)csPlayGameController.GetInstance().GetPlayTime()).ToString());

		// Every result state starts from the main panel with the home popup hidden.
		mPopupBase.SetActive(true);
		mHomePopup.gameObject.SetActive(false);

		mState = _state;

		// Each branch activates one panel and deactivates the others; in DEFAULT, a game mode
		// other than the three listed leaves the panel objects as they were.
		switch (mState)
		{
		case RESULTSTATE.RESULTSTATE_DEFAULT:
			switch (csPlayGameController.GetInstance().mStageController.GetGameMode())
			{
			case "Infinity":
				mPausePopupObject_Infinite.SetActive(true);
				mWinPopupObject_Infinite.SetActive(false);
				mLosePopupObject.SetActive(false);
				mResultPopupObject_Ranking.SetActive(false);
				mReturnPopup.SetActive(false);
				mSubDungeonVictoryPopup.SetActive(false);
				mSubDungeonPausePopup.SetActive(false);

                SetInfinityInfo();
				break;
			// Ranking has no pause panel and opens the return confirmation directly; its OK button
			// leads to RESULTSTATE_RANKRESULT.
			case "Ranking":
				mReturnPopup.SetActive(true);
				mPausePopupObject_Infinite.SetActive(false);
				mWinPopupObject_Infinite.SetActive(false);
				mLosePopupObject.SetActive(false);
				mResultPopupObject_Ranking.SetActive(false);
				mSubDungeonVictoryPopup.SetActive(false);
				mSubDungeonPausePopup.SetActive(false);
				break;
			case "SubDungeon":
				mReturnPopup.SetActive(false);
				mPausePopupObject_Infinite.SetActive(false);
				mWinPopupObject_Infinite.SetActive(false);
				mLosePopupObject.SetActive(false);
				mResultPopupObject_Ranking.SetActive(false);
				mSubDungeonVictoryPopup.SetActive(false);
				mSubDungeonPausePopup.SetActive(true);

                // Fills the reward, star and resist text for the current sub-dungeon wave.
                SetSubDungeonInfo_Pause();
                break;
			}

			
			break;
		case RESULTSTATE.RESULTSTATE_WIN:
			AudioController.Play("Basic_Congratulation1");

			switch (csPlayGameController.GetInstance().mStageController.GetGameMode())
			{
			case "Tutorial":
				mWinPopupObject_Infinite.SetActive(true);
				SetInfinityInfo();
				mSubDungeonVictoryPopup.SetActive(false);
				break;
			case "Infinity":
				mWinPopupObject_Infinite.SetActive(true);
				SetInfinityInfo();
				mSubDungeonVictoryPopup.SetActive(false);
				break;
			case "SubDungeon":
				mWinPopupObject_Infinite.SetActive(false);
				mSubDungeonVictoryPopup.SetActive(true);
                SetSubDungeonInfo_Victory();
                break;
			default:
				mWinPopupObject_Infinite.SetActive(false);
				mSubDungeonVictoryPopup.SetActive(false);
				break;
			}

			// Resets the panel animation; the 'End' and 'MoveNextEnd' listener tags drive it
			// forward from here.
			mAnimator.SetTrigger("Idle");
			mPausePopupObject_Infinite.SetActive(false);
			
			
			mLosePopupObject.SetActive(false);
			mResultPopupObject_Ranking.SetActive(false);
			mReturnPopup.SetActive(false);
			mSubDungeonPausePopup.SetActive(false);

			// Cleared so that the next 'End' tag and ButtonActionWinPopup run the win sequence
			// again.
			mIsWinAnimationOver = false;
			mIsPopupMoveNext = false;
			break;
		case RESULTSTATE.RESULTSTATE_LOSE:
			mPausePopupObject_Infinite.SetActive(false);
			mWinPopupObject_Infinite.SetActive(false);
			mLosePopupObject.SetActive(true);
			mResultPopupObject_Ranking.SetActive(false);
			mReturnPopup.SetActive(false);
			mSubDungeonPausePopup.SetActive(false);
			mSubDungeonVictoryPopup.SetActive(false);
			break;
		case RESULTSTATE.RESULTSTATE_RANKRESULT:
			mResultPopupObject_Ranking.SetActive(true);
			mPausePopupObject_Infinite.SetActive(false);
			mWinPopupObject_Infinite.SetActive(false);
			mLosePopupObject.SetActive(false);
			mReturnPopup.SetActive(false);
			mSubDungeonPausePopup.SetActive(false);
			mSubDungeonVictoryPopup.SetActive(false);
			
			// The score is formatted with a fixed suffix.
			mScoreText.text = string.Format("{0} 점", csPlayGameController.GetInstance().mTopUIBase.GetScore());
			int _playTime = Mathf.FloorToInt(csPlayGameController.GetInstance().GetPlayTime());
			// Shows minutes and zero-padded seconds, so 125 s shows as "2 : 05".
			mClearTimeText.text = string.Format("{0} : {1:00}", _playTime / 60, _playTime % 60);
			break;
		}
	}

	/// <summary>
	/// Shows the reward for the sub-dungeon wave just cleared. The stored field index picks the
	/// wave table; an index outside 0–13 leaves the key at TABLEKEY_END. The row key is built from
	/// the stored sub-dungeon index plus one. The first of Gold and Honor that does not hold the
	/// text "null" is used, and Key_S is used otherwise.
	/// </summary>
	void SetSubDungeonInfo_Victory()
	{
		csGameInfoManager.TABLEKEY _tablekey = csGameInfoManager.TABLEKEY.TABLEKEY_END;
        
		int _fieldIndex = csCashItemInfoManager.GetInstance().GetItemCount("CurrentSubDungeonFieldIndex").IntValue();
        switch (_fieldIndex)
		{
		case 0:
			_tablekey = csGameInfoManager.TABLEKEY.TABLEKEY_Gress_Base_Information;
			break;
		case 1:
			_tablekey = csGameInfoManager.TABLEKEY.TABLEKEY_Gress_Base_Information1;
			break;
		case 2:
			_tablekey = csGameInfoManager.TABLEKEY.TABLEKEY_Desert_Base_Information;
			break;
		case 3:
			_tablekey = csGameInfoManager.TABLEKEY.TABLEKEY_Desert_Base_Information1;
			break;
		case 4:
			_tablekey = csGameInfoManager.TABLEKEY.TABLEKEY_Desert_Base_Information2;
			break;
		case 5:
			_tablekey = csGameInfoManager.TABLEKEY.TABLEKEY_Desert_Base_Information3;
			break;
		case 6:
			_tablekey = csGameInfoManager.TABLEKEY.TABLEKEY_Snowy_Base_Information;
			break;
		case 7:
			_tablekey = csGameInfoManager.TABLEKEY.TABLEKEY_Snowy_Base_Information1;
			break;
		case 8:
			_tablekey = csGameInfoManager.TABLEKEY.TABLEKEY_Snowy_Base_Information2;
			break;
		case 9:
			_tablekey = csGameInfoManager.TABLEKEY.TABLEKEY_Fantasy_Base_Information;
			break;
		case 10:
			_tablekey = csGameInfoManager.TABLEKEY.TABLEKEY_Fantasy_Base_Information1;
			break;
		case 11:
			_tablekey = csGameInfoManager.TABLEKEY.TABLEKEY_Lava_Base_Information;
			break;
		case 12:
			_tablekey = csGameInfoManager.TABLEKEY.TABLEKEY_Lava_Base_Information1;
			break;
		case 13:
			_tablekey = csGameInfoManager.TABLEKEY.TABLEKEY_Lava_Base_Information2;
			break;
		}

		// The index is stored as a BigInteger, so one is added as a BigInteger before the row key
		// is formatted.
		var _dic = csGameInfoManager.GetInstance().GetTableData(_tablekey, string.Format("Wave_{0:00}", csCashItemInfoManager.GetInstance().GetItemCount("CurrentSubDungeonIndex") + new BigInteger(1)));

		if (_dic["Gold"] != "null")
		{
			mSubDungeonRewardIconImage_Victory.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Coin");
			mSubDungeonRewardText_Victory.text = string.Format("+{0}", _dic["Gold"]);
			mSubDungeonRewardDescText_Victory.text = LO.String("Key_0216");
		}
		else if (_dic["Honor"] != "null")
		{
			mSubDungeonRewardIconImage_Victory.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Honor");
			mSubDungeonRewardText_Victory.text = string.Format("+{0}", _dic["Honor"]);
			mSubDungeonRewardDescText_Victory.text = LO.String("Key_0217");
		}
		else
		{
			mSubDungeonRewardIconImage_Victory.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Key");
			mSubDungeonRewardText_Victory.text = string.Format("+{0}", _dic["Key_S"]);
			mSubDungeonRewardDescText_Victory.text = LO.String("Key_0218");
		}
	}

	/// <summary>
	/// Sets the pause panel's reward box art from mStageType; stage types not listed keep their
	/// previous sprites.
	/// </summary>
	void RefreshBoxImage()
	{
		switch (mStageType)
		{
		case csStageController.STAGETYPE.STAGETYPE_GRASS:
			mRewardBoxImage_Top_Pause.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_G_1");
			mRewardBoxImage_Bottom_Pause.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_G_2");
			break;
		case csStageController.STAGETYPE.STAGETYPE_DESERT:
			mRewardBoxImage_Top_Pause.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_D_1");
			mRewardBoxImage_Bottom_Pause.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_D_2");
			break;
		case csStageController.STAGETYPE.STAGETYPE_SNOWY:
			mRewardBoxImage_Top_Pause.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_H_1");
			mRewardBoxImage_Bottom_Pause.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_H_2");
			break;
		case csStageController.STAGETYPE.STAGETYPE_LAVA:
			mRewardBoxImage_Top_Pause.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_F_1");
			mRewardBoxImage_Bottom_Pause.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_F_2");
			break;
		case csStageController.STAGETYPE.STAGETYPE_FANTASY:
			mRewardBoxImage_Top_Pause.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_E_1");
			mRewardBoxImage_Bottom_Pause.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_E_2");
			break;
		}
	}

	/// <summary>
	/// Uses the same table and reward lookup as SetSubDungeonInfo_Victory but writes to the pause
	/// panel. There, the reward icon and its flag image share one sprite, and the row's Star, Armo
	/// and Magic values are shown as raw table strings.
	/// </summary>
	void SetSubDungeonInfo_Pause()
	{
		csGameInfoManager.TABLEKEY _tablekey = csGameInfoManager.TABLEKEY.TABLEKEY_END;

		int _fieldIndex = csCashItemInfoManager.GetInstance().GetItemCount("CurrentSubDungeonFieldIndex").IntValue();
		switch (_fieldIndex)
		{
		case 0:
			_tablekey = csGameInfoManager.TABLEKEY.TABLEKEY_Gress_Base_Information;
			break;
		case 1:
			_tablekey = csGameInfoManager.TABLEKEY.TABLEKEY_Gress_Base_Information1;
			break;
		case 2:
			_tablekey = csGameInfoManager.TABLEKEY.TABLEKEY_Desert_Base_Information;
			break;
		case 3:
			_tablekey = csGameInfoManager.TABLEKEY.TABLEKEY_Desert_Base_Information1;
			break;
		case 4:
			_tablekey = csGameInfoManager.TABLEKEY.TABLEKEY_Desert_Base_Information2;
			break;
		case 5:
			_tablekey = csGameInfoManager.TABLEKEY.TABLEKEY_Desert_Base_Information3;
			break;
		case 6:
			_tablekey = csGameInfoManager.TABLEKEY.TABLEKEY_Snowy_Base_Information;
			break;
		case 7:
			_tablekey = csGameInfoManager.TABLEKEY.TABLEKEY_Snowy_Base_Information1;
			break;
		case 8:
			_tablekey = csGameInfoManager.TABLEKEY.TABLEKEY_Snowy_Base_Information2;
			break;
		case 9:
			_tablekey = csGameInfoManager.TABLEKEY.TABLEKEY_Fantasy_Base_Information;
			break;
		case 10:
			_tablekey = csGameInfoManager.TABLEKEY.TABLEKEY_Fantasy_Base_Information1;
			break;
		case 11:
			_tablekey = csGameInfoManager.TABLEKEY.TABLEKEY_Lava_Base_Information;
			break;
		case 12:
			_tablekey = csGameInfoManager.TABLEKEY.TABLEKEY_Lava_Base_Information1;
			break;
		case 13:
			_tablekey = csGameInfoManager.TABLEKEY.TABLEKEY_Lava_Base_Information2;
			break;
		}
		
		var _dic = csGameInfoManager.GetInstance().GetTableData(_tablekey, string.Format("Wave_{0:00}", csCashItemInfoManager.GetInstance().GetItemCount("CurrentSubDungeonIndex") + new BigInteger(1)));

		if (_dic["Gold"] != "null")
		{
			mSubDungeonRewardIconFlagImage_Pause.sprite = mSubDungeonRewardIconImage_Pause.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Coin");
			mSubDungeonRewardText_Pause.text = string.Format("+{0}", _dic["Gold"]);
			mSubDungeonRewardDescText_Pause.text = LO.String("Key_0216");
		}
		else if (_dic["Honor"] != "null")
		{
			mSubDungeonRewardIconFlagImage_Pause.sprite = mSubDungeonRewardIconImage_Pause.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Honor");
			mSubDungeonRewardText_Pause.text = string.Format("+{0}", _dic["Honor"]);
			mSubDungeonRewardDescText_Pause.text = LO.String("Key_0217");
		}
		else
		{
			mSubDungeonRewardIconFlagImage_Pause.sprite = mSubDungeonRewardIconImage_Pause.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Key");
			mSubDungeonRewardText_Pause.text = string.Format("+{0}", _dic["Key_S"]);
			mSubDungeonRewardDescText_Pause.text = LO.String("Key_0218");
		}

		mSubDungeonStarCountText_Pause.text = _dic["Star"];
		mSubDungeonAdResistText_Pause.text = _dic["Armo"];
		mSubDungeonApResistText_Pause.text = _dic["Magic"];
	}

	void SetInfinityInfo()
	{
		
	}

	/// <summary>
	/// Syncs the on/off button pairs with stored settings for the WIN and DEFAULT panels only;
	/// other states are left alone. Skip shows as on when SkipValue is nonzero. Auto shows as on
	/// when IsAutoMode is any non-empty string, matching the "Y" and empty values the auto handlers
	/// write.
	/// </summary>
	public void RefreshButtonState()
	{
		switch (mState)
		{
		case RESULTSTATE.RESULTSTATE_WIN:
			if (csCashItemInfoManager.GetInstance().GetItemCount("SkipValue") == new BigInteger(0))
			{
				mSkipButton_On_Victory.SetActive(false);
				mSkipButton_Off_Victory.SetActive(true);
				mOnSkipMark_Victory.SetActive(false);
			}
			else
			{
				mSkipButton_On_Victory.SetActive(true);
				mSkipButton_Off_Victory.SetActive(false);
				mOnSkipMark_Victory.SetActive(true);
			}

			if (csPlayerSecure.GetInstance().GetString("IsAutoMode") == string.Empty)
			{
				mAutoButton_On_Victory.SetActive(false);
				mAutoButton_Off_Victory.SetActive(true);
			}
			else
			{
				mAutoButton_On_Victory.SetActive(true);
				mAutoButton_Off_Victory.SetActive(false);
			}
			break;
		case RESULTSTATE.RESULTSTATE_DEFAULT:
			if (csCashItemInfoManager.GetInstance().GetItemCount("SkipValue") == new BigInteger(0))
			{
				mSkipButton_On_Pause.SetActive(false);
				mSkipButton_Off_Pause.SetActive(true);
				mOnSkipMark_Pause.SetActive(false); 
			}
			else
			{
				mSkipButton_On_Pause.SetActive(true);
				mSkipButton_Off_Pause.SetActive(false);
				mOnSkipMark_Pause.SetActive(true);
			}

			if (csPlayerSecure.GetInstance().GetString("IsAutoMode") == string.Empty)
			{
				mAutoButton_On_Pause.SetActive(false);
				mAutoButton_Off_Pause.SetActive(true);
			}
			else
			{
				mAutoButton_On_Pause.SetActive(true);
				mAutoButton_Off_Pause.SetActive(false);
			}
			break;
		}
	}

	/// <summary>
	/// The 'End' tag marks the win animation done and starts the three-second auto advance.
	/// 'MoveNextEnd' marks the next-stage animation done, which releases AddCrownGuage. In Tutorial
	/// mode it also opens the first tutorial message, whose completion returns here through the
	/// string-value overload.
	/// </summary>
	public override void Listener(string _tag = "", Dictionary<string, string> _info = null)
	{
		base.Listener(_tag, _info);

		if (_tag == "End")
		{
			mIsWinAnimationOver = true;

			StartCoroutine("WinPopupNextCount");
		}
		else if (_tag == "MoveNextEnd")
		{
			mIsMoveNextAnimationOver = true;

			switch (csPlayGameController.GetInstance().mStageController.GetGameMode())
			{
			case "Infinity":
				break;
			case "Tutorial":
				csPlayGameController.GetInstance().mCharacterMessage.ShowMessage(LO.String("Key_1296"), "Hero_030", this, "Tutorial_07_11");
				break;
			}
		}
	}

	/// <summary>
	/// Chains the tutorial messages: each ShowMessage call passes this popup and the next tag.
	/// Closing message 07_11 shows 07_12, and closing 07_12 starts TutorialAddCrownGuage.
	/// </summary>
	public override void Listener(string _tag, string _value)
	{
		base.Listener(_tag, _value);

		switch (_tag)
		{
		case "Tutorial_07_11":
			csPlayGameController.GetInstance().mCharacterMessage.ShowMessage(LO.String("Key_1297"), "Hero_030", this, "Tutorial_07_12");
			break;
		case "Tutorial_07_12":
			StartCoroutine(TutorialAddCrownGuage());
			break;
		}
	}

	IEnumerator TutorialAddCrownGuage()
	{
		yield return null;
	}

	/// <summary>
	/// Once the next-stage animation ends, animates the crown gauge and honor text over one
	/// unscaled second, then shows the box popup or starts the countdown. Crown values wrap at the
	/// old maximum. With last 8/10 and current 13 of 12, the value at half time is 10.5 and has
	/// passed 10, so the text shows 0/12 and the bar 0.5/12. At the end it shows 3/12 and the bar
	/// 0.25.
	/// </summary>
	IEnumerator AddCrownGuage(int _lastHonorValue, int _currentHonorValue, int _lastCrownValue, int _lastCrownMaxValue, int _currentCrownValue, int _currentCrownMaxvValue)
	{
		while (mIsMoveNextAnimationOver == false)
		{
			yield return null;
		}
		
		// Nothing changed, so the countdown starts at once from zero without animating.
		if (_lastHonorValue == _currentHonorValue && _lastCrownValue == _currentCrownValue && _lastCrownMaxValue == _currentCrownMaxvValue)
		{
			mCurrentWaitTime = 0;
			StartCoroutine("CountLoop");
			yield break;
		}

		float _time = 0.0f;
		// The number-up sound plays only when the crown values change; honor-only changes animate
		// silently.
		if (_lastCrownValue != _currentCrownValue || _lastCrownMaxValue != _currentCrownMaxvValue)
		{
			AudioController.Play("Basic_NumberUp");
		}

		// Shows the starting value for one frame before interpolation begins.
		mCrownText_Next.text = string.Format("{0}/<color=#aca996><size=22>{1}</size></color>", _lastCrownValue, _lastCrownMaxValue);
		mCrownGuagebarFrontSlider.value = Mathf.Clamp01((float)_lastCrownValue / _lastCrownMaxValue);
		yield return null;

		while (true)
		{
			// Unscaled time keeps the animation running while game time is halted.
			_time += csTimeManager.unscaledDeltaTime;
            if (_time >= 1.0f)
            {
                mCrownText_Next.text = string.Format("{0}/<color=#aca996><size=22>{1}</size></color>", _currentCrownValue % _lastCrownMaxValue, _currentCrownMaxvValue);
                mCrownGuagebarFrontSlider.value = Mathf.Clamp01((float)(_currentCrownValue % _lastCrownMaxValue) / _currentCrownMaxvValue);

                mHonorText_Next.text = csStringNumberConverter.CreateDigitString(_currentHonorValue);

                mCurrentWaitTime = 0;

                // A pending box type string in secure storage diverts to the box popup, whose
                // close button starts the countdown instead.
                string _tempGetBoxType = csPlayerSecure.GetInstance().GetString("TempGetBoxType");
                if (_tempGetBoxType != string.Empty)
                {
                    ShowGetBoxPopup(_tempGetBoxType);
                }
                else
                {
                    StartCoroutine("CountLoop");
                }

                if(AudioController.IsPlaying("Basic_NumberUp"))
                {
                    AudioController.Stop("Basic_NumberUp");   
                }
                yield break;
            }
            else
            {
                // Linear interpolation: from 8 to 13 at _time 0.5 gives 10.5. Once the value
                // reaches the old maximum, the divisor switches to the new maximum.
                float _currentUpValue = _lastCrownValue + ((_currentCrownValue - _lastCrownValue) * _time);

                int _divValue = _lastCrownMaxValue;
                if (_currentUpValue >= _lastCrownMaxValue)
                {
                    _divValue = _currentCrownMaxvValue;
                }

                mCrownText_Next.text = string.Format("{0}/<color=#aca996><size=22>{1}</size></color>", (int)_currentUpValue % _lastCrownMaxValue, _divValue);
                mCrownGuagebarFrontSlider.value = Mathf.Clamp01((_currentUpValue % _lastCrownMaxValue) / _divValue);
                
            }

            // Honor counts up linearly too, so 100 to 200 at 0.5 shows 150; on the last frame the
            // branch above sets the exact value instead.
            mHonorText_Next.text = csStringNumberConverter.CreateDigitString(_lastHonorValue + (int)((_currentHonorValue - _lastHonorValue) * _time));

			yield return null;
		}
	}

	/// <summary>
	/// Auto-advances the win panel three unscaled seconds after the 'End' tag; ButtonActionWinPopup
	/// stops it by name when the player taps first.
	/// </summary>
	IEnumerator WinPopupNextCount()
	{
		float _time = 0;
		yield return null;
		while (true)
		{
			_time += csTimeManager.unscaledDeltaTime;
			if (_time >= 3.0f)
			{
				ButtonActionWinPopup();
				break;
			}

			yield return null;
		}
	}

	/// <summary>
	/// Counts down from the time left after mCurrentWaitTime, updating the bar and whole-seconds
	/// label each frame, then closes the popup and runs BigWaveCheck. With 2.5 s elapsed, the bar
	/// is 5.5/8 = 0.6875 and the label reads 5 seconds.
	/// </summary>
	IEnumerator CountLoop()
	{
		yield return null;
		while (true)
		{
			mCurrentWaitTime += csTimeManager.unscaledDeltaTime;
			if (mCurrentWaitTime >= mWaitTime)
			{
				break;
			}
			mGuagebarFrontSlider.value = Mathf.Clamp01((mWaitTime - mCurrentWaitTime) / mWaitTime);
			mGuageText.text = string.Format("{0} seconds", (int)(mWaitTime - mCurrentWaitTime));
			yield return null;
		}

		// Closing first restores game time and input, if no other popup remains, before
		// BigWaveCheck runs.
		CloseObject();
		csPlayGameController.GetInstance().mStageController.BigWaveCheck();
	}

	/// <summary>
	/// Ends the popup at once, calling BigWaveCheck before CloseObject, the reverse of the order at
	/// the end of the countdown.
	/// </summary>
	public void ButtonActionSkip()
	{
		csPlayGameController.GetInstance().mStageController.BigWaveCheck();
		CloseObject();
	}

	/// <summary>
	/// Ranking goes to the main scene. Infinity and Tutorial open the home popup with the stage
	/// type and stop the countdown. SubDungeon asks for confirmation through the return popup.
	/// Other modes do nothing.
	/// </summary>
	public void ButtonActionHome()
	{
		switch (csPlayGameController.GetInstance().mStageController.GetGameMode())
		{
		case "Ranking":
			csPlayGameController.GetInstance().MoveMainScene();
			break;
		case "Infinity":
		case "Tutorial":
			mHomePopup.ShowHomePopup(mStageType);
			mPopupBase.SetActive(false);
			StopCoroutine("CountLoop");
			break;
		case "SubDungeon":
			mReturnPopup.SetActive(true);
			mPopupBase.SetActive(false);
			break;
		}
	}

	/// <summary>
	/// Fires the animator's 'Next' trigger at most once per win and only after the 'End' tag; when
	/// reached by a tap, it also stops the pending auto advance.
	/// </summary>
	public void ButtonActionWinPopup()
	{
		if (mIsWinAnimationOver && mIsPopupMoveNext == false)
		{
			mIsPopupMoveNext = true;

			StopCoroutine("WinPopupNextCount");

			mAnimator.SetTrigger("Next");
		}
	}

	/// <summary>
	/// Ranking re-runs ShowPopupResult as RANKRESULT, which sends the result and halts time again
	/// before showing the summary; the other listed modes go to the main scene.
	/// </summary>
	public void ButtonActionReturn_OK()
	{
		switch (csPlayGameController.GetInstance().mStageController.GetGameMode())
		{
		case "Ranking":
			ShowPopupResult(mPopupController, RESULTSTATE.RESULTSTATE_RANKRESULT, mStageType);
			break;
		case "Infinity":
		case "Tutorial":
			MoveScene();
			break;
		case "SubDungeon":
			MoveScene();
			break;
		}
	}

	/// <summary>
	/// Infinity closes the whole popup, which can resume play through CloseObject. Ranking and
	/// SubDungeon only dismiss the confirmation, and SubDungeon also restores the main panel.
	/// Tutorial has no case here.
	/// </summary>
	public void ButtonActionReturn_Cancel()
	{
		switch (csPlayGameController.GetInstance().mStageController.GetGameMode())
		{
		case "Ranking":
			mReturnPopup.SetActive(false);
			break;
		case "Infinity":
			CloseObject();
			break;
		case "SubDungeon":
			mReturnPopup.SetActive(false);
			mPopupBase.SetActive(true);
			break;
		}
	}

    /// <summary>
    /// Restores the main panel. The countdown resumes only while the win panel is showing, from the
    /// time left when ButtonActionHome stopped it.
    /// </summary>
    public void ButtonActionCloseHomePopup()
	{
		mHomePopup.gameObject.SetActive(false);
		mPopupBase.SetActive(true);
		
        if(mWinPopupObject_Infinite.active)
        {
            StartCoroutine("CountLoop");
        }
	}

	/// <summary>
	/// After the base close, game time and hero input return only when the controller holds no
	/// popups, so a result popup stacked over another leaves play paused. Without a play
	/// controller, only time is resumed.
	/// </summary>
	public override void CloseObject()
	{
		base.CloseObject();

		// 팝업 종료 시 
		if (mPopupController && mPopupController.mObjectContainer.Count <= 0)
		{
			csTimeManager.ContinueTime();

			csPlayGameController _playGameController = csPlayGameController.GetInstance();
			if (_playGameController == null)
				return;
			
			_playGameController.mTouchController.SetHeroSummonState(true);
			_playGameController.mTouchController.SetHeroMoveState(true);
		}
	}

	public void MoveScene()
	{
		csPlayGameController.GetInstance().MoveMainScene();
	}

	/// <summary>
	/// Reloads the play scene to start over.
	/// </summary>
	public void ButtonActionRetry_OK()
	{
		mRetryCheckPopup.SetActive(false);
		csPlayGameController.GetInstance().MoveScene("ScenePlayGame");
	}

	public void ButtonActionRetry_Cancel()
	{
		mRetryCheckPopup.SetActive(false);
		mPopupBase.SetActive(true);
	}

	public void ButtonActionRetry()
	{
		mPopupBase.SetActive(false);
		mRetryCheckPopup.SetActive(true);
	}

	/// <summary>
	/// Hides the main panel; the skip-wave controller receives this popup so it can return to it.
	/// </summary>
	public void ButtonActionSkipWave()
	{
		mPopupBase.SetActive(false);
		mSkipWavePopupController.ShowSkipWavePopup(this);
	}

	/// <summary>
	/// Shows the box reward popup with top and bottom art chosen by the parsed box type; unlisted
	/// types keep their previous sprites. In the win state the countdown is paused, and the close
	/// button restarts it in any state.
	/// </summary>
	public void ShowGetBoxPopup(string _boxTypeString)
	{
		csStaticValue.BOXTYPE _boxType = csStaticValue.ParseEnum<csStaticValue.BOXTYPE>(_boxTypeString);

		switch (_boxType)
		{
		case csStaticValue.BOXTYPE.BOXTYPE_DEFAULT:
			mBoxImage_Top.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_A_1");
			mBoxImage_Bottom.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_A_2");
			break;
		case csStaticValue.BOXTYPE.BOXTYPE_SILVER:
			mBoxImage_Top.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_C_1");
			mBoxImage_Bottom.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_C_2");
			break;
		case csStaticValue.BOXTYPE.BOXTYPE_GOLD:
			mBoxImage_Top.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_B_1");
			mBoxImage_Bottom.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_B_2");
			break;
		case csStaticValue.BOXTYPE.BOXTYPE_STAGE_FOREST:
			mBoxImage_Top.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_G_1");
			mBoxImage_Bottom.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_G_2");
			break;
		case csStaticValue.BOXTYPE.BOXTYPE_STAGE_DESERT:
			mBoxImage_Top.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_D_1");
			mBoxImage_Bottom.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_D_2");
			break;
		case csStaticValue.BOXTYPE.BOXTYPE_STAGE_SNOWY:
			mBoxImage_Top.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_H_1");
			mBoxImage_Bottom.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_H_2");
			break;
		case csStaticValue.BOXTYPE.BOXTYPE_STAGE_FANTASY:
			mBoxImage_Top.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_E_1");
			mBoxImage_Bottom.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_E_2");
			break;
		case csStaticValue.BOXTYPE.BOXTYPE_STAGE_LAVA:
			mBoxImage_Top.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_F_1");
			mBoxImage_Bottom.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_F_2");
			break;
		}

		mPopupBase.SetActive(false);
		mGetBoxPopup.SetActive(true);

		if (mState == RESULTSTATE.RESULTSTATE_WIN)
		{
			StopCoroutine("CountLoop");
		}
	}

	/// <summary>
	/// Restarts CountLoop whatever the state, continuing from mCurrentWaitTime, which AddCrownGuage
	/// zeroed before showing the box.
	/// </summary>
	public void ButtonActionCloseGetBoxPopup()
	{
		mPopupBase.SetActive(true);
		mGetBoxPopup.SetActive(false);

		StartCoroutine("CountLoop");
	}

	/// <summary>
	/// Opens the auto-mode offer. This and the other auto dialogs pause the countdown only in the
	/// win state, and each close path resumes it under the same condition.
	/// </summary>
	public void ButtonActionAuto()
	{
		mPopupBase.SetActive(false);
		mAutoPopup.SetActive(true);

		if (mState == RESULTSTATE.RESULTSTATE_WIN)
		{
			StopCoroutine("CountLoop");
		}
	}

	/// <summary>
	/// Turns auto mode on by storing "Y", then refreshes the button pairs to match.
	/// </summary>
	public void ButtonActionAuto_OK_Gem()
	{
		mPopupBase.SetActive(true);
		mAutoPopup.SetActive(false);

		if (mState == RESULTSTATE.RESULTSTATE_WIN)
		{
			StartCoroutine("CountLoop");
		}

		csPlayerSecure.GetInstance().SetString("IsAutoMode", "Y");

		RefreshButtonState();
	}

	/// <summary>
	/// Performs the same steps as ButtonActionAuto_OK_Gem.
	/// </summary>
	public void ButtonActionAuto_OK_Ad()
	{
		mPopupBase.SetActive(true);
		mAutoPopup.SetActive(false);

		if (mState == RESULTSTATE.RESULTSTATE_WIN)
		{
			StartCoroutine("CountLoop");
		}

		csPlayerSecure.GetInstance().SetString("IsAutoMode", "Y");

		RefreshButtonState();
	}

	public void ButtonActionAuto_Cancel()
	{
		mPopupBase.SetActive(true);
		mAutoPopup.SetActive(false);

		if (mState == RESULTSTATE.RESULTSTATE_WIN)
		{
			StartCoroutine("CountLoop");
		}
	}

	public void ButtonActionStopAuto()
	{
		mPopupBase.SetActive(false);
		mStopAutoPopup.SetActive(true);

		if (mState == RESULTSTATE.RESULTSTATE_WIN)
		{
			StopCoroutine("CountLoop");
		}
	}

	/// <summary>
	/// Clears IsAutoMode to the empty string, which RefreshButtonState reads as auto off.
	/// </summary>
	public void ButtonActionStopAuto_OK()
	{
		mPopupBase.SetActive(true);
		mStopAutoPopup.SetActive(false);

		if (mState == RESULTSTATE.RESULTSTATE_WIN)
		{
			StartCoroutine("CountLoop");
		}

		csPlayerSecure.GetInstance().SetString("IsAutoMode", string.Empty);

		RefreshButtonState();
	}

	public void ButtonActionStopAuto_Cancel()
	{
		mPopupBase.SetActive(true);
		mStopAutoPopup.SetActive(false);

		if (mState == RESULTSTATE.RESULTSTATE_WIN)
		{
			StartCoroutine("CountLoop");
		}
	}
}
