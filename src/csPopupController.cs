/*
 * Each Show method loads one prefab through ShowObject and then passes the caller's arguments to
 * that popup's own ShowPopup or ShowPopupResult. ShowObject hides the popup on top, creates the
 * new one under this object, pushes it on mObjectContainer and links its csPopup back to this
 * controller. CloseObject undoes this: it removes the instance from the list, deactivates or
 * destroys it, and reactivates the last remaining entry when the closed one was on top.
 * mObjectContainer and mCurrentShowedObject are the shared state, and popups reach the toast
 * controller and loading indicator through their mPopupController link.
 */
using System.Collections.Generic;
using UnityEngine;
using Valvivel.JSON;
using BestHTTP.SocketIO.Events;

/// <summary>
/// Opens every popup of a scene from its prefab under Prefabs/popup/ and keeps them as a stack. Only
/// the top popup is active, so it alone gets the Escape key (csPopup.Update); closing it shows the
/// one below again.
/// </summary>
public class csPopupController : MonoBehaviour
{
	/// <summary>
	/// Reached by popups through mPopupController; the event banner uses it for its purchase-failed
	/// toast.
	/// </summary>
	public csToastController mToastController;
	/// <summary>
	/// A popup switches this on while it waits for a store purchase and off again in the purchase
	/// callback.
	/// </summary>
	public GameObject mLoadingIndicator;

	/// <summary>
	/// Holds popups in the order they were opened, so the last element is the top; closing the top
	/// reactivates the new last element. csPopupHelper reads its Count to decide whether the game
	/// clock resumes.
	/// </summary>
	[HideInInspector] public List<GameObject> mObjectContainer = new List<GameObject>();
	/// <summary>
	/// Holds the instance that is currently active; Unity's overloaded null also makes a popup
	/// destroyed elsewhere count as none in CloseObject.
	/// </summary>
	[HideInInspector] public GameObject mCurrentShowedObject;

	void Awake()
	{
		// The indicator starts hidden whatever state the scene saved it in; the null check lets a
		// scene leave the field unassigned.
		if (mLoadingIndicator != null)
		{
			mLoadingIndicator.SetActive(false);
		}
	}

	public bool IsShowingPopup()
	{
		// True while at least one popup remains on the list, visible or hidden beneath another.
		return mObjectContainer.Count > 0;
	}

	/// <summary>
	/// Loads the prefab, hides the popup shown so far and puts the new one on top. Returns the
	/// popup script, or null when the prefab or its script is missing.
	/// </summary>
	private T ShowObject<T>(string _prefabPath) where T : Component
	{
		// Resources.Load looks the path up under a Resources folder, so a path such as
		// Prefabs/popup/PopupMail must exist there; it returns null when nothing is found.
		GameObject prefab = Resources.Load<GameObject>(_prefabPath);
		// On a missing prefab nothing changes: the current popup stays visible, the stack is
		// untouched, and callers skip setup because they get null.
		if (prefab == null)
		{
			Debug.LogError("Popup prefab not found: " + _prefabPath);
			return null;
		}

		// The current popup is hidden, not destroyed, so CloseObject can show it again with its
		// state intact.
		if (mCurrentShowedObject != null)
		{
			mCurrentShowedObject.SetActive(false);
		}

		// The instance is parented under this controller's transform, so every popup lives below
		// the controller in the hierarchy.
		GameObject popupObject = Instantiate<GameObject>(prefab, transform);
		// Instantiate appends "(Clone)" to the name; restoring the prefab name keeps the instance
		// named like its prefab, for example PopupMail.
		popupObject.name = prefab.name;
		popupObject.SetActive(true);

		// The popup is pushed before setup, so it is already on top and counted when its ShowPopup
		// runs.
		mObjectContainer.Add(popupObject);
		mCurrentShowedObject = popupObject;

		// This is looked up separately from T because T may be any Component, not only a csPopup.
		csPopup popup = popupObject.GetComponent<csPopup>();
		if (popup != null)
		{
			// This link is how a csPopup later closes itself and reaches the toast controller and
			// loading indicator, including popups whose ShowPopup takes no controller argument.
			popup.mPopupController = this;
		}

		T component = popupObject.GetComponent<T>();
		// By this point the instance is already on the stack and active; only the caller's
		// ShowPopup call is skipped, because it receives null.
		if (component == null)
		{
			Debug.LogError(string.Format("{0} has no {1}", _prefabPath, typeof(T).Name));
		}
		return component;
	}

	/// <summary>
	/// Takes the popup off the stack before it is disabled, so its OnDisable already sees the new
	/// count. When it was the one shown, the popup below it is shown again.
	/// </summary>
	public void CloseObject(GameObject _object, bool _isDestroy)
	{
		if (_object == null)
		{
			return;
		}

		// Remove does nothing for an object not on the list, so closing twice or closing an
		// unknown object only deactivates it.
		mObjectContainer.Remove(_object);
		_object.SetActive(false);
		if (_isDestroy)
		{
			// The object is already inactive and off the list when Destroy is requested, so
			// nothing here depends on when Unity actually removes it.
			Destroy(_object);
		}

		// Closing a popup hidden beneath the top leaves the top as it is; only when the top itself
		// was closed, or no top is recorded, does the last remaining entry come back. Example:
		// with stack A, B, C and C shown, closing C shows B, while closing A leaves C shown and
		// the stack B, C.
		if (mCurrentShowedObject == _object || mCurrentShowedObject == null)
		{
			// An empty list leaves no current popup, so the next ShowObject hides nothing.
			mCurrentShowedObject = mObjectContainer.Count > 0 ? mObjectContainer[mObjectContainer.Count - 1] : null;
			if (mCurrentShowedObject != null)
			{
				mCurrentShowedObject.SetActive(true);
			}
		}
	}

	//-------------------------------------------------------------------------------//
	// Login / common
	//-------------------------------------------------------------------------------//

	public void ShowEndNoticePopup(string _message, csEventReceiver _listener, string _tag)
	{
		// NoticePopup receives the listener and tag so it can report back to the caller.
		csPopupEndNotice popup = ShowObject<csPopupEndNotice>("Prefabs/popup/NoticePopup");
		if (popup != null) popup.ShowPopup(this, _message, _listener, _tag);
	}

	public void ShowPopupSetting()
	{
		csPopupSetting popup = ShowObject<csPopupSetting>("Prefabs/popup/PopupSetting");
		if (popup != null) popup.ShowPopup();
	}

	public void ShowPopupShop(int _tabIndex, string _itemKey = "")
	{
		// An empty _itemKey is passed by default when the shop is opened only by tab.
		csPopupShopNew popup = ShowObject<csPopupShopNew>("Prefabs/popup/PopupShopNew");
		if (popup != null) popup.ShowPopup(_tabIndex, _itemKey);
	}

	public void ShowPopupGetItem(string _itemKey, string _itemCount)
	{
		// Uses the same prefab and script as ShowPopupGetItem_Custom2; the overload chosen decides
		// between an item key with a count and a custom icon, grade and text.
		csPopupGetItem popup = ShowObject<csPopupGetItem>("Prefabs/popup/GetRewardPopup");
		if (popup != null) popup.ShowPopup(_itemKey, _itemCount);
	}

	public void ShowPopupGetItem_Custom2(string _iconName, string _grade, string _text)
	{
		csPopupGetItem popup = ShowObject<csPopupGetItem>("Prefabs/popup/GetRewardPopup");
		if (popup != null) popup.ShowPopup(_iconName, _grade, _text);
	}

	public void ShowPopupHelper(List<string> _messageList, csEventHandler.EventListener _nextAction, string _standingSpriteName)
	{
		csPopupHelper popup = ShowObject<csPopupHelper>("Prefabs/popup/PopupHelper");
		// The helper calls _nextAction after its last message, once it has closed itself.
		if (popup != null) popup.ShowPopup(_messageList, _nextAction, _standingSpriteName);
	}

	public void ShowPopupOpenBox(Dictionary<string, int> _rewardList, csPopupBoxOpen.BoxType _boxType, csPopupBoxOpen.PopupBoxOpenDone _listener)
	{
		csPopupBoxOpen popup = ShowObject<csPopupBoxOpen>("Prefabs/popup/PopupBoxOpen");
		// _listener is a csPopupBoxOpen.PopupBoxOpenDone delegate handed through unchanged.
		if (popup != null) popup.ShowPopup(this, _rewardList, _boxType, _listener);
	}

	public void ShowPopupTeam(csEventReceiver _listener, string _tag)
	{
		csPopupTeam popup = ShowObject<csPopupTeam>("Prefabs/popup/PopupTeam");
		if (popup != null) popup.ShowPopup(this, _listener, _tag);
	}

	public void ShowPopupSelectHero(csStageController.STAGETYPE _stageType, bool _isContinueSiege, csEventReceiver _listener = null, string _tag = "")
	{
		csPopupHeroSelect popup = ShowObject<csPopupHeroSelect>("Prefabs/popup/PopupHeroSelect");
		// The listener and tag default to null and an empty string for callers that need no
		// answer.
		if (popup != null) popup.ShowPopup(_stageType, _isContinueSiege, _listener, _tag);
	}

	public void ShowPopupBox()
	{
		csPopupBox popup = ShowObject<csPopupBox>("Prefabs/popup/PopupRewardBox");
		if (popup != null) popup.ShowPopup(this);
	}

	public void ShowPopupBuff(string _buffType)
	{
		csPopupBuff popup = ShowObject<csPopupBuff>("Prefabs/popup/PopupBuff");
		if (popup != null) popup.ShowPopup(this, _buffType);
	}

	//-------------------------------------------------------------------------------//
	// Lobby
	//-------------------------------------------------------------------------------//

	public void ShowPopupCharacterInfo(string _heroKey, List<string> _heroList, bool _isTutorialMode)
	{
		csPopupCharacterInfo popup = ShowObject<csPopupCharacterInfo>("Prefabs/popup/PopupCharacterInfo");
		if (popup != null) popup.ShowPopup(_heroKey, _heroList, _isTutorialMode);
	}

	public void ShowPopupMainHero(string _heroKey)
	{
		csPopupBuyMainHero popup = ShowObject<csPopupBuyMainHero>("Prefabs/popup/PopupBuyMainHero");
		if (popup != null) popup.ShowPopup(this, _heroKey);
	}

	public void ShowPopupHeroBook(string _heroKey)
	{
		csPopupHeroBook popup = ShowObject<csPopupHeroBook>("Prefabs/popup/PopupHeroBook");
		// An unknown or empty _heroKey makes the book fall back to its first hero.
		if (popup != null) popup.ShowPopup(_heroKey);
	}

	public void ShowPopupEventBanner(string _itemKey)
	{
		csPopupEventBanner popup = ShowObject<csPopupEventBanner>("Prefabs/popup/PopupEventBanner");
		if (popup != null) popup.ShowPopup(_itemKey);
	}

	public void ShowPopupQuest(csEventReceiver _listener, string _tag)
	{
		csPopupQuest popup = ShowObject<csPopupQuest>("Prefabs/popup/PopupQuest");
		if (popup != null) popup.ShowPopup(this, _listener, _tag);
	}

	public void ShowPopupMission()
	{
		csPopupMission popup = ShowObject<csPopupMission>("Prefabs/popup/PopupMission");
		if (popup != null) popup.ShowPopup();
	}

	public void ShowPopupHouse()
	{
		csPopupHouse popup = ShowObject<csPopupHouse>("Prefabs/popup/PopupHouse");
		if (popup != null) popup.ShowPopup(this);
	}

	public void ShowPopupRegisterHouseSlot(string _type)
	{
		csPopupRegisterHouseSlot popup = ShowObject<csPopupRegisterHouseSlot>("Prefabs/popup/PopupRegisterHouseSlot");
		// The third argument is always null from here.
		if (popup != null) popup.ShowPopup(this, _type, null);
	}

	public void ShowPopupInventory()
	{
		csPopupInventory popup = ShowObject<csPopupInventory>("Prefabs/popup/PopupInventory");
		if (popup != null) popup.ShowPopup();
	}

	public void ShowPopupMail()
	{
		csPopupMail popup = ShowObject<csPopupMail>("Prefabs/popup/PopupMail");
		if (popup != null) popup.ShowPopup();
	}

	public void ShowPopupRelic()
	{
		csPopupRelic popup = ShowObject<csPopupRelic>("Prefabs/popup/PopupRelic");
		if (popup != null) popup.ShowPopup(this);
	}

	public void ShowPopupStatue()
	{
		csPopupStatue popup = ShowObject<csPopupStatue>("Prefabs/popup/PopupStatue");
		if (popup != null) popup.ShowPopup(this);
	}

	public void ShowPopupBonus()
	{
		csPopupBonus popup = ShowObject<csPopupBonus>("Prefabs/popup/PopupBonus");
		if (popup != null) popup.ShowPopup(this);
	}

	// PlayerAttendReward_GET marks today's claim (the popup answers "already received today's reward"); one of an
	// earlier day is cleared before the popup reads it.
	public void ShowPopupAttend()
	{
		// The synced clock's date is compared as yyyy-MM-dd text, so any stored value other than
		// today's string resets the claim mark.
		string today = csSolrofenTimeSyncManager.GetInstance().GetCurrentDateTime().ToString("yyyy-MM-dd");
		if (csPlayerSecure.GetInstance().GetString("PlayerAttendReward_DATE") != today)
		{
			csPlayerSecure.GetInstance().SetString("PlayerAttendReward_DATE", today);
			csPlayerSecure.GetInstance().SetString("PlayerAttendReward_GET", string.Empty);
		}
		csPopupEvent_Attend popup = ShowObject<csPopupEvent_Attend>("Prefabs/popup/PopupAttendCheck");
		if (popup != null) popup.ShowPopup(this);
	}

	public void ShowPopupEventPayback()
	{
		csPopupEvent_Payback popup = ShowObject<csPopupEvent_Payback>("Prefabs/popup/PopupEvent_Payback");
		if (popup != null) popup.ShowPopup(this);
	}

	public void ShowPopupEventUnique()
	{
		csPopupEvent_Unique popup = ShowObject<csPopupEvent_Unique>("Prefabs/popup/PopupEvent_Unique");
		if (popup != null) popup.ShowPopup(this);
	}

	public void ShowPopupSandglass()
	{
		csPopupSandglass popup = ShowObject<csPopupSandglass>("Prefabs/popup/PopupSandglass");
		if (popup != null) popup.ShowPopup(this);
	}

	public void ShowPopupSandAdvice()
	{
		csPopupSandAdvice popup = ShowObject<csPopupSandAdvice>("Prefabs/popup/PopupSandAdvice");
		if (popup != null) popup.ShowPopup();
	}

	public void ShowPopupPTA()
	{
		csPopupPTA popup = ShowObject<csPopupPTA>("Prefabs/popup/PopupPTA");
		if (popup != null) popup.ShowPopup();
	}

	public void ShowPopupLab(string _labKey, string _type, csEventReceiver _listener, string _tag)
	{
		csPopupLab popup = ShowObject<csPopupLab>("Prefabs/popup/PopupLab");
		// Opens the same PopupLab prefab as ShowPopupLabBuild, here by key, type, listener and
		// tag.
		if (popup != null) popup.ShowPopup(_labKey, _type, _listener, _tag);
	}

	public void ShowPopupLabBuild(csLabFieldItem _labFieldItem)
	{
		csPopupLab popup = ShowObject<csPopupLab>("Prefabs/popup/PopupLab");
		// Uses the other csPopupLab.ShowPopup overload, which starts from a csLabFieldItem.
		if (popup != null) popup.ShowPopup(_labFieldItem);
	}

	public void ShowPopupDungeon()
	{
		csPopupDungeon popup = ShowObject<csPopupDungeon>("Prefabs/popup/PopupDungeon");
		if (popup != null) popup.ShowPopup(this);
	}

	public void ShowPopupSiege()
	{
		csPopupSiege popup = ShowObject<csPopupSiege>("Prefabs/popup/PopupSiege");
		if (popup != null) popup.ShowPopup();
	}

	public void ShowPopupAskReview()
	{
		csPopupAskReview popup = ShowObject<csPopupAskReview>("Prefabs/popup/PopupAskReview");
		if (popup != null) popup.ShowPopup(this);
	}

	public void ShowPopupReturnSiege(string _titleText, string _descText)
	{
		csPopupReturnSiege popup = ShowObject<csPopupReturnSiege>("Prefabs/popup/PopupReturnSiege");
		if (popup != null) popup.ShowPopup(this, _titleText, _descText);
	}

	public void ShowPopupShowReward()
	{
		csPopupShowReward popup = ShowObject<csPopupShowReward>("Prefabs/popup/PopupShowReward");
		if (popup != null) popup.ShowPopup();
	}

	public void ShowPopupRanking()
	{
		csPopupRanking popup = ShowObject<csPopupRanking>("Prefabs/popup/PopupRanking");
		if (popup != null) popup.ShowPopup(this);
	}

	public void ShowPopupRankingWaitingRoom()
	{
		csPopupRankingWaitingRoom popup = ShowObject<csPopupRankingWaitingRoom>("Prefabs/popup/RankingWaitingRoomPopup");
		if (popup != null) popup.ShowPopup(this);
	}

	public void ShowPopupMatchingIndicator(SocketIOCallback _onMatching, string _lobbyKey)
	{
		csPopupMatchingIndicator popup = ShowObject<csPopupMatchingIndicator>("Prefabs/popup/MatchingIndicatorPopup");
		// _onMatching is a BestHTTP socket.io callback passed unchanged to the matching indicator.
		if (popup != null) popup.ShowPopup(_onMatching, _lobbyKey);
	}

	public void ShowPopupScoreBoard()
	{
		csPopupScoreBoard popup = ShowObject<csPopupScoreBoard>("Prefabs/popup/ScoreBoardPopup");
		if (popup != null) popup.ShowPopup(this);
	}

	public void ShowPopupWorldRanking()
	{
		csPopupWorldRanking popup = ShowObject<csPopupWorldRanking>("Prefabs/popup/WorldRankingListPopup");
		if (popup != null) popup.ShowPopup(this);
	}

	//-------------------------------------------------------------------------------//
	// World map
	//-------------------------------------------------------------------------------//

	public void ShowPopupWorldmapField(int _fieldIndex)
	{
		csPopupWorldmapField popup = ShowObject<csPopupWorldmapField>("Prefabs/popup/WorldmapFieldPopup");
		if (popup != null) popup.ShowPopup(this, _fieldIndex);
	}

	public void ShowPopupSubDungeonWaitingRoom(csStageController.STAGETYPE _stageType, int _stageIndex, int _fieldIndex)
	{
		csSubDungeonWaitingRoomPopup popup = ShowObject<csSubDungeonWaitingRoomPopup>("Prefabs/popup/SubDungeonWaitingRoomPopup");
		if (popup != null) popup.ShowPopup(this, _stageType, _stageIndex, _fieldIndex);
	}

	public void ShowPopupInfinityWaitingRoom(csStageController.STAGETYPE _stageType)
	{
		// Loads the prefab named SiegePopup, whose script is csPopupInfinityWaitingRoom.
		csPopupInfinityWaitingRoom popup = ShowObject<csPopupInfinityWaitingRoom>("Prefabs/popup/SiegePopup");
		if (popup != null) popup.ShowPopup(this, _stageType);
	}

	public void ShowPopupWorldMapCheckMessagePopup(csEventReceiver _listener, string _tag, bool _isWarningReward)
	{
		csPopupWorldMapCheckMessage popup = ShowObject<csPopupWorldMapCheckMessage>("Prefabs/popup/PopupWorldMapCheckMessage");
		if (popup != null) popup.ShowPopup(this, _listener, _tag, _isWarningReward);
	}

	public void ShowPopupDungeonExam(string _dungeonType)
	{
		csPopupDungeonExamInfo popup = ShowObject<csPopupDungeonExamInfo>("Prefabs/popup/PopupDungeonExamInfo");
		if (popup != null) popup.ShowPopup(this, _dungeonType);
	}

	//-------------------------------------------------------------------------------//
	// Battle
	//-------------------------------------------------------------------------------//

	public void ShowPopupIngameHeroInfo(string _heroKey, int _level, csCharacterBase _character = null)
	{
		csPopupIngameHeroInfo popup = ShowObject<csPopupIngameHeroInfo>("Prefabs/popup/PopupSimpleCharacterInfo");
		// _character defaults to null for callers that have no live character to show.
		if (popup != null) popup.ShowPopup(this, _heroKey, _level, _character);
	}

	public void ShowPopupIngameOptimize(bool _text, bool _effect, bool _full)
	{
		csPopupIngameOptimize popup = ShowObject<csPopupIngameOptimize>("Prefabs/popup/PopupIngameOptimize");
		if (popup != null) popup.ShowPopup(this, _text, _effect, _full);
	}

	public void ShowPopupHeroGain(string _heroKey, csPopupIngameGetHero.GetHeroPopupType _popupType, int _level)
	{
		csPopupIngameGetHero popup = ShowObject<csPopupIngameGetHero>("Prefabs/popup/PopupHeroGain");
		if (popup != null) popup.ShowPopup(this, _heroKey, _popupType, _level);
	}

	public void ShowPopupGetSpellCard(string _spellCardKey, csPopupIngameGetSpellCard.GetSpellCardPopupType _popupType, int _level)
	{
		csPopupIngameGetSpellCard popup = ShowObject<csPopupIngameGetSpellCard>("Prefabs/popup/PopupGetSpellCard");
		if (popup != null) popup.ShowPopup(this, _spellCardKey, _popupType, _level);
	}

	public void ShowPopupHeroCompose_SelectHero(JSONObject _heroList)
	{
		csPopupComposeHero_Select popup = ShowObject<csPopupComposeHero_Select>("Prefabs/popup/PopupHeroCompose");
		if (popup != null) popup.ShowPopup(_heroList);
	}

	public void ShowPopupHeroCombinedSystem()
	{
		csPopupHeroCombinedSystem popup = ShowObject<csPopupHeroCombinedSystem>("Prefabs/popup/PopupHeroCombinedSystem");
		if (popup != null) popup.ShowPopup();
	}

	public void ShowPopupSelectRewardCard(bool _isBigWave)
	{
		csPopupSelectRewardCard popup = ShowObject<csPopupSelectRewardCard>("Prefabs/popup/PopupSelectReward");
		if (popup != null) popup.ShowPopup(_isBigWave);
	}

	public void ShowPopupVictory_Infinite(JSONObject _rewardInfoJO, bool _isBigWave)
	{
		csPopupVictory_Infinite popup = ShowObject<csPopupVictory_Infinite>("Prefabs/popup/PopupVictory_Infinite");
		if (popup != null) popup.ShowPopup(this, _rewardInfoJO, _isBigWave);
	}

	public void ShowPopupVictory_SubDungeon(List<KeyValuePair<string, int>> _rewardList)
	{
		csPopupVictory_SubDugeon popup = ShowObject<csPopupVictory_SubDugeon>("Prefabs/popup/PopupVictory_Sub");
		if (popup != null) popup.ShowPopup(this, _rewardList);
	}

	public void ShowPopupVictory_Exam(Dictionary<string, string> _rewardDict)
	{
		csPopupVictory_Exam popup = ShowObject<csPopupVictory_Exam>("Prefabs/popup/PopupVictory_Exam");
		if (popup != null) popup.ShowPopup(this, _rewardDict);
	}

	public void ShowPopupVictory_Ranking(int _score, float _sec)
	{
		csPopupVictory_Ranking popup = ShowObject<csPopupVictory_Ranking>("Prefabs/popup/PopupVictory_Ranking");
		if (popup != null) popup.ShowPopup(this, _score, _sec);
	}

	public void ShowPopupBigWave(int _waveHurdle)
	{
		csPopupBigWave popup = ShowObject<csPopupBigWave>("Prefabs/popup/PopupBigWave");
		if (popup != null) popup.ShowPopup(this, _waveHurdle);
	}

	public void ShowPopupIngameGetWealth(string _itemKey, int _itemCount)
	{
		csPopupIngameGetWealth popup = ShowObject<csPopupIngameGetWealth>("Prefabs/popup/PopupGetWealth");
		if (popup != null) popup.ShowPopup(this, _itemKey, _itemCount);
	}

	public void ShowPopupRush(string _titleText, string _descText)
	{
		csPopupRushMode popup = ShowObject<csPopupRushMode>("Prefabs/popup/PopupRushMode");
		if (popup != null) popup.ShowPopup(this, _titleText, _descText);
	}

	public void ShowPopupSpeed(string _titleText, string _descText)
	{
		csPopupSpeed popup = ShowObject<csPopupSpeed>("Prefabs/popup/PopupSpeed");
		if (popup != null) popup.ShowPopup(_titleText, _descText);
	}

	/// <summary>
	/// The Infinity pause and the lose screen are views of the battle result popup (csPopupResult).
	/// </summary>
	public void ShowPopupPause_Infinite()
	{
		csPopupResult popup = ShowObject<csPopupResult>("Prefabs/popup/PopupPause_Infinite");
		// The field type is read from csPlayGameController's stage controller when the popup
		// opens; RESULTSTATE_DEFAULT is what separates this pause view from the lose view below.
		if (popup != null) popup.ShowPopupResult(this, csPopupResult.RESULTSTATE.RESULTSTATE_DEFAULT, csPlayGameController.GetInstance().mStageController.GetFieldType());
	}

	public void ShowPopupLose()
	{
		csPopupResult popup = ShowObject<csPopupResult>("Prefabs/popup/PopupLose");
		// Uses the same csPopupResult script as the pause view, but with RESULTSTATE_LOSE.
		if (popup != null) popup.ShowPopupResult(this, csPopupResult.RESULTSTATE.RESULTSTATE_LOSE, csPlayGameController.GetInstance().mStageController.GetFieldType());
	}

	public void ShowPopupPause_SubDunegon()
	{
		csPopupPause_SubDunegon popup = ShowObject<csPopupPause_SubDunegon>("Prefabs/popup/PopupPause_SubDungeon");
		if (popup != null) popup.ShowPopup(this);
	}

	public void ShowPopupReturn()
	{
		csPopupReturn popup = ShowObject<csPopupReturn>("Prefabs/popup/PopupReturn");
		if (popup != null) popup.ShowPopup(this);
	}
}
