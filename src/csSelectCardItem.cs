/*
 * Runs one spell card slot in the battle UI. It shows the card's icon, mana cost, level and
 * cooldown from game tables, tracks whether the card may be played, and applies its effect.
 * SettingCellInfo stores the key and level, then RefreshCardCellUI reads the table rows. Each
 * frame, Update counts the cooldown down and calls RefreshCardState, which sets the mana cover and
 * fires the "Active" trigger once mana and cooldown allow. Pointer events either play the card at
 * once or pass it to the touch controller. ButtonActionUse dispatches on the card key and, on
 * success, starts the cooldown, spends mana and notifies the stage controller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class csSelectCardItem : csEventReceiver
{
	public GameObject mEnableBase = null;
	public GameObject mDisableBase = null;

	public Animator mAnimator = null;
	public GameObject mManaCover = null;
	public GameObject mCoolTimeCover = null;
	public Image mCoolTimeImage = null;
	public Text mCoolTimeText = null;
	public Image mIconImage = null;
	public GameObject mManaBase = null;
	public Text mManaText = null;
	public GameObject mPassiveBase = null;
	public Text mLevelText = null;

	public csToggleEventReceiver mToggleEventReceiver = null;

	/// <summary>
	/// Stays -1 until RefershLevel runs; every table key built from it clamps with Mathf.Max(0,
	/// ...), so a negative level reads the "_00" row.
	/// </summary>
	private int mLevel = -1;
	private int mCostManaValue = 0;
	
	/// <summary>
	/// True only for cards whose Play_Type is not "Passive"; RefreshCardState,
	/// SendMessageToTouchContoller and IsAbleActiveSpellCard all do nothing or refuse when it is
	/// false.
	/// </summary>
	private bool mIsActiveCard = false;
	private float mCooltime = 0f;
	/// <summary>
	/// Seconds of cooldown left; any value above zero means the card is cooling down, and Update
	/// counts it toward zero.
	/// </summary>
	private float mRestCoolTime = 0f;
	/// <summary>
	/// Set true by RefreshCardState and false by ButtonActionUse when a positive cooldown starts;
	/// it mirrors the animator's "Active"/"Disable" triggers.
	/// </summary>
	private bool mIsActive = false;
	private string mCardKey = string.Empty;
	/// <summary>
	/// Passed to GetRangeTile as the area around the target tile; the literal text "null" marks a
	/// card played by a plain click with no tile chosen.
	/// </summary>
	private string mRange = string.Empty;
	private string mTargetType = string.Empty;

	/// <summary>
	/// Returns the mIsActive flag rather than testing mRestCoolTime, so it also needs a past frame
	/// with enough mana; once set, it stays true even if mana later drops.
	/// </summary>
	public bool IsCoolTimeOver()
	{
		return mIsActive;
	}

	public string GetSpellCardKey()
	{
		return mCardKey;
	}

	public string GetRange()
	{
		return mRange;
	}

	public string GetTargetType()
	{
		return mTargetType;
	}

	public bool GetIsActiveCard()
	{
		return mIsActiveCard;
	}

	void Update()
	{
		// Example: mCooltime 10 and 3.7 s left gives a fill of 0.37 and the text "3"; the frame it
		// reaches zero or below, the cover is hidden instead.
		if(mRestCoolTime > 0f)
		{
			mRestCoolTime -= csTimeManager.deltaTime;
			if(mRestCoolTime <= 0f)
			{
				mCoolTimeCover.SetActive(false);
			}
			else
			{
				mCoolTimeImage.fillAmount = mRestCoolTime / mCooltime;
				mCoolTimeText.text = ((int)mRestCoolTime).ToString();
			}
		}
		// Called every frame, even for passive cards, where it returns without changing anything.
		RefreshCardState();
	}

	public void RefreshCardState()
	{
		if(mIsActiveCard == true)
		{
			bool isManaEnable = false;
			if(csPlayGameController.GetInstance().mManaController.GetMana() >= mCostManaValue)
			{
				isManaEnable = true;
				mManaCover.SetActive(false);
			}
			else
			{
				isManaEnable = false;
				mManaCover.SetActive(true);
			}
			// The trigger fires only on the false-to-true change, so "Active" is not re-sent every
			// frame while the card stays ready.
			if(mIsActive == false)
			{
                if (isManaEnable == true && mRestCoolTime <= 0f)
				{
					mAnimator.SetTrigger("Active");
					mIsActive = true;
				}				
			}
		}
	}

	/// <summary>
	/// Looks up the row named key_NN with the level clamped at 0, e.g. "Re_01" at level 3 gives
	/// "Re_01_03"; when no such row exists, the label shows MAX instead of the number.
	/// </summary>
	public void RefershLevel(int _level)
	{
		mLevel = _level;
		Dictionary<string, string> cardMaxInfo = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Spell_Card, string.Format("{0}_{1:00}", mCardKey, Mathf.Max(0, mLevel)));
		if(cardMaxInfo == null)
		{
			mLevelText.text = string.Format("LV.{0}", "MAX");
		}
		else
		{
			mLevelText.text = string.Format("LV.{0}", _level);
		}
	}

	/// <summary>
	/// The key must be stored before RefershLevel and RefreshCardCellUI, because both build table
	/// keys from mCardKey, and the level must be set before the UI reads the mana and cooldown row.
	/// The toggle callback registered here is empty.
	/// </summary>
	public void SettingCellInfo(string _cardKey, int _level)
	{
		mCardKey = _cardKey;
		RefershLevel(_level);

		RefreshCardCellUI();

		mToggleEventReceiver.SetMethod((int _index)=>	{

		});
	}

	public void RefreshCardCellUI()
	{
		// An empty key shows the disabled base and skips every table lookup.
		if(mCardKey == string.Empty)
		{
			mEnableBase.SetActive(false);
			mDisableBase.SetActive(true);
		}
		else
		{
			mEnableBase.SetActive(true);
			mDisableBase.SetActive(false);
			mCoolTimeCover.SetActive(false);
			// The base row is keyed by the card key alone and supplies Icon, Range, Target_Type
			// and Play_Type; the mana and cooldown come from the per-level row further down.
			Dictionary<string, string> standardCardInfo = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Initializing_Spell_Card, mCardKey);
			mIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", standardCardInfo["Icon"]);

			// Reassigning a card clears any running cooldown.
			mRestCoolTime = 0f;
			mRange = standardCardInfo["Range"];
			mTargetType = standardCardInfo["Target_Type"];
			if(standardCardInfo["Play_Type"] == "Passive")
			{
				mIsActiveCard = false;
				mPassiveBase.SetActive(true);
				mManaBase.SetActive(false);
				mManaCover.SetActive(false);
				mCooltime = 0f;
			}
			else
			{
				mIsActiveCard = true;
				mPassiveBase.SetActive(false);
				mManaBase.SetActive(true);

				// Current stats come from the row at level minus one, e.g. level 1 reads "_00";
				// level 0 also reads "_00" because of the clamp.
				Dictionary<string, string> upgradeCardInfo = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Spell_Card, string.Format("{0}_{1:00}", mCardKey, Mathf.Max(0, (mLevel - 1))));
				// The cost is the table Mana minus the rounded-up Buff_34 value, e.g. Mana 5 and a
				// buff of 1.2 gives 5 - 2 = 3.
				mCostManaValue = int.Parse(upgradeCardInfo["Mana"]) - Mathf.CeilToInt(csSingleton<csBuffManager>.GetInstance().GetBuffValue("Buff_34", string.Empty));
				mManaText.text = mCostManaValue.ToString();
				mCooltime = float.Parse(upgradeCardInfo["Cool_Time"]);
				// Applies the mana cover and the active trigger at once instead of waiting for the
				// next Update.
				RefreshCardState();
			}
		}
	}

	/// <summary>
	/// The base listener runs first; then only the two pointer tags below are handled, and all
	/// other tags are ignored here.
	/// </summary>
	public override void Listener(string _tag="", Dictionary< string, string > _info = null)
	{
		base.Listener(_tag, _info);

		switch(_tag)
		{
		case "OnPointerClick":
			// Untargeted cards play on click with no tile, so the matching CardAction method
			// chooses its own target.
			if(mRange == "null")
			{
				ButtonActionUse();
			}
			break;
		case "OnPointerDown":
			// Ranged cards react on pointer down instead and hand themselves to the touch
			// controller.
			if(mRange != "null")
			{
				SendMessageToTouchContoller();
			}
			break;
		}
	}

	public void SendMessageToTouchContoller()
	{
		// Applies the same gate as IsAbleActiveSpellCard except the mRestCoolTime test; mIsActive
		// is false during any positive cooldown started by ButtonActionUse.
		if(!mIsActiveCard || !mIsActive || csPlayGameController.GetInstance().mManaController.GetMana() < mCostManaValue)
		{
			return;
		}
		csPlayGameController.GetInstance().mTouchController.SetSpellCardButtonTouch(this);
	}

	public bool IsAbleActiveSpellCard()
	{
		// All four must hold: the card is not passive, it is flagged active, mana covers the cost,
		// and no cooldown remains.
		if(mIsActiveCard == false || mIsActive == false || csPlayGameController.GetInstance().mManaController.GetMana() < mCostManaValue || 0f < mRestCoolTime)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Checks only whether a target exists for the card; mana and cooldown are not tested. Keys not
	/// listed return false.
	/// </summary>
	public bool ActiveCheck()
	{
		bool result = false;

		switch(mCardKey)
		{
		case "Re_01"://아네모네
			result = ActiveCheck_01();
			break;
		case "Re_02"://굳게 맺힌 의지
			result = ActiveCheck_02();
			break;
		case "Re_03"://작은 다리
			result = ActiveCheck_03();
			break;
		case "Re_04"://엄마의 연주
			result = ActiveCheck_04();
			break;
		case "Re_08":
			result = ActiveCheck_08();
			break;
		case "Re_09":
			result = ActiveCheck_09();
			break;
		case "Re_10":
			result = ActiveCheck_10();
			break;
		}
		return result;
	}

	/// <summary>
	/// A null tile makes each action choose a target at random; _isAutoMode is read only by Re_08
	/// and Re_09, which then refuse when the play would do nothing.
	/// </summary>
	public bool ButtonActionUse(csTile _tile = null, bool _isAutoMode = false)
	{
		if(!IsAbleActiveSpellCard())
		{
			return false;
		}
		
		bool result = false;
		switch(mCardKey)
		{
		case "Re_01":
			result = CardAction_01(_tile);
			break;
		case "Re_02":
            result = CardAction_02(_tile);
            break;
        case "Re_03":
            result = CardAction_03(_tile);
            break;
        case "Re_04":
			result = CardAction_04(_tile);
            break;
		case "Re_08":
				result = CardAction_08(_isAutoMode);
			break;
		case "Re_09":
			result = CardAction_09(_isAutoMode);
			break;
		case "Re_10":
			result = CardAction_10 (_tile);
			break;
		}

		if(result)
		{
			// With a cooldown of zero, the card is not disabled and stays ready for the next play.
			mRestCoolTime = mCooltime;
			if(0f < mRestCoolTime)
			{
				mAnimator.SetTrigger("Disable");
				mIsActive = false;
			}
			mCoolTimeImage.fillAmount = mRestCoolTime / mCooltime;
			mCoolTimeText.text = ((int)mRestCoolTime).ToString();
			mCoolTimeCover.SetActive(true);
			csPlayGameController.GetInstance().ShowCardUI(mCardKey);

			// Mana is taken only after the action reports success, so a failed action costs
			// nothing.
			csPlayGameController.GetInstance().mManaController.SubMana(mCostManaValue);
			AudioController.Play("Basic_CardPlay");

			csPlayGameController.GetInstance().mStageController.SetUseCard();
			// The mission counter advances only in the "SubDungeon" mode.
			if(csPlayGameController.GetInstance().mStageController.GetGameMode() == "SubDungeon")
			{
				csPlayerMissionManager.GetInstance().AddMissionCount("Mission_Key_12", 1);
			}
		}
		return result;
	}
#region Action01_아네모네
	/// <summary>
	/// Without a tile, it picks a random team member below full HP and centres the heal on that
	/// member's first tile. Value1 is the percent healed for each team member in range.
	/// </summary>
	bool CardAction_01(csTile _tile)
	{
		if(_tile == null)
		{
			// The container is copied so that removing full-HP members below does not change the
			// shared list.
			List<csCharacterBase> heroList = new List<csCharacterBase>(csCharacterContainer.GetInstance().GetCharacterContainer(csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_TEAM));
			// The index advances only when nothing is removed, because Remove shifts the later
			// elements down into slot i.
			for(int i = 0; i < heroList.Count;)
			{
				if(heroList[i].GetHPRatio() >= 1f)
				{
					heroList.Remove(heroList[i]);
				}
				else
				{
					++i;
				}
			}
			if(heroList.Count <= 0)
			{
				return false;
			}

			csCharacterBase character = heroList[Random.Range(0, heroList.Count)];

			//타일 존재 유무 체크
			if(character.mTile.Count <= 0)
			{
				return false;
			}
				
			_tile = character.mTile[0];
		}
		
		if(_tile != null)
		{
			List<csTile> tileList = csPlayGameController.GetInstance().mTileController.GetRangeTile(_tile, mRange);
			Dictionary<string, string> cardUpgradeInfo = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Spell_Card, string.Format("{0}_{1:00}", mCardKey, Mathf.Max(0, (mLevel - 1))));
			int healRatio = int.Parse(cardUpgradeInfo["Value1"]);
			csObjectPoolController poolController = csPlayGameController.GetInstance().mObjectPoolController;
			foreach(csTile tile in tileList)
			{
				if(tile.mTeamCharacter != null)
				{
					tile.mTeamCharacter.Heal_Percent(healRatio);
					csEffectBase effect = poolController.GetDisableObject<csEffectBase>("FX_Emergency_Recovery");
					effect.ShowEffect(tile.mTeamCharacter.mTransform.position, 5f);
				}
			}
			// Reports success once a centre tile exists, even if no team member stands in range.
			return true;
		}
		return false;
	}

	/// <summary>
	/// Repeats the target search of CardAction_01 without healing; the random pick only decides
	/// whose tile count is tested.
	/// </summary>
	bool ActiveCheck_01()
	{
		List<csCharacterBase> heroList = new List<csCharacterBase>(csCharacterContainer.GetInstance().GetCharacterContainer(csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_TEAM));
		for(int i = 0; i < heroList.Count;)
		{
			if(heroList[i].GetHPRatio() >= 1f)
			{
				heroList.Remove(heroList[i]);
			}
			else
			{
				++i;
			}
		}
		if(heroList.Count <= 0)
		{
			return false;
		}
		
		csCharacterBase character = heroList[Random.Range(0, heroList.Count)];
		
		//타일 존재 유무 체크
		if(character.mTile.Count <= 0)
		{
			return false;
		}
		return true;
	}
#endregion
#region Action02_굳게 맺힌 의지
	/// <summary>
	/// Same target search as CardAction_01; each team member in range then gets a heal over time
	/// instead of an instant heal.
	/// </summary>
	bool CardAction_02(csTile _tile)
	{
		if(_tile == null)
		{
			List<csCharacterBase> heroList = new List<csCharacterBase>(csCharacterContainer.GetInstance().GetCharacterContainer(csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_TEAM));
			for(int i = 0; i < heroList.Count;)
			{
				if(heroList[i].GetHPRatio() >= 1f)
				{
					heroList.Remove(heroList[i]);
				}
				else
				{
					++i;
				}
			}
			if(heroList.Count <= 0)
			{
				return false;
			}
			csCharacterBase character = heroList[Random.Range(0, heroList.Count)];
			
			//타일 존재 유무 체크
			if(character.mTile.Count <= 0)
			{
				return false;
			}
			
			_tile = character.mTile[0];
		}

		if(_tile != null)
		{
			List<csTile> tileList = csPlayGameController.GetInstance().mTileController.GetRangeTile(_tile, mRange);
			Dictionary<string, string> data = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Spell_Card, string.Format("{0}_{1:00}", mCardKey, Mathf.Max(0,  mLevel - 1)));
			int playTime = int.Parse(data["Value1"]);
			int healValue = int.Parse(data["Value2"]);
			csObjectPoolController poolController = csPlayGameController.GetInstance().mObjectPoolController;
			foreach(csTile tile in tileList)
			{
				if(tile.mTeamCharacter != null)
				{
					// Per-tick amount is Value2 / Value1 rounded up, e.g. 25 over 4 gives
					// ceil(6.25) = 7, with Value1 as the duration.
					tile.mTeamCharacter.StartPercentDotHeal(Mathf.CeilToInt((float)healValue / (float)playTime), playTime, "FX_Hemostasis_1");
					csEffectBase effect = poolController.GetDisableObject<csEffectBase>("FX_Hemostasis");
					effect.ShowEffect(tile.mTeamCharacter.mTransform.position, 5f);
				}
			}
			return true;
		}
		return false;
	}

	bool ActiveCheck_02()
	{
		List<csCharacterBase> heroList = new List<csCharacterBase>(csCharacterContainer.GetInstance().GetCharacterContainer(csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_TEAM));
		for(int i = 0; i < heroList.Count;)
		{
			if(heroList[i].GetHPRatio() >= 1f)
			{
				heroList.Remove(heroList[i]);
			}
			else
			{
				++i;
			}
		}
		if(heroList.Count <= 0)
		{
			return false;
		}
		csCharacterBase character = heroList[Random.Range(0, heroList.Count)];
		
		//타일 존재 유무 체크
		if(character.mTile.Count <= 0)
		{
			return false;
		}
		return true;
	}
#endregion
#region Action03_작은 다리
	/// <summary>
	/// Without a tile, it picks a random free tile from columns 5 and up, plus the controller's
	/// disable tiles, then places obstacles with Value2 HP on free tiles in range. Value1 is parsed
	/// but not used.
	/// </summary>
	bool CardAction_03(csTile _tile)
	{
		if(_tile == null)
		{
			List<csTile> availableTileList = new List<csTile>();
			List<csTile> tileContainer = csPlayGameController.GetInstance().mTileController.GetTileContainer();
			for(int y = 0; y < csStaticValue.TILECNT_Y; ++y)
			{
				for(int x = 5; x < csStaticValue.TILECNT_X; ++x)
				{
					// The tile container is row-major, so row y, column x sits at y * TILECNT_X +
					// x.
					csTile tile = tileContainer[y * csStaticValue.TILECNT_X + x];
					if(tile != null && tile.mTeamCharacter == null && tile.mObstacle == null && tile.mSpriteRenderer != null)
					{
						availableTileList.Add(tile);
					}
				}
			}

			//Disable타일 있는경우도 체크필요
			List<csTile> disableTileList = csPlayGameController.GetInstance().mTileController.GetDisableTileList();
			foreach(csTile disableTile in disableTileList)
			{
				if(disableTile != null && disableTile.mTeamCharacter == null && disableTile.mObstacle == null && disableTile.mSpriteRenderer != null)
				{
					availableTileList.Add(disableTile);
				}
			}
			
			if(availableTileList.Count <= 0)
			{
				return false;
			}
			// The same tile may appear twice if a disable tile also passed the grid scan, which
			// doubles its chance of being picked.
			_tile = availableTileList[UnityEngine.Random.Range(0, availableTileList.Count)];
		}

		if(_tile != null)
		{
			Dictionary<string, string> data = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Spell_Card, string.Format("{0}_{1:00}", mCardKey, Mathf.Max(0,  mLevel - 1)));
			int obstacleCount = int.Parse(data["Value1"]);
			int obstacleHP = int.Parse(data["Value2"]);
			List<csTile> tileList = csPlayGameController.GetInstance().mTileController.GetRangeTile(_tile, mRange);
			csObjectPoolController poolController = csPlayGameController.GetInstance().mObjectPoolController;
			foreach(csTile tile in tileList)
			{
				if(tile.mObstacle == null && tile.mSpriteRenderer != null)
				{
					csObstacle obstacle = csPlayGameController.GetInstance().mObjectPoolController.GetDisableObject<csObstacle>("Obstacle");
					// When the pool has no obstacle left, that tile is skipped and the loop goes
					// on.
					if(obstacle != null)
					{
						obstacle.SetObstacleInfo(tile, obstacleHP, "Fx_Stone_Hit", "Fx_Stone_Brk", "Basic_Stone_Brk");
						// Linking the obstacle to the tile makes later checks treat the tile as
						// occupied.
						tile.mObstacle = obstacle;
						csEffectBase effect = poolController.GetDisableObject<csEffectBase>("FX_Summon");
						if(effect != null)
						{
							effect.ShowEffect(tile.mTransform.position, 5f);
						}
					}
				}
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns true as soon as one grid tile from column 5 onward is free.
	/// </summary>
	bool ActiveCheck_03()
	{
		List<csTile> availableTileList = new List<csTile>();
		List<csTile> tileContainer = csPlayGameController.GetInstance().mTileController.GetTileContainer();
		for(int y = 0; y < csStaticValue.TILECNT_Y; ++y)
		{
			// The check starts at column 5 and uses the same tile conditions as CardAction_03.
			for(int x = 5; x < csStaticValue.TILECNT_X; ++x)
			{
				csTile tile = tileContainer[y * csStaticValue.TILECNT_X + x];
				if(tile != null && tile.mTeamCharacter == null && tile.mObstacle == null && tile.mSpriteRenderer != null)
				{
					availableTileList.Add(tile);
				}
			}
		}
		
		if(availableTileList.Count <= 0)
		{
			return false;
		}
		return true;
	}
#endregion
#region Action04_엄마의 연주

	/// <summary>
	/// Unlike Re_01 and Re_02, any team member can be the centre, whatever its HP; Value2 is added
	/// to attack speed for Value1 seconds.
	/// </summary>
	bool CardAction_04(csTile _tile)
	{
		if(_tile == null)
		{
			List<csCharacterBase> heroList = new List<csCharacterBase>(csCharacterContainer.GetInstance().GetCharacterContainer(csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_TEAM));
			if(heroList.Count <= 0)
			{
				return false;
			}
			csCharacterBase character = heroList[Random.Range(0, heroList.Count)];
			
			//타일 존재 유무 체크
			if(character.mTile.Count <= 0)
			{
				return false;
			}
			
			_tile = character.mTile[0];
		}

		if(_tile != null)
		{
			Dictionary<string, string> data = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Spell_Card, string.Format("{0}_{1:00}", mCardKey, Mathf.Max(0,  mLevel - 1)));
			int playTime = int.Parse(data["Value1"]);
			int apBonusValue = int.Parse(data["Value2"]);
			List<csTile> tileList = csPlayGameController.GetInstance().mTileController.GetRangeTile(_tile, mRange);
			List<csCharacterBase> buffTargetList = new List<csCharacterBase>();
			csObjectPoolController poolController = csPlayGameController.GetInstance().mObjectPoolController;
			foreach(csTile tile in tileList)
			{
				if(tile.mTeamCharacter != null)
				{
					csCharacterBase character = tile.mTeamCharacter;
					// A character standing on more than one tile in range is buffed only once; the
					// same list tells the timer whom to un-buff.
					if(buffTargetList.Contains(character) == false)
					{
						buffTargetList.Add(character);
						character.AddAddBuffValue(apBonusValue, csHeroInfoManager.mKey_AtkSpeed, true);
						csEffectBase effect = poolController.GetDisableObject<csEffectBase>("FX_Cry");
						effect.ShowEffect(character.mTransform.position.ResetZCoord(), 5f);
					}
				}
			}
			// The timer runs as a coroutine on this component and removes the bonus when it ends.
			StartCoroutine(CardAction_04_Timer(playTime, apBonusValue, buffTargetList));
			return true;
		}
		return false;
	}

	/// <summary>
	/// Same target test as CardAction_04, with no HP filter.
	/// </summary>
	bool ActiveCheck_04()
	{
		List<csCharacterBase> heroList = new List<csCharacterBase>(csCharacterContainer.GetInstance().GetCharacterContainer(csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_TEAM));
		if(heroList.Count <= 0)
		{
			return false;
		}
		csCharacterBase character = heroList[Random.Range(0, heroList.Count)];
		
		//타일 존재 유무 체크
		if(character.mTile.Count <= 0)
		{
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Takes the bonus back from every character still alive when the time runs out, e.g. 5 seconds
	/// of csTimeManager time for Value1 = 5.
	/// </summary>
	IEnumerator CardAction_04_Timer(float _time, float _value, List<csCharacterBase> _heroList)
	{
		// Skips the frame on which the card was played before counting begins.
		yield return null;

		while(true)
		{
			_time -= csTimeManager.deltaTime;
			if(_time <= 0f)
			{
				break;
			}
			
			//CharacterBase가 사망하여 풀로 돌아가면 Remove 진행
			for(int i = 0; i < _heroList.Count;)
			{
				// Dead characters are dropped from the list, so the bonus is not subtracted from
				// them at the end.
				if(_heroList[i].mIsAlive == false)
				{
					_heroList.Remove(_heroList[i]); 
				}
				else
				{
					++i;
				}
			}
			yield return null;
		}
		
		foreach(csCharacterBase character in _heroList)
		{
			character.SubAddBuffValue(_value, csHeroInfoManager.mKey_AtkSpeed, true);
		}
	}
#endregion
#region Action08_썬더
	/// <summary>
	/// In auto mode it refuses when no enemies exist; a manual play still succeeds, and the loop
	/// then strikes nothing.
	/// </summary>
	private bool CardAction_08(bool _isAutoMode)
	{
		if(_isAutoMode && csCharacterContainer.GetInstance().GetCharacterContainer(csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_ENEMY).Count <= 0)
		{
			return false;
		}
		Dictionary<string, string> data = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Spell_Card, string.Format("{0}_{1:00}", mCardKey, Mathf.Max(0, (mLevel - 1))));
		int attackCount = int.Parse(data["Value1"]);
		int attackDamage = int.Parse(data["Value2"]);
		StartCoroutine(ThunderLoop(attackCount, attackDamage));
		return true;
	}

	bool ActiveCheck_08(){

		if(csCharacterContainer.GetInstance().GetCharacterContainer(csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_ENEMY).Count <= 0)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Strikes Value1 times at random enemies for Value2 "AP" damage each, 0.1 s apart in scaled
	/// Unity time.
	/// </summary>
	private IEnumerator ThunderLoop(int _attackCount, int _attackDamage)
	{
		// Holds the list returned by the container instead of a copy, and re-checks its count
		// before each strike.
		List<csCharacterBase> enemyList = csCharacterContainer.GetInstance().GetCharacterContainer(csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_ENEMY);
		csObjectPoolController poolController = csPlayGameController.GetInstance().mObjectPoolController;
		for(int i = 0; i < _attackCount; ++i)
		{
			if(enemyList.Count <= 0)
			{
				break;
			}
			int index = Random.Range(0, enemyList.Count);
			csEffectBase effect = poolController.GetDisableObject<csEffectBase>("FX_Thunderstorm");
			if(effect != null)
			{
				effect.ShowEffect(enemyList[index].mTransform.position, 5f);
			}
			
			AudioController.Play("Skill_Thunder");
			
			// When Hit returns false, the same enemy is also stunned.
			if(!enemyList[index].Hit(_attackDamage, "AP", null, csStaticValue.DAMAGEFONTTYPE.DAMAGETYPE_DEFAULTATTACK))
			{
				enemyList[index].Stun();
			}
			yield return new WaitForSeconds(0.1f);
		}
	}
#endregion
#region Action09_수리공
	private bool CardAction_09(bool _isAutoMode)
	{
		// In auto mode it refuses while the castle is at full HP; a manual play heals even then.
		if(_isAutoMode && 1f <= csPlayGameController.GetInstance().mTopUIBase.mCastleHP.GetHpRatio())
		{
			return false;
		}
		Dictionary<string, string> data = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Spell_Card, string.Format("{0}_{1:00}", mCardKey, Mathf.Max(0, (mLevel - 1))));
		int healPercent = int.Parse(data["Value1"]);
		csPlayGameController.GetInstance().HealCastleHP_Percent(healPercent);
		csEffectBase effect = csPlayGameController.GetInstance().mObjectPoolController.GetDisableObject<csEffectBase>("FX_Emergency_Repair");
		// The effect is placed at a fixed world position rather than at any tile.
		effect.ShowEffect(new Vector3(-6.948f, 3.36f, 0f), 5f);
		return true;
	}

	bool ActiveCheck_09(){
		
		if(1f <= csPlayGameController.GetInstance().mTopUIBase.mCastleHP.GetHpRatio())
		{
			return false;
		}
		return true;
	}
#endregion
#region Action 10_Grenade
	/// <summary>
	/// Without a tile, it centres the blast on a random enemy's first tile, then damages enemies in
	/// range by Value1.
	/// </summary>
	bool CardAction_10 (csTile _tile)
	{
		if(_tile == null)
		{
			List<csCharacterBase> enemyList = csCharacterContainer.GetInstance().GetCharacterContainer(csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_ENEMY);
			if(enemyList.Count <= 0){ return false; }

			csCharacterBase character = enemyList[UnityEngine.Random.Range(0, enemyList.Count)];
			//타일 존재 유무 체크
			if(character.mTile.Count <= 0){ return false; }

			_tile = character.mTile[0]; 
		}

		if(_tile != null)
		{
			AudioController.Play ("Basic_SuperNova");
			csEffectBase effect = csPlayGameController.GetInstance ().mObjectPoolController.GetDisableObject<csEffectBase> ("FX_Explosion");
			if(effect != null)
			{
				effect.ShowEffect(_tile.mTransform.position, 5f);
			}

			List<csTile> tileList = csPlayGameController.GetInstance().mTileController.GetRangeTile(_tile, mRange);
			// This list is shared by all tiles in range, so each character is hit at most once
			// per cast.
			List<csCharacterBase> hitCharacterList = new List<csCharacterBase>();
			foreach(csTile _currTile in tileList)
			{
				// The row does not depend on the tile, so every pass of the loop reads the same
				// Value1.
				Dictionary<string, string> data = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Spell_Card, string.Format("{0}_{1:00}", mCardKey, Mathf.Max(0, (mLevel - 1))));
				int damageOfMaxHp = int.Parse(data["Value1"]);

				List<csCharacterBase> characterInTile = _currTile.GetCharacterList((int)csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_ENEMY);

				foreach(csCharacterBase character  in characterInTile)
				{
					// Dead or already-hit enemies are skipped, so an enemy spanning several tiles
					// in range takes damage once.
					if(character != null && character.mIsAlive == true && hitCharacterList.Contains(character) == false)
					{
						hitCharacterList.Add(character);
						character.Hit(damageOfMaxHp, "AP", null, csStaticValue.DAMAGEFONTTYPE.DAMAGETYPE_DEFAULTATTACK);
					}
				}
			}

			return true;
		}
		return false;
	}

	/// <summary>
	/// Same target test as CardAction_10: at least one enemy exists and the chosen one occupies a
	/// tile.
	/// </summary>
	bool ActiveCheck_10()
	{
		List<csCharacterBase> enemyList = csCharacterContainer.GetInstance().GetCharacterContainer(csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_ENEMY);
		if(enemyList.Count <= 0)
		{
			return false;
		}
		csCharacterBase character = enemyList[UnityEngine.Random.Range(0, enemyList.Count)];

		//타일 존재 유무 체크
		if(character.mTile.Count <= 0)
		{
			return false;
		}
		return true;
	}
#endregion

	/// <summary>
	/// Opens the card detail panel with the current key and the stored level, which may still be -1
	/// if no level was set.
	/// </summary>
	public void ButttonActionDetail()
	{
		csPlayGameController.GetInstance().mCardDetail.ShowCardDetail(mCardKey, mLevel);
	}

}
