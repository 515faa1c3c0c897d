/*
 * Shows an in-game reward popup for a spell card in one of three modes: newly added, leveled up,
 * or offered as a swap for a card the current hero already holds. ShowPopup records the reward key
 * and mode, fills the name, icon and mana display from game tables, and fires the matching
 * animator trigger. OnEnable pauses time and blocks hero summon and move input, and OnDisable
 * restores them once the popup controller's container is empty. In swap mode, bottom items built
 * from the hero's unlocked cards report choices through Listener("Select"), which toggles
 * mSelectSpellCardKey and the swap button. ButtonActionChange then swaps and closes, and in
 * auto-select reward mode coroutines pick the target or close after three real-time seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Valvivel.JSON;
using UnityEngine.UI;

public class csPopupIngameGetSpellCard : csPopup
{
	/// <summary>
	/// Chooses the animator trigger and the name layout: Add and Change use the new-card base with
	/// level 1, LevelUp uses the level-up base.
	/// </summary>
	public enum GetSpellCardPopupType
	{
		GetSpellCardPopupType_Add,
		GetSpellCardPopupType_LevelUp,
		GetSpellCardPopupType_Change
	}

	public Animator mAnimator = null;
	public Image mHeroIconImage = null;
	public Image mManaBgImage = null;
	public Text mManaText = null;

	public GameObject mNewSpellCardBase = null;
	public GameObject mLevelUpBase = null;
	public Text mSpellCardNameText_New = null;
	public Text mSpellCardNameText_LevelUp = null;

	public GameObject mBottomBase = null;
	public List<csPopupIngameGetSpellCard_Item> mBottomItemList = new List<csPopupIngameGetSpellCard_Item>();

	public csPopupGetSpellCard_SpellInfo mSpellInfo = null;

	public GameObject mSwapButtonBase = null;

	/// <summary>
	/// Gates ButtonActionClose. It is cleared on show and set only when the "End" tag arrives
	/// outside auto-select mode, so the close button does nothing until the reveal has finished.
	/// </summary>
	private bool mIsAnimationEnd = false;
	/// <summary>
	/// Empty means no reward is pending. OnEnable checks it before replaying a trigger, and
	/// ButtonActionClose clears it.
	/// </summary>
	private string mRewardSpellCardKey = string.Empty;
	/// <summary>
	/// Key of the hero's card picked as the swap target; empty means nothing is picked. It is set
	/// by Listener("Select") or by the auto-pick coroutine and read by ButtonActionChange.
	/// </summary>
	private string mSelectSpellCardKey = string.Empty;

	private GetSpellCardPopupType mPopupType = GetSpellCardPopupType.GetSpellCardPopupType_Add;


	//-------------------------------

	void OnEnable()
	{
		// 시간 정지
		csTimeManager.StopTime();

		csPlayGameController playGameController = csPlayGameController.GetInstance();
		playGameController.mTouchController.SetHeroSummonState( false );
		playGameController.mTouchController.SetHeroMoveState( false );

		// Re-fires the current mode's trigger whenever the object is enabled while a reward is
		// still pending.
		if (mRewardSpellCardKey != string.Empty)
		{
			switch (mPopupType)
			{
				case GetSpellCardPopupType.GetSpellCardPopupType_Add:
					mAnimator.SetTrigger("New");
					break;
				case GetSpellCardPopupType.GetSpellCardPopupType_LevelUp:
					mAnimator.SetTrigger("LevelUp");
					break;
				case GetSpellCardPopupType.GetSpellCardPopupType_Change:
					mAnimator.SetTrigger("Select");
					if (csPlayGameController.GetInstance().GetIsAutoSelectRewardMode())
					{
						// Stopping first keeps a single three-second countdown running. The string
						// overloads are used because StopCoroutine by name only stops coroutines
						// started by name.
						StopCoroutine("InvokeButtonActionChange");
						StartCoroutine("InvokeButtonActionChange");
					}
					break;
			}
		}
	}

	void OnDisable()
	{
		// Time and input come back only when no other popup remains in the controller, so stacked
		// popups keep the game paused.
		if (mPopupController != null && mPopupController.mObjectContainer.Count <= 0)
		{
			// 시간 ON
			csTimeManager.ContinueTime();

			csPlayGameController playGameController = csPlayGameController.GetInstance();
			if (playGameController != null)
			{
				playGameController.mTouchController.SetHeroSummonState( true );
				playGameController.mTouchController.SetHeroMoveState( true );
			}
		}
	}

	public void ShowPopup(csPopupController _popupController, string _spellCardKey, GetSpellCardPopupType _popupType, int _level, csEventReceiver _listener = null, string _tag = "") 
	{
		base.ShowPopup(_popupController, _listener, _tag);															

		// The swap button stays hidden until a card is selected in Listener.
		mSwapButtonBase.SetActive(false);
		
		mRewardSpellCardKey = _spellCardKey;
		mIsAnimationEnd = false;
		
		foreach (csPopupIngameGetSpellCard_Item eachItem in mBottomItemList)
		{
			// State 0 is the same "all enabled" state Listener applies when nothing is selected.
			eachItem.RefreshButtonState(0);
		}
		
		// This row supplies the Name, Icon and Play_Type columns used below, for every mode.
		Dictionary<string, string> heroData = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Initializing_Spell_Card, mRewardSpellCardKey);
		
		mPopupType = _popupType;
		switch (mPopupType)
		{
			case GetSpellCardPopupType.GetSpellCardPopupType_Add:
				mAnimator.SetTrigger("New");
				mNewSpellCardBase.SetActive(true);
				mLevelUpBase.SetActive(false);
				
				mSpellCardNameText_New.text = string.Format("<color=#ffba00>LV {0}</color> {1}", 1, LO.String(heroData["Name"]));
				break;
			case GetSpellCardPopupType.GetSpellCardPopupType_LevelUp:
				mAnimator.SetTrigger("LevelUp");
				mNewSpellCardBase.SetActive(false);
				mLevelUpBase.SetActive(true);

				// 최대 레벨인지 체크
				Dictionary<string, string> spellCardData = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Spell_Card, mRewardSpellCardKey + "_" + _level.ToString("00"));
				// Spell_Card rows are keyed by card key, underscore and two-digit level, so _level
				// 3 looks up "<key>_03". A missing row is taken as the maximum level and labelled
				// "MAX".
				if (spellCardData == null)
				{
					mSpellCardNameText_LevelUp.text = string.Format("<color=#ffba00>LV {0}</color> {1}", "MAX", LO.String(heroData["Name"]));
				}
				else
				{
					mSpellCardNameText_LevelUp.text = string.Format("<color=#ffba00>LV {0}</color> {1}", _level, LO.String(heroData["Name"]));
				}
				break;
			case GetSpellCardPopupType.GetSpellCardPopupType_Change:
				mAnimator.SetTrigger("Select");
				mNewSpellCardBase.SetActive(true);
				mLevelUpBase.SetActive(false);

				mSpellCardNameText_New.text = string.Format("<color=#ffba00>LV {0}</color> {1}", 1, LO.String(heroData["Name"]));

				// Only Change mode fills the bottom items with the hero's swappable cards.
				RefreshBottomItemList();

				// In auto-select mode the swap target is chosen and applied without user input.
				if (csPlayGameController.GetInstance().GetIsAutoSelectRewardMode())
				{
					StartCoroutine("InvokeButtonActionChange");
				}
				break;
					
		}
		
		mHeroIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", heroData["Icon"]);

		// Passive cards show the passive mana icon and hide the mana number.
		if (heroData["Play_Type"] == "Passive")	// Passive 타입은 마나 안적히게
		{
			mManaBgImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_ManaPassive");
			mManaText.gameObject.SetActive(false);
		}
		else
		{
			// Mana is read from the row one level below _level, clamped at zero: _level 1 and
			// _level 0 both read "_00", and _level 3 reads "_02".
			Dictionary<string, string> spellCardData = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Spell_Card, _spellCardKey + "_" + Mathf.Max(0, _level-1).ToString("00"));
			mManaText.gameObject.SetActive(true);
			
			mManaBgImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Mana");
			
			mManaText.text = spellCardData["Mana"];
		}
	}

	public override void Listener(string _tag, string _value)
	{
		base.Listener(_tag, _value);

		if (_tag == "Select")
		{
			// Selecting the same card again clears the selection, so each item works as a toggle.
			if (mSelectSpellCardKey == _value)
			{
				mSelectSpellCardKey = string.Empty;
			}
			else
			{
				mSelectSpellCardKey = _value;
			}

			if (mSelectSpellCardKey == string.Empty)
			{
				// 리스트 내용 모두 갱신
				mSwapButtonBase.SetActive(false);
				
				// 모든 버튼 Enable
				foreach (csPopupIngameGetSpellCard_Item eachItem in mBottomItemList)
				{
					eachItem.RefreshButtonState(0);
				}
			}
			else
			{
				mSwapButtonBase.SetActive(true);

				// 선택된것만 Selected 표시, 나머지는 Disable 표시
				foreach (csPopupIngameGetSpellCard_Item eachItem in mBottomItemList)
				{
					// Each item is compared by its GetHeroKey value. The match gets state 1
					// (selected) and every other item gets state 2 (disabled).
					eachItem.RefreshButtonState((eachItem.GetHeroKey() == mSelectSpellCardKey) ? 1 : 2);
				}
			}
		}
	}

	public override void Listener(string _tag = "", Dictionary<string, string> _info = null)
	{
		base.Listener(_tag, _info);

		if (_tag == "End")
		{
			// In auto mode the popup closes itself three seconds after "End". Otherwise the manual
			// close button is unlocked.
			if (csPlayGameController.GetInstance().GetIsAutoSelectRewardMode())
			{
				StartCoroutine("InvokeCloseObject");
			}
			else
			{
				mIsAnimationEnd = true;
			}
		}
		else if (_tag == "Disappear")
		{
			CloseObject();
		}
	}

	IEnumerator InvokeButtonActionChange()
	{
		// A real-time wait is unaffected by Time.timeScale, so the countdown still runs while time
		// is stopped.
		yield return new WaitForSecondsRealtime(3f);
		
		// 나머지 스펠 카드중 가장 높은 레벨 스펠카드로 고르기
		// 2016-02-19 : 잠긴 스펠카드 스왑대상 자동선택 불가
		JSONObject lockedSpellCardListJO = (JSONObject)csPlayerSecure.GetInstance().GetJsonObject("LockedSpellCardList");
		// A missing locked list is treated as empty, so no card is excluded.
		if (!lockedSpellCardListJO)	{	lockedSpellCardListJO = new JSONObject(JSONObject.Type.ARRAY);	}

		// 선택할수 있는 카드는 Secure Play Data의 현재 Hero의 Spell Card List에서 선택
		JSONObject spellCardListJO = csPlayGameController.GetInstance().mCharacterSelectController.GetIngameInfoJsonObject().GetField("SpellCardList");

		int selectSpellCardLevel = -1;
		// Cards are scanned from last to first, skipping empty keys and locked cards, and the
		// highest level wins. On a tie, the later-scanned card replaces the current pick with a
		// 50% chance, because Random.Range(0, 2) returns 0 or 1. Example: levels [2, 3, 3] pick
		// index 2 first, then index 1 on a coin flip, and index 0 never.
		for (int i=0 ; i<spellCardListJO.Count ; ++i)
		{
			int index = spellCardListJO.Count-1-i;
			string spellCardKey = spellCardListJO[index].GetField("SpellCardKey").str;
			if (spellCardKey == string.Empty)	{	continue;	}

			int newSpellCardLevel = (int)spellCardListJO[index].GetField("Level").n;
			// The card qualifies only when the locked list holds no entry with the same key
			// string.
			if ( lockedSpellCardListJO.list.Find(x => {	return x.str==spellCardListJO[index].GetField("SpellCardKey").str;	}) == false)
			{
				if (newSpellCardLevel > selectSpellCardLevel || (newSpellCardLevel == selectSpellCardLevel && Random.Range(0, 2) == 0) )
				{
					mSelectSpellCardKey = spellCardListJO[index].GetField("SpellCardKey").str;
					selectSpellCardLevel = newSpellCardLevel;
				}
			}
		}
		
		// If no card qualified, mSelectSpellCardKey keeps its previous value, and
		// ButtonActionChange swaps only when that value is not empty.
		ButtonActionChange();
	}

	IEnumerator InvokeCloseObject()
	{
		yield return new WaitForSecondsRealtime(3f);
		CloseObject();
	}

	public override void ButtonActionEscape()
	{
		base.ButtonActionEscape();
		// While the bottom item area is showing, escape closes at once without swapping. Otherwise
		// it takes the guarded animated close.
		if (mBottomBase.gameObject.active == true)
		{
			CloseObject();
		}
		else
		{
			ButtonActionClose();
		}
	}

	public void ButtonActionClose()
	{
		if (mIsAnimationEnd == true)
		{
			// The popup does not close here. Closing finishes when Listener receives the
			// "Disappear" tag.
			mAnimator.SetTrigger("Disappear");
			mIsAnimationEnd = false;
			mRewardSpellCardKey = string.Empty;
		}
	}

	public override void CloseObject()
	{
		base.CloseObject();
		// The big-wave check runs after the base close on every close path that goes through this
		// override.
		csPlayGameController.GetInstance().mStageController.BigWaveCheck();
	}

	public void ButtonActionChange()
	{
		if (mSelectSpellCardKey != string.Empty)
		{
			// Swaps the hero's selected card for the reward. The popup closes whether or not a
			// swap took place.
			csPlayGameController.GetInstance().mCharacterSelectController.SwapSpellCard(mSelectSpellCardKey, mRewardSpellCardKey);
		}
		CloseObject();
	}
	
	public void ButtonActionDetail() 
	{
		// The detail view always shows the reward at level 1, matching the level printed for new
		// and swap cards.
		ShowDetailPopup(mRewardSpellCardKey, 1);
	}

	public void ShowDetailPopup(string _spellCardKey, int _level)
	{
		mSpellInfo.ShowSpellInfo(_spellCardKey, _level, mAnimator.gameObject);
	}

	/// <summary>
	/// Unlocked cards fill the items index by index in list order. Example: with 3 items and 2
	/// unlocked cards, items 0 and 1 are shown and item 2 is hidden. Unlocked cards beyond the item
	/// count get no item.
	/// </summary>
	private void RefreshBottomItemList()
	{
		// 잠긴 것인지 새로 얻은 것인지 체크
		JSONObject lockedSpellCardListJO = (JSONObject)csPlayerSecure.GetInstance().GetJsonObject("LockedSpellCardList");
		if (!lockedSpellCardListJO)	{	lockedSpellCardListJO = new JSONObject(JSONObject.Type.ARRAY);	}

		// 선택할수 있는 카드는 Secure Play Data의 현재 Hero의 Spell Card List에서 선택
		JSONObject spellCardListJO = csPlayGameController.GetInstance().mCharacterSelectController.GetIngameInfoJsonObject().GetField("SpellCardList");

		List<JSONObject> unlockedSpellCardJOList = new List<JSONObject>();
		foreach (JSONObject jo in spellCardListJO.list)
		{
			if (lockedSpellCardListJO.list.Find(_jo => {	return _jo.str==jo.GetField("SpellCardKey").str;	}) == false)
			{
				unlockedSpellCardJOList.Add(jo);
			}
		}

		for (int i=0 ; i<mBottomItemList.Count ; ++i)
		{
			if (i >= unlockedSpellCardJOList.Count)
			{
				mBottomItemList[i].gameObject.SetActive(false);
			}
			else
			{
				mBottomItemList[i].gameObject.SetActive(true);
				mBottomItemList[i].SetItemInfo(unlockedSpellCardJOList[i], this);
			}
		}
	}
}
