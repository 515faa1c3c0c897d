/*
 * Keeps the hand's state in one in-game JSON object and mirrors it into the UI: hero cells in an
 * infinite scroll view and spell-card items cloned from a template. Heroes are walked by index,
 * with 0 the main hero and 1.. the HeroList, until GetHeroJsonInfo returns null. Scroll cells
 * register themselves through SetItem and SetItemToDictionary, and the hero-key lookups go through
 * that dictionary. Init must run before the rest, since everything reads mIngameInfo.
 */
using System.Collections.Generic;
using UnityEngine;
using OneP.InfinityScrollView;
using Valvivel.JSON;

/// <summary>
/// The battle hand: hero cards (index 0 the main hero, then the in-game HeroList) and spell cards, built
/// from the in-game JSON that csStageController keeps. It counts the heroes on the field (at most
/// MAX_SUMMON_COUNT), their hearts and levels, and changes the roster when rewards add heroes or cards.
/// </summary>
public class csCharacterSelectController : MonoBehaviour
{
	/// <summary>
	/// MAX_HERO_COUNT caps only HeroList, so with the main hero the hand holds up to six heroes.
	/// </summary>
	public const int MAX_SUMMON_COUNT = 6;
	public const int MAX_HERO_COUNT = 5;
	public const int MAX_SPELLCARD_COUNT = 4;

	public InfinityScrollView mHeroScrollView;
	public csSelectCharacterItem mHeroItemBase;
	public csSelectCardItem mCardItemBase;
	public List<csSelectCardItem> mCardItemList = new List<csSelectCardItem>();

	/// <summary>
	/// Init stores the caller's object itself, so every change made here is seen by whoever else
	/// holds it.
	/// </summary>
	JSONObject mIngameInfo = new JSONObject(JSONObject.Type.OBJECT);
	/// <summary>
	/// Maps a hero key to the scroll cell now showing it; mItemList keeps every cell that ever
	/// registered.
	/// </summary>
	Dictionary<string, csSelectCharacterItem> mItemDictionary = new Dictionary<string, csSelectCharacterItem>();
	List<csSelectCharacterItem> mItemList = new List<csSelectCharacterItem>();
	/// <summary>
	/// Raised by NotifyHeroSummon, lowered by SubSummonHeroCount, and never below zero.
	/// </summary>
	int mSummonHeroCount;

	/// <summary>Takes the in-game JSON (heroes saved as on the field come back to the hand) and builds both hands.</summary>
	public void Init(JSONObject _ingameInfo)
	{
		mIngameInfo = _ingameInfo;
		mSummonHeroCount = 0;
		// Summon state is cleared on load so a saved game starts with every hero back in the hand.
		for (int i = 0; GetHeroJsonInfo(i) != null; ++i)
		{
			GetHeroJsonInfo(i).SetField("SummonState", false);
		}

		mHeroItemBase.mCharacterSelectController = this;
		mHeroItemBase.gameObject.SetActive(false);
		// The hidden template becomes the scroll view's cell prefab.
		mHeroScrollView.itemPrefab = mHeroItemBase.gameObject;
		RefreshHeroItemList();

		mCardItemBase.gameObject.SetActive(false);
		// Old card items are destroyed first so a second Init does not double the hand; the
		// template is not in this list.
		foreach (csSelectCardItem cardItem in mCardItemList)
		{
			Destroy(cardItem.gameObject);
		}
		mCardItemList.Clear();
		foreach (JSONObject cardJO in mIngameInfo.GetField("SpellCardList").list)
		{
			AddCardItem(cardJO.GetField("SpellCardKey").str, (int)cardJO.GetField("Level").n);
		}
		RefreshSummonCountUI();
	}

	void AddCardItem(string _cardKey, int _level)
	{
		csSelectCardItem cardItem = Instantiate(mCardItemBase, mCardItemBase.transform.parent);
		cardItem.gameObject.SetActive(true);
		cardItem.SettingCellInfo(_cardKey, _level);
		mCardItemList.Add(cardItem);
	}

	public JSONObject GetIngameInfoJsonObject()
	{
		return mIngameInfo;
	}

	/// <summary>The heroes kept in the house between sieges ({HeroList:[{HeroKey}]}), or null.</summary>
	public JSONObject GetRegisterHeroList()
	{
		return csPlayerSecure.GetInstance().GetJsonObject("houseHeroList");
	}

	public JSONObject GetHeroJsonInfo(int _index)
	{
		// If MainHero lacks a HeroKey, index 0 is null and every index walk here stops at once
		// without reading HeroList.
		if (_index == 0)
		{
			JSONObject mainHero = mIngameInfo.GetField("MainHero");
			return (mainHero && mainHero.GetField("HeroKey")) ? mainHero : null;
		}
		JSONObject heroList = mIngameInfo.GetField("HeroList");
		// Example: with a main hero and three HeroList entries, indices 0 to 3 are valid and 4
		// returns null.
		return (heroList && _index - 1 < heroList.Count) ? heroList[_index - 1] : null;
	}

	JSONObject FindHeroJsonInfo(string _heroKey)
	{
		for (int i = 0; GetHeroJsonInfo(i) != null; ++i)
		{
			if (GetHeroJsonInfo(i).GetField("HeroKey").str == _heroKey)
			{
				return GetHeroJsonInfo(i);
			}
		}
		return null;
	}

	int GetHeroCount()
	{
		int count = 0;
		while (GetHeroJsonInfo(count) != null)
		{
			++count;
		}
		return count;
	}

	public int GetHeroLevel(string _heroKey)
	{
		JSONObject heroJO = FindHeroJsonInfo(_heroKey);
		// A missing hero or a level below 1 reads as 1.
		return heroJO ? Mathf.Max(1, (int)heroJO.GetField("Level").n) : 1;
	}

	public csSelectCharacterItem GetItem(string _heroKey)
	{
		csSelectCharacterItem item;
		return mItemDictionary.TryGetValue(_heroKey, out item) ? item : null;
	}

	public void SetItem(csSelectCharacterItem _item)
	{
		_item.mCharacterSelectController = this;
		if (!mItemList.Contains(_item))
		{
			mItemList.Add(_item);
		}
	}

	public void SetItemToDictionary(csSelectCharacterItem _item)
	{
		mItemDictionary[_item.GetHeroKey()] = _item;
	}

	public void RemoveDictionaryItem(csSelectCharacterItem _item)
	{
		// A cell is removed only if the key still points to it, since a recycled cell may have
		// taken over that hero key.
		if (mItemDictionary.ContainsKey(_item.GetHeroKey()) && mItemDictionary[_item.GetHeroKey()] == _item)
		{
			mItemDictionary.Remove(_item.GetHeroKey());
		}
	}

	public void RefreshHeroItemList()
	{
		// Rebuilt whenever the roster size changes, then the cells are reloaded.
		mHeroScrollView.Setup(GetHeroCount(), MAX_HERO_COUNT + 1);
		mHeroScrollView.InternalReload();
	}

	public void RefreshMana(int _mana)
	{
		foreach (csSelectCharacterItem item in mItemList)
		{
			item.Refresh_Mana(_mana);
		}
	}

	bool IsHeroOnField(string _heroKey)
	{
		return csCharacterContainer.GetInstance().GetCharacterContainer(csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_TEAM).Exists(_character => _character.mCharacterKey == _heroKey);
	}

	public bool IsAbleSummon(string _heroKey)
	{
		csSelectCharacterItem item = GetItem(_heroKey);
		// Summoning needs a visible cell that allows it, room under the field cap and no unit of
		// this hero already on the field.
		return item != null && item.IsAbleSummon() && mSummonHeroCount < MAX_SUMMON_COUNT && !IsHeroOnField(_heroKey);
	}

	public int GetSummonHeroCount()
	{
		return mSummonHeroCount;
	}

	/// <summary>A hero of the hand went onto the field: one heart spent, its card turned face down.</summary>
	public void NotifyHeroSummon(string _heroKey, csTeamPatternControl_Default _heroController)
	{
		csSelectCharacterItem item = GetItem(_heroKey);
		if (item != null)
		{
			item.SubCount();
			// SummonState is written to the JSON so it is saved, and Init clears it again.
			item.GetItemInfo().SetField("SummonState", true);
			item.NotifyHeroSummon(_heroController);
			item.SetCardSide(false);
		}
		if (_heroController)
		{
			_heroController.SetHeroSelectController(this);
		}
		// The counter rises even when no cell shows this hero.
		++mSummonHeroCount;
		RefreshSummonCountUI();
	}

	public void SubSummonHeroCount()
	{
		// The Max keeps an extra call from pushing the count below zero.
		mSummonHeroCount = Mathf.Max(0, mSummonHeroCount - 1);
		RefreshSummonCountUI();
	}

	void RefreshSummonCountUI()
	{
		csPlayGameController playGameController = csPlayGameController.GetInstance();
		if (playGameController && playGameController.mTopUIBase)
		{
			playGameController.mTopUIBase.SetSummonHeroCount(mSummonHeroCount, MAX_SUMMON_COUNT);
		}
	}

	/// <summary>Buys one heart for a hero (the card pays the mana).</summary>
	public void AddUnitCount(string _heroKey)
	{
		csSelectCharacterItem item = GetItem(_heroKey);
		if (item != null)
		{
			item.AddCount();
			// The JSON Heart field is kept equal to the cell's count.
			item.GetItemInfo().SetField("Heart", item.GetCount());
		}
	}

	public void SetCardSide(string _heroKey, bool _isEnable, bool _isCheckActiveEffect)
	{
		csSelectCharacterItem item = GetItem(_heroKey);
		if (item != null)
		{
			item.SetCardSide(_isEnable, _isCheckActiveEffect);
		}
	}

	public void NotifyHeroDie(string _heroKey)
	{
		csSelectCharacterItem item = GetItem(_heroKey);
		// With a cell, the cell handles the death; without one, the summon count is lowered here.
		if (item != null)
		{
			item.NotifyHeroDie();
		}
		else
		{
			SubSummonHeroCount();
		}
	}

	public void NotifyHeroHit(csTeamPatternControl_Default _heroController)
	{
		csSelectCharacterItem item = GetItem(_heroController.mCharacter.mCharacterKey);
		if (item != null)
		{
			item.NotifyHeroHit();
		}
	}

	/// <summary>
	/// Adds a hero to the roster or levels it up: returns its new level when it was already there,
	/// 1 when it joined, -1 when the roster is full (the caller offers a swap).
	/// </summary>
	public int AddHero(string _heroKey, int _level)
	{
		JSONObject heroJO = FindHeroJsonInfo(_heroKey);
		if (heroJO)
		{
			// FindHeroJsonInfo includes the main hero, so it can be levelled too; for example
			// level 3 with _level 1 returns 4.
			int newLevel = (int)heroJO.GetField("Level").n + _level;
			SetHeroLevel(_heroKey, heroJO, newLevel);
			return newLevel;
		}
		JSONObject heroList = mIngameInfo.GetField("HeroList");
		// Only HeroList is counted, so five entries there mean full even with a main hero.
		if (heroList.Count >= MAX_HERO_COUNT)
		{
			return -1;
		}
		heroList.Add(CreateHeroJsonInfo(_heroKey));
		RefreshHeroItemList();
		return 1;
	}

	public static JSONObject CreateHeroJsonInfo(string _heroKey)
	{
		JSONObject heroJO = new JSONObject(JSONObject.Type.OBJECT);
		heroJO.AddField("HeroKey", _heroKey);
		// A new hero starts at the player's saved level for it (at least 1) with hearts equal to
		// its max life.
		heroJO.AddField("Level", Mathf.Max(1, csHeroInfoManager.GetHeroLevel(_heroKey).IntValue()));
		heroJO.AddField("Heart", csHeroInfoManager.GetMaxLife(_heroKey));
		heroJO.AddField("SummonState", false);
		return heroJO;
	}

	void SetHeroLevel(string _heroKey, JSONObject _heroJO, int _level)
	{
		// The level is pushed to the JSON, the cell and, if present, the unit on the field.
		_heroJO.SetField("Level", _level);
		csSelectCharacterItem item = GetItem(_heroKey);
		if (item != null)
		{
			item.RefreshHeroLevel(_level);
		}
		csCharacterBase character = csCharacterContainer.GetInstance().GetCharacterContainer(csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_TEAM).Find(_character => _character.mCharacterKey == _heroKey);
		if (character)
		{
			csTeamPatternControl_Default pattern = character.GetComponent<csTeamPatternControl_Default>();
			if (pattern)
			{
				pattern.SetLevel(_level);
			}
		}
	}

	public void RemoveHero(string _heroKey)
	{
		JSONObject heroList = mIngameInfo.GetField("HeroList");
		// Only HeroList is searched, so the main hero can never be removed here.
		JSONObject heroJO = heroList.list.Find(_jo => _jo.GetField("HeroKey").str == _heroKey);
		if (heroJO)
		{
			heroList.list.Remove(heroJO);
			csSelectCharacterItem item = GetItem(_heroKey);
			if (item != null)
			{
				RemoveDictionaryItem(item);
				// The cell's key is cleared so it shows no hero until the reload fills it again.
				item.SetHeroKey(string.Empty);
			}
			RefreshHeroItemList();
		}
	}

	public void AddAllHeroLevel(int _level)
	{
		for (int i = 0; GetHeroJsonInfo(i) != null; ++i)
		{
			JSONObject heroJO = GetHeroJsonInfo(i);
			// The main hero is included, since the walk starts at index 0.
			SetHeroLevel(heroJO.GetField("HeroKey").str, heroJO, (int)heroJO.GetField("Level").n + _level);
		}
	}

	/// <summary>Returns 0 when the card joined the hand, its new level when it was there, -1 when the hand is full.</summary>
	public int AddSpellCard(string _cardKey)
	{
		JSONObject cardList = mIngameInfo.GetField("SpellCardList");
		JSONObject cardJO = cardList.list.Find(_jo => _jo.GetField("SpellCardKey").str == _cardKey);
		if (cardJO)
		{
			// Because levels start at 1, a card already in the hand returns at least 2, which
			// keeps it apart from the 0 of a new card.
			int newLevel = (int)cardJO.GetField("Level").n + 1;
			cardJO.SetField("Level", newLevel);
			csSelectCardItem cardItem = mCardItemList.Find(_item => _item.GetSpellCardKey() == _cardKey);
			if (cardItem)
			{
				cardItem.SettingCellInfo(_cardKey, newLevel);
			}
			return newLevel;
		}
		if (cardList.Count >= MAX_SPELLCARD_COUNT)
		{
			return -1;
		}
		cardList.Add(CreateSpellCardJsonInfo(_cardKey));
		AddCardItem(_cardKey, 1);
		return 0;
	}

	public static JSONObject CreateSpellCardJsonInfo(string _cardKey)
	{
		JSONObject cardJO = new JSONObject(JSONObject.Type.OBJECT);
		cardJO.AddField("SpellCardKey", _cardKey);
		cardJO.AddField("Level", 1);
		return cardJO;
	}

	public void SwapSpellCard(string _oldCardKey, string _newCardKey)
	{
		// An unknown old key leaves the hand unchanged.
		JSONObject cardJO = mIngameInfo.GetField("SpellCardList").list.Find(_jo => _jo.GetField("SpellCardKey").str == _oldCardKey);
		if (!cardJO)
		{
			return;
		}
		// The card keeps its slot and restarts at level 1.
		cardJO.SetField("SpellCardKey", _newCardKey);
		cardJO.SetField("Level", 1);
		csSelectCardItem cardItem = mCardItemList.Find(_item => _item.GetSpellCardKey() == _oldCardKey);
		if (cardItem)
		{
			cardItem.SettingCellInfo(_newCardKey, 1);
		}
	}
}
