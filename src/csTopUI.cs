/*
 * Drives the in-game top bar. Init picks which panels are visible for the game mode and sets up
 * castle HP, hero count or resist texts; later calls update score, buff icons, hero count,
 * sandglass count and speed. Score changes update mScore at once and restart a coroutine that
 * counts the displayed number toward it. Speed and home buttons read the current mode, best wave
 * and sandglass count from other controllers and open popups or toasts, and SetSpeedState applies
 * whatever state the stage controller returns. The methods under Debug area set mana, start a wave
 * or reload the play scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Valvivel.JSON;
using UnityEngine.UI;

public class csTopUI : MonoBehaviour 
{
	public GameObject mSiegeBase;
	public GameObject mBaseBase;
	public GameObject mLeagueBase;
	public GameObject mTest;
	public Text mScoreText;
	public Text mIngameHeroCountText;
	public Text mResist_AD;
	public Text mResist_AP;
	public csCastleHP mCastleHP;
	/// <summary>
	/// mScore is the real score; mLastScorePoint is the value currently shown while the count
	/// animation runs.
	/// </summary>
	int mScore = 0;
	float mLastScorePoint = 0.0f;

	public GameObject mSpeedEnableImage_Icon;
	public Image mSpeedButtonImage;
	public Text mSpeedText;
	public Text mRestCountText;

	public GameObject mTimerBase;
	public Text mRestTimerText;

	public GameObject mSandglassBase;

	public List<csIngameBuffIcon> mBuffIconList = new List<csIngameBuffIcon>();

	public void Init( JSONObject _ingameInfo, string _gameMode, csStageController.STAGETYPE _stageType)
	{
		switch(_gameMode)
		{
		case "Ranking":
			mSiegeBase.SetActive(false);
			mBaseBase.SetActive(false);
			mLeagueBase.SetActive(true);
			mTest.SetActive(false);
			mScoreText.text = mScore.ToString("n0");
			mCastleHP.gameObject.SetActive(true);
			mTimerBase.SetActive( false);

			switch( _stageType)
			{
			case csStageController.STAGETYPE.STAGETYPE_GRASS:
				// Ranking mode always starts the castle at levels 1 and 1 with 0 HP; only the
				// table key differs per stage.
				mCastleHP.Init("League_Gress", 1, 1, 0);
				break;
			case csStageController.STAGETYPE.STAGETYPE_DESERT:
				mCastleHP.Init("League_Desert", 1, 1, 0);
				break;
			case csStageController.STAGETYPE.STAGETYPE_SNOWY:
				mCastleHP.Init("League_Snowy", 1, 1, 0);
				break;
			case csStageController.STAGETYPE.STAGETYPE_FANTASY:
				mCastleHP.Init("League_Fantasy", 1, 1, 0);
				break;
			case csStageController.STAGETYPE.STAGETYPE_LAVA:
				mCastleHP.Init("League_Lava", 1, 1, 0);
				break;
			}
			break;
		case "Infinity":
		case "Tutorial_00":
			mSiegeBase.SetActive(true);
			mBaseBase.SetActive(false);
			mLeagueBase.SetActive(false);
			mTimerBase.SetActive( false);
			mTest.SetActive(false);
			mCastleHP.gameObject.SetActive(true);
			switch( _stageType)
			{
			case csStageController.STAGETYPE.STAGETYPE_GRASS:
				// Siege modes read HP level, defense level and HP from the in-game JSON; each
				// field must be present.
				mCastleHP.Init("Siege_Gress", (int)_ingameInfo.GetField("CastleHpLevel").n, (int)_ingameInfo.GetField("CastleDefLevel").n, (int)_ingameInfo.GetField("CastleHp").n);
				break;
			case csStageController.STAGETYPE.STAGETYPE_DESERT:
				mCastleHP.Init("Siege_Desert", (int)_ingameInfo.GetField("CastleHpLevel").n, (int)_ingameInfo.GetField("CastleDefLevel").n, (int)_ingameInfo.GetField("CastleHp").n);
				break;
			case csStageController.STAGETYPE.STAGETYPE_SNOWY:
				mCastleHP.Init("Siege_Snowy", (int)_ingameInfo.GetField("CastleHpLevel").n, (int)_ingameInfo.GetField("CastleDefLevel").n, (int)_ingameInfo.GetField("CastleHp").n);
				break;
			case csStageController.STAGETYPE.STAGETYPE_FANTASY:
				mCastleHP.Init("Siege_Fantasy", (int)_ingameInfo.GetField("CastleHpLevel").n, (int)_ingameInfo.GetField("CastleDefLevel").n, (int)_ingameInfo.GetField("CastleHp").n);
				break;
			case csStageController.STAGETYPE.STAGETYPE_LAVA:
				mCastleHP.Init("Siege_Lava", (int)_ingameInfo.GetField("CastleHpLevel").n, (int)_ingameInfo.GetField("CastleDefLevel").n, (int)_ingameInfo.GetField("CastleHp").n);
				break;
			}
			
			// Starts the counter at 0 of 6 heroes in the normal color.
			mIngameHeroCountText.text = string.Format(LO.String("Key_1483"), "FFFFFFFF", 0, 6);
			break;
		case "SubDungeon":
			mSiegeBase.SetActive(false);
			mBaseBase.SetActive(true);
			mLeagueBase.SetActive(false);
			mTest.SetActive(false);
			mTimerBase.SetActive( false);

			mResist_AD.text = string.Format("{0}%", csPlayGameController.GetInstance().mStageController.GetFieldResist("AD"));
			mResist_AP.text = string.Format("{0}%", csPlayGameController.GetInstance().mStageController.GetFieldResist("AP"));

			mCastleHP.gameObject.SetActive(false);
			break;
		case "Test":
			mSiegeBase.SetActive(false);
			mBaseBase.SetActive(false);
			mLeagueBase.SetActive(false);
			mTest.SetActive(true);
			mCastleHP.gameObject.SetActive(false);
			mTimerBase.SetActive( false);
			break;
		default:
			// Any other mode counts as an exam only if the exam table has a row keyed by the mode
			// name; otherwise no panel is changed.
			if( null != csSingleton<csGameInfoManager>.GetInstance().GetTableData( csGameInfoManager.TABLEKEY.TABLEKEY_Exam_Information, _gameMode))
			{
				mTimerBase.SetActive( true);
				mSiegeBase.SetActive(false);
				mBaseBase.SetActive(true);
				mLeagueBase.SetActive(false);
				mTest.SetActive(false);

				mResist_AD.text = string.Format("{0}%", csPlayGameController.GetInstance().mStageController.GetFieldResist("AD"));
				mResist_AP.text = string.Format("{0}%", csPlayGameController.GetInstance().mStageController.GetFieldResist("AP"));

				mCastleHP.gameObject.SetActive(false);
			}
			break;
		}
	}

	public void RefreshCardBuffIcon( JSONObject _buffContainerJO)
	{
		int index = 0;

		// Fills icon slots in list order; slots past the list keep their previous state, and the
		// list must not be longer than mBuffIconList, or the indexer throws.
		foreach( JSONObject item in _buffContainerJO.list)
		{
			mBuffIconList[index ++].ShowBuffIcon( item.GetField("BuffKey").str, item.GetField("Level").n.ToString());
		}
	}

	public void SetSummonHeroCount( int _heroCount, int _heroMaxCount)
	{
		// The color argument switches once the count reaches the maximum, e.g. 6 of 6.
		mIngameHeroCountText.text = string.Format(LO.String("Key_1483"), _heroCount < _heroMaxCount ? "FFFFFFFF" : "DB2020FF", _heroCount, _heroMaxCount);
	}

	public int GetScore()
	{
		return mScore;
	}

	public void AddScore( int _scorePoint)
	{
		mScore += _scorePoint;

		mScoreText.text = mScore.ToString("n0");

		// Coroutines are started by name so StopCoroutine can end the running one, leaving at most
		// one count animation.
		StopCoroutine("ScoreTraceLoop");
		StartCoroutine("ScoreTraceLoop");
	}

	public void SubScore( int _scorePoint)
	{
		// Does nothing at zero, and clamps below zero: a score of 50 minus 80 shows 0.
		if( mScore <= 0)
			return;

		mScore -= _scorePoint;

		if( mScore < 0)
		{
			mScore = 0;
		}

		mScoreText.text = mScore.ToString("n0");

		StopCoroutine("ScoreTraceLoop");
		StartCoroutine("ScoreTraceLoop");
	}

	IEnumerator ScoreTraceLoop()
	{
		// The gap is taken once at the start, so each frame moves the shown value by three times
		// the gap per second of csTimeManager time, arriving in about a third of a second.
		// Example: shown 100, score 400, at 1/60 second per frame it rises by 15 each frame.
		float value = mScore - mLastScorePoint;

		yield return true;

		while( true)
		{
			mLastScorePoint += csTimeManager.deltaTime * value * 3;

			// Stops when the remaining gap reaches zero or changes sign, including at once when
			// the starting gap is zero.
			if((mScore - mLastScorePoint) * value <= 0)
				break;

			mScoreText.text = ((int)mLastScorePoint).ToString("n0");
			yield return true;
		}

		mLastScorePoint = mScore;

		mScoreText.text = mScore.ToString("n0");
	}

	public void RefreshPlayInfoUI( string _gameMode)
	{
		mSandglassBase.SetActive( false);

		switch( _gameMode)
		{
		case "Infinity":
			// The item key joins "BestWave_" with the enum's name, so only the grass stage's best
			// wave is checked.
			int bestWave = csCashItemInfoManager.GetInstance().GetItemCount("BestWave_" + csStageController.STAGETYPE.STAGETYPE_GRASS).IntValue();

			if( 20 <= bestWave)
			{
				mSandglassBase.SetActive( true);
			}
			break;
		case "SubDungeon":
		case "Ranking":
			break;
		}
	}

	public void ButtonActionHome()
	{
		// Each listed mode opens its own popup and returns; any other mode opens the return popup
		// only if it is an exam mode.
		switch( csPlayGameController.GetInstance().mStageController.GetGameMode())
		{
		case "Infinity":
			csPlayGameController.GetInstance().mPopupController.ShowPopupPause_Infinite();
			return;
		case "SubDungeon":
			csPlayGameController.GetInstance().mPopupController.ShowPopupPause_SubDunegon();
			return;
		case "Ranking":
			csPlayGameController.GetInstance().mPopupController.ShowPopupReturn();
			return;
		case "Test":
			csPlayGameController.GetInstance().mPopupController.ShowPopupReturn();
			return;
		}

		if( null != csSingleton<csGameInfoManager>.GetInstance().GetTableData( csGameInfoManager.TABLEKEY.TABLEKEY_Exam_Information, csPlayGameController.GetInstance().mStageController.GetGameMode()))
		{
			csPlayGameController.GetInstance().mPopupController.ShowPopupReturn();
		}

	}

	//*************
	// Debug area
	//*************
	public void ButtonActionTestMana()
	{
		// Sets both maximum and current mana to 99.
		csPlayGameController.GetInstance().mManaController.SetMaxMana( 99);
		csPlayGameController.GetInstance().mManaController.SetMana( 99);		
	}

	public void ButtonActionTestWave()
	{		
		csPlayGameController.GetInstance().mStageController.StartGame();
	}

	public void ButtonActionRestart()
	{
		csPlayGameController.GetInstance().MoveScene("ScenePlayGame");
	}
	//*************
	// Debug area
	//*************
	public void ButtonActionShowCombinedSystemPopup()
	{
		csPlayGameController.GetInstance().mPopupController.ShowPopupHeroCombinedSystem();
	}

	public void RefreshSandglass()
	{
		int sandGlassCount = csPlayGameController.GetInstance().mStageController.GetRestSandglassCount();

		mRestCountText.text = sandGlassCount.ToString();

		// With no sandglasses left, the stage controller is told to change speed state and the
		// button switches to its enabled look.
		if(0 >= sandGlassCount)
		{
			csPlayGameController.GetInstance().mStageController.SetSpeedState( true);

			mSpeedEnableImage_Icon.SetActive( true);
			mSpeedButtonImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( string.Empty, "Ui_Button_13");
		}

		switch( csPlayGameController.GetInstance().mStageController.GetSpeedState())
		{
		case 0:
			mSpeedText.text = "x1";
			break;
		case 1:
			mSpeedText.text = "x1.5";
			break;
		case 2:
			mSpeedText.text = "x2";
			break;
		default:
			break;
		}
	}

	public void ButtonActionSpeed()
	{
		int bestWave = csCashItemInfoManager.GetInstance().GetItemCount("BestWave_" + csStageController.STAGETYPE.STAGETYPE_GRASS).IntValue();

		// Below wave 20 on grass, a toast shows for 1.5 seconds and no popup opens.
		if( 20 > bestWave)
		{
			csPlayGameController.GetInstance().mPopupController.mToastController.ShowDefaultMessage( LO.String("Key_2103"), 1.5f);
			return;
		}

		// The popup opens only while sandglasses remain; its message key depends on whether speed
		// is at state 0.
		if( 0 < csPlayGameController.GetInstance().mStageController.GetRestSandglassCount() )
		{
			if( 0 == csPlayGameController.GetInstance().mStageController.GetSpeedState())
			{						
				csPlayGameController.GetInstance().mPopupController.ShowPopupSpeed( LO.String("Key_2098"), LO.String("Key_2097"));
			}
			else
			{
				csPlayGameController.GetInstance().mPopupController.ShowPopupSpeed( LO.String("Key_2098"), LO.String("Key_2101"));
			}
		}
	}

	public void SetSpeedState()
	{
		// The state returned by the stage controller selects the label and sprite; state 0 shows
		// the enable icon and the other sprite.
		switch( csPlayGameController.GetInstance().mStageController.SetSpeedState( false))
		{
		case 0:
			mSpeedText.text = "x1";

			mSpeedEnableImage_Icon.SetActive( true);
			mSpeedButtonImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( string.Empty, "Ui_Button_13");
			break;
		case 1:
			mSpeedText.text = "x1.5";

			mSpeedEnableImage_Icon.SetActive( false);
			mSpeedButtonImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( string.Empty, "Ui_Button_14");
			break;
		case 2:
			mSpeedText.text = "x2";

			mSpeedEnableImage_Icon.SetActive( false);
			mSpeedButtonImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( string.Empty, "Ui_Button_14");
			break;
		}
	}
}
