using System.Collections.Generic;
using UnityEngine;
using Valvivel.JSON;

/// <summary>
/// Lobby scene (SceneMain): main-hero slots, the lab field, notice marks on the lobby buttons, the
/// buttons that open the lobby popups, and the way into the battle scene.
/// </summary>
public class csMainGameController : csGameControllerBase
{
	public static csMainGameController _instance;

	public csPopupController mTutoPopupController;
	public csStatueController mStatueController;
	public csMainSceneTopUI mMainSceneTopUI;
	public csHeroMoveController mHeroMoveController;
	public csLabFieldController mLabFieldController;
	public csTutorial_01 mTutorialController;

	// Lobby animation: "StatueIn" / "StatueOut" while the statue popup is open.
	public Animator mAnimator;

	public List<csLobbyMainHero> mLobbyMainHeroList = new List<csLobbyMainHero>();

	public GameObject mNoticeMark_Bonus;
	public GameObject mNoticeMark_Inventory;

	public static csMainGameController GetMainGameController()
	{
		return _instance;
	}

	protected override void SetInstance()
	{
		base.SetInstance();
		_instance = this;
	}

	/// <summary>
	/// Lobby slot i shows the i-th hero of the Hero table. After a siege the house popup opens (its
	/// reward steps), with the reward popup on top of it; an unfinished siege offers to go back.
	/// </summary>
	void Start()
	{
		csPTACounter.GetInstance().RefreshSandglassMaxValue();
		csPTACounter.GetInstance().NoticeRestart();
		mMainSceneTopUI.Init();
		csPTACounter.GetInstance().SetMainSceneTopUI(mMainSceneTopUI);

		List<string> heroList = csHeroInfoManager.GetHeroList(false);
		for (int i = 0; i < mLobbyMainHeroList.Count && i < heroList.Count; i++)
		{
			mLobbyMainHeroList[i].Init(heroList[i]);
		}

		if (mLabFieldController != null)
		{
			mLabFieldController.gameObject.SetActive(false);
		}

		RefreshButtonNoticeMark("Bonus");
		RefreshButtonNoticeMark("Inventory");

		if (mTutorialController != null)
		{
			if (csTutorialManager.CheckTutorialState() == csTutorialManager.EnableTutoralState.EnableTutoralState_InGame)
			{
				mTutorialController.StartTutorial("Tutorial_01_00", "Enter");
			}
			else
			{
				mTutorialController.StartTutorial(string.Empty, string.Empty);
			}
		}

		JSONObject siegeSavedData = csPlayerSecure.GetInstance().GetJsonObject("SiegeSavedData");
		if (siegeSavedData)
		{
			if (siegeSavedData.GetField("IsGameOver") && siegeSavedData.GetField("IsGameOver").b)
			{
				mPopupController.ShowPopupHouse();
			}
			else
			{
				mPopupController.ShowPopupReturnSiege(LO.String("ReturnSiege_Title"), LO.String("ReturnSiege_Desc"));
			}
		}

		// Set when a battle ends ("Ranking" ones go to the world map and have no siege reward).
		string showReward = csPlayerSecure.GetInstance().GetString("IsShowRewardPopup");
		if (showReward != string.Empty)
		{
			csPlayerSecure.GetInstance().SetString("IsShowRewardPopup", string.Empty);
			if (showReward != "Ranking")
			{
				mPopupController.ShowPopupShowReward();
			}
			// After a battle with nothing else to show, the review is asked until the player has gone to the store.
			if (mPopupController.IsShowingPopup() == false && csPlayerSecure.GetInstance().GetString("PlayerReview_Moved") == string.Empty)
			{
				mPopupController.ShowPopupAskReview();
			}
		}
	}

	/// <summary>
	/// "Bonus": marked while no ad-bonus cooldown runs. "Inventory": marked while new equipment
	/// waits in NoticeEquipList.
	/// </summary>
	public void RefreshButtonNoticeMark(string _buttonKey)
	{
		switch (_buttonKey)
		{
			case "Bonus":
				if (mNoticeMark_Bonus != null)
				{
					mNoticeMark_Bonus.SetActive(!csSolrofenTimeSyncManager.GetInstance().IsContainsKey_DestTime(csPopupBonus.PlayerMovieAD_Bonus));
				}
				break;

			case "Inventory":
				if (mNoticeMark_Inventory != null)
				{
					mNoticeMark_Inventory.SetActive(csPlayerSecure.GetInstance().GetString("NoticeEquipList") != string.Empty);
				}
				break;
		}
	}

	public void RefreshMainHero()
	{
		foreach (csLobbyMainHero mainHero in mLobbyMainHeroList)
		{
			mainHero.RefreshUIState();
		}
	}

	/// <summary>
	/// Redraws the hero's figures (after an avatar change): its lobby slot and the walking team.
	/// </summary>
	public void SetMainHeroRenderer(string _heroKey)
	{
		foreach (csLobbyMainHero mainHero in mLobbyMainHeroList)
		{
			if (mainHero.GetHeroKey() == _heroKey)
			{
				mainHero.RefreshRenderer();
			}
		}

		if (mHeroMoveController != null)
		{
			mHeroMoveController.SetHeroRenderer();
		}
	}

	public void GoToPlayGameScene(csStageController.STAGETYPE _fieldType)
	{
		csPlayerSecure.GetInstance().SetString("CurrentField", _fieldType.ToString());
		MoveScene("ScenePlayGame");
	}

	/// <summary>
	/// Matchmaking found a room: the ranking battle starts in it.
	/// </summary>
	public void NoticeStartRankingMode(string _roomId, csStageController.STAGETYPE _fieldType)
	{
		csPlayerSecure.GetInstance().SetString("RoomId", _roomId);
		csPlayerSecure.GetInstance().SetString("PlayGameMode", "Ranking");
		GoToPlayGameScene(_fieldType);
	}

	public void StatueOut()
	{
		if (mAnimator != null)
		{
			mAnimator.SetTrigger("StatueOut");
		}
	}

	//-------------------------------------------------------------------------------//
	// Lobby buttons
	//-------------------------------------------------------------------------------//

	public void ButtonActionStatue()
	{
		if (mAnimator != null)
		{
			mAnimator.SetTrigger("StatueIn");
		}
		mPopupController.ShowPopupStatue();
	}

	public void ButtonActionLabField_Enter()
	{
		mLabFieldController.gameObject.SetActive(true);
		mLabFieldController.RefreshUI();
	}

	public void ButtonActionLabField_Leave()
	{
		mLabFieldController.Leave();
		mLabFieldController.gameObject.SetActive(false);
	}

	public void ButtonActionQuest()
	{
		mPopupController.ShowPopupQuest(null, string.Empty);
	}

	public void ButtonActionMission()
	{
		mPopupController.ShowPopupMission();
	}

	public void ButtonActionShop()
	{
		mPopupController.ShowPopupShop(0, string.Empty);
	}

	public void ButtonActionHouse()
	{
		mPopupController.ShowPopupHouse();
	}

	public void ButtonActionRelic()
	{
		mPopupController.ShowPopupRelic();
	}

	public void ButtonActionHeroBook()
	{
		mPopupController.ShowPopupHeroBook(csPlayerSecure.GetInstance().GetString("MainHero"));
	}

	public void ButtonActionInventory()
	{
		mPopupController.ShowPopupInventory();
	}

	public void ButtonActionBox()
	{
		mPopupController.ShowPopupBox();
	}

	public void ButtonActionDungeon()
	{
		mPopupController.ShowPopupDungeon();
	}

	public void ButtonActionRanking()
	{
		mPopupController.ShowPopupRanking();
	}

	public void ButtonActionBonus()
	{
		mPopupController.ShowPopupBonus();
	}

	public void ButtonActionAttend()
	{
		mPopupController.ShowPopupAttend();
	}

	public void ButtonActionEventPayback()
	{
		mPopupController.ShowPopupEventPayback();
	}

	public void ButtonActionEventUnique()
	{
		mPopupController.ShowPopupEventUnique();
	}

	public void ButtonActionSandglass()
	{
		mPopupController.ShowPopupSandglass();
	}

	public void ButtonActionPTA()
	{
		mPopupController.ShowPopupPTA();
	}

	public void ButtonActionSetting()
	{
		mPopupController.ShowPopupSetting();
	}

	public void ButtonActionMail()
	{
		mPopupController.ShowPopupMail();
	}
}
