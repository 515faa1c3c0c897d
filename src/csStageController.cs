/*
 * Runs one battle from setup to result. Start reads the mode and field from player storage,
 * resumes or builds the in-game JSON (mIngameInfo), initialises the play controllers from it and
 * saves it back, then hands over to the tutorial or to the "ShowUI_Start" event after INTRO_TIME.
 * StartGame and OnNextStage spawn a wave: GetWaveRows picks the Appear rows, and each row gets a
 * SpawnRowLoop coroutine. CheckWaveClear runs whenever a row finishes or a monster dies, and ends
 * the wave once no rows are spawning and no enemy is left. WaveClear then banks the rewards and,
 * by mode, opens a popup, starts the next stage or pays a sub-dungeon or exam clear.
 * NoticeGameOver stops everything and pays an Infinity siege; SaveIngameInfo copies the live
 * controller state into mIngameInfo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Valvivel.JSON;

/// <summary>
/// Runs a battle of ScenePlayGame in the mode stored as "PlayGameMode" (Infinity, SubDungeon, Ranking,
/// Tutorial_00, Test, or an exam key such as Book_3) on the field "CurrentField". It builds or resumes the
/// in-game JSON (saved as "SiegeSavedData" in Infinity), spawns each wave from the field's Appear table,
/// ends waves when no enemy is left, pays rewards and opens the result popups, and records progress.
/// The intro and "DAY n" banners are animations in the game; here they last INTRO_TIME / DAY_UI_TIME.
/// </summary>
public class csStageController : MonoBehaviour
{
	/// <summary>
	/// Members are parsed from the "CurrentField" string and turned back into storage keys with
	/// ToString (BestWave_, InfinityClearStage_, FieldType), so renaming one changes the keys it
	/// reads and writes. STAGETYPE_END is a sentinel, not a field; Start replaces it with GRASS.
	/// </summary>
	public enum STAGETYPE
	{
		STAGETYPE_GRASS,
		STAGETYPE_DESERT,
		STAGETYPE_SNOWY,
		STAGETYPE_FANTASY,
		STAGETYPE_LAVA,
		STAGETYPE_END
	}

	/// <summary>
	/// Delay before NoticeIntroEnd; DAY_UI_TIME is the delay before NoticeDayUIEnd, which rush mode
	/// shortens to 0.
	/// </summary>
	const float INTRO_TIME = 2f;
	const float DAY_UI_TIME = 2f;
	/// <summary>
	/// Every 10th cleared wave (10, 20, …) the Infinity victory popup is told it is a big wave.
	/// </summary>
	const int BIG_WAVE_INTERVAL = 10;
	/// <summary>
	/// BigWaveCheck offers the jump after cleared waves 5, 10, 15…; taking it calls
	/// StartNextStage(5), which moves the index ahead by 6.
	/// </summary>
	const int BIG_WAVE_HURDLE_INTERVAL = 5;
	const int BIG_WAVE_HURDLE = 5;

	/// <summary>
	/// Indexed by CurrentSubDungeonFieldIndex. It runs parallel to sBaseAppearTable: both hold 14
	/// keys in the same field order, so index i names the same sub-dungeon in each. Keep them
	/// aligned.
	/// </summary>
	public static readonly csGameInfoManager.TABLEKEY[] sBaseInformationTable = {
		csGameInfoManager.TABLEKEY.TABLEKEY_Gress_Base_Information, csGameInfoManager.TABLEKEY.TABLEKEY_Gress_Base_Information1,
		csGameInfoManager.TABLEKEY.TABLEKEY_Desert_Base_Information, csGameInfoManager.TABLEKEY.TABLEKEY_Desert_Base_Information1,
		csGameInfoManager.TABLEKEY.TABLEKEY_Desert_Base_Information2, csGameInfoManager.TABLEKEY.TABLEKEY_Desert_Base_Information3,
		csGameInfoManager.TABLEKEY.TABLEKEY_Snowy_Base_Information, csGameInfoManager.TABLEKEY.TABLEKEY_Snowy_Base_Information1,
		csGameInfoManager.TABLEKEY.TABLEKEY_Snowy_Base_Information2, csGameInfoManager.TABLEKEY.TABLEKEY_Fantasy_Base_Information,
		csGameInfoManager.TABLEKEY.TABLEKEY_Fantasy_Base_Information1, csGameInfoManager.TABLEKEY.TABLEKEY_Lava_Base_Information,
		csGameInfoManager.TABLEKEY.TABLEKEY_Lava_Base_Information1, csGameInfoManager.TABLEKEY.TABLEKEY_Lava_Base_Information2 };
	/// <summary>
	/// Read by GetWaveRows for SubDungeon, with the index clamped to this array's own length.
	/// </summary>
	static readonly csGameInfoManager.TABLEKEY[] sBaseAppearTable = {
		csGameInfoManager.TABLEKEY.TABLEKEY_Gress_Base_Appear, csGameInfoManager.TABLEKEY.TABLEKEY_Gress_Base_Appear1,
		csGameInfoManager.TABLEKEY.TABLEKEY_Desert_Base_Appear, csGameInfoManager.TABLEKEY.TABLEKEY_Desert_Base_Appear1,
		csGameInfoManager.TABLEKEY.TABLEKEY_Desert_Base_Appear2, csGameInfoManager.TABLEKEY.TABLEKEY_Desert_Base_Appear3,
		csGameInfoManager.TABLEKEY.TABLEKEY_Snowy_Base_Appear, csGameInfoManager.TABLEKEY.TABLEKEY_Snowy_Base_Appear1,
		csGameInfoManager.TABLEKEY.TABLEKEY_Snowy_Base_Appear2, csGameInfoManager.TABLEKEY.TABLEKEY_Fantasy_Base_Appear,
		csGameInfoManager.TABLEKEY.TABLEKEY_Fantasy_Base_Appear1, csGameInfoManager.TABLEKEY.TABLEKEY_Lava_Base_Appear,
		csGameInfoManager.TABLEKEY.TABLEKEY_Lava_Base_Appear1, csGameInfoManager.TABLEKEY.TABLEKEY_Lava_Base_Appear2 };

	/// <summary>
	/// Only a default; Start always overwrites it.
	/// </summary>
	string mGameMode = "Infinity";
	STAGETYPE mFieldType = STAGETYPE.STAGETYPE_GRASS;
	/// <summary>
	/// The run's state: heroes, cards, castle, mana, tiles, wave, rewards and friendship counters.
	/// In Infinity it is the object stored as "SiegeSavedData".
	/// </summary>
	JSONObject mIngameInfo;
	/// <summary>
	/// Zero-based. The UI and clear records use mWaveIndex + 1.
	/// </summary>
	int mWaveIndex;
	/// <summary>
	/// Number of SpawnRowLoop coroutines still running. A wave cannot end while it is above 0.
	/// </summary>
	int mSpawningCount;
	/// <summary>
	/// True from SpawnWave until CheckWaveClear ends the wave. It stops WaveClear from running
	/// twice and makes BigWaveCheck and StartNextStage ignore calls during a wave.
	/// </summary>
	bool mIsWaveRunning;
	/// <summary>
	/// Set by NoticeGameOver, ClearSubDungeon and ClearExam. Once set, no wave spawns or advances.
	/// </summary>
	bool mIsGameOver;
	/// <summary>
	/// Toggled by SetIsFastWaveMode. In Infinity it skips the victory popup and the big-wave offer,
	/// and it shows the day banner with no delay.
	/// </summary>
	bool mIsRushMode;
	/// <summary>
	/// 0, 1 or 2, meaning time scale x1, x1.5 or x2 (see SetSpeedState).
	/// </summary>
	int mSpeedState;
	int mUseCardCount;

	/// <summary>
	/// Unknown values, including STAGETYPE_END, give an empty string.
	/// </summary>
	public static string ConvertFieldKey(STAGETYPE _stageType)
	{
		switch (_stageType)
		{
			case STAGETYPE.STAGETYPE_GRASS: return "Gress_League";
			case STAGETYPE.STAGETYPE_DESERT: return "Desert_League";
			case STAGETYPE.STAGETYPE_SNOWY: return "Snowy_League";
			case STAGETYPE.STAGETYPE_FANTASY: return "Fantasy_League";
			case STAGETYPE.STAGETYPE_LAVA: return "Lava_League";
			default: return string.Empty;
		}
	}

	public static csGameInfoManager.TABLEKEY GetInfinityWaveInitInfoTableKey(STAGETYPE _stageType)
	{
		return csGameInfoManager.GetInfinityWaveInitInfoTableKey(_stageType);
	}

	/// <summary>
	/// Builds a TABLEKEY name from the field. DESERT with "_Castle_Appear" gives "Desert_League" →
	/// "Desert" → TABLEKEY_Desert_Castle_Appear, and GRASS gives "Gress". Enum.Parse throws if no
	/// member has that name.
	/// </summary>
	static csGameInfoManager.TABLEKEY GetFieldTableKey(STAGETYPE _stageType, string _suffix)
	{
		string name = ConvertFieldKey(_stageType).Replace("_League", string.Empty);
		return (csGameInfoManager.TABLEKEY)Enum.Parse(typeof(csGameInfoManager.TABLEKEY), "TABLEKEY_" + name + _suffix);
	}

	#region getters
	public string GetGameMode() { return mGameMode; }
	public STAGETYPE GetFieldType() { return mFieldType; }
	public int GetWaveIndex() { return mWaveIndex; }
	public JSONObject GetIngameInfo() { return mIngameInfo; }
	public bool IsGameOver() { return mIsGameOver; }
	public bool IsRushMode() { return mIsRushMode; }

	/// <summary>
	/// Any mode with a row in Exam_Information counts as an exam. The table is queried on every
	/// call.
	/// </summary>
	public bool IsExamMode()
	{
		return csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Exam_Information, mGameMode) != null;
	}

	/// <summary>The field's resistance ("AD" armour, "AP" magic) that the waiting room stored before the battle.</summary>
	public float GetFieldResist(string _attackType)
	{
		// The stored counts are whole numbers converted to float. Any other attack type resists 0.
		switch (_attackType)
		{
			case "AD": return csCashItemInfoManager.GetInstance().GetItemCount("FieldResist_AD").IntValue();
			case "AP": return csCashItemInfoManager.GetInstance().GetItemCount("FieldResist_AP").IntValue();
		}
		return 0f;
	}
	#endregion

	void Start()
	{
		string mode = csPlayerSecure.GetInstance().GetString("PlayGameMode");
		// An empty stored value falls back to Infinity, and on the next line to GRASS.
		mGameMode = mode == string.Empty ? "Infinity" : mode;
		string field = csPlayerSecure.GetInstance().GetString("CurrentField");
		mFieldType = field == string.Empty ? STAGETYPE.STAGETYPE_GRASS : csStaticValue.ParseEnum<STAGETYPE>(field);
		// A field of END would make GetFieldTableKey build a name with no field in it.
		if (mFieldType == STAGETYPE.STAGETYPE_END)
		{
			mFieldType = STAGETYPE.STAGETYPE_GRASS;
		}

		// Must run before mWaveIndex and the controllers are read from it, because an Infinity run
		// may be resumed here.
		mIngameInfo = LoadOrCreateIngameInfo();
		// an exam battle spends the exam's try (Book_3 -> Current_Stage_TryCount_Book), as its sweep does
		if (IsExamMode())
		{
			csCashItemInfoManager.GetInstance().AddItemCount("Current_Stage_TryCount_" + mGameMode.Split('_')[0], 1);
		}
		// A fresh Infinity run starts at the field's InfinityClearStage_ count. After clearing 12
		// waves, the index is 12 and the banner shows wave 13.
		mWaveIndex = (int)mIngameInfo.GetField("Wave").n;

		csPlayGameController playGameController = csPlayGameController.GetInstance();
		playGameController.mTopUIBase.Init(mIngameInfo, mGameMode, mFieldType);
		playGameController.mTopUIBase.RefreshPlayInfoUI(mGameMode);
		playGameController.mCharacterSelectController.Init(mIngameInfo);
		// Max(1) turns a stored ManaLevel of 0 into level 1.
		playGameController.mManaController.Init(mIngameInfo.GetField("Mana").n, Mathf.Max(1, (int)mIngameInfo.GetField("ManaLevel").n));
		playGameController.SetCardBuffInfo(mIngameInfo.GetField("Buff"));
		// Re-enables the extra tiles of a resumed run. SaveIngameInfo stores them as enabled tiles
		// beyond 16.
		for (int i = 0; i < (int)mIngameInfo.GetField("AddTileCount").n; ++i)
		{
			playGameController.mTileController.AddNewEnableTile();
		}
		// Writes the initialised state straight back. For a new Infinity run this stores a save
		// with IsGameOver false, so a restart resumes it instead of counting another
		// PlayCount_Siege.
		SaveIngameInfo();

		// Invoked by name. NoticeGameOver's CancelInvoke drops it if the battle ends first.
		Invoke("NoticeIntroEnd", INTRO_TIME);
	}

	/// <summary>What the intro animation's "ShowUI_Start" event does; the guided first battle starts the tutorial instead.</summary>
	void NoticeIntroEnd()
	{
		// The tutorial component is optional. Without it every mode takes the normal path.
		csTutorialController_PlayGame tutorialController = csPlayGameController.GetInstance().GetComponent<csTutorialController_PlayGame>();
		if (mGameMode == "Tutorial_00" && tutorialController)
		{
			List<csSelectCardItem> cardItemList = csPlayGameController.GetInstance().mCharacterSelectController.mCardItemList;
			// The first card's button becomes the one the tutorial points at. With no cards it is
			// left unset.
			if (cardItemList.Count > 0)
			{
				tutorialController.mSpellCardButtonObject = cardItemList[0].gameObject;
			}
			tutorialController.SiegeTutorial_00_00();
			return;
		}
		// The sub-dungeon tutorial keeps starting until "SubDungeonTutorial" is "Y"; this class
		// never sets that flag.
		if (mGameMode == "SubDungeon" && tutorialController && csPlayerSecure.GetInstance().GetString("SubDungeonTutorial") != "Y")
		{
			tutorialController.SiegeTutorial_04_00();
			return;
		}
		csPlayGameController.GetInstance().Listener("ShowUI_Start");
	}

	/// <summary>
	/// Scheduled by StartNextStage after the day banner is shown.
	/// </summary>
	void NoticeDayUIEnd()
	{
		csPlayGameController.GetInstance().Listener("ShowUI_Day");
	}

	#region in-game info
	/// <summary>
	/// A save is resumed only when it exists, is not over and belongs to the current field.
	/// Anything else builds a new run, and only a new Infinity run adds to PlayCount_Siege.
	/// Non-Infinity modes always start fresh.
	/// </summary>
	JSONObject LoadOrCreateIngameInfo()
	{
		if (mGameMode == "Infinity")
		{
			JSONObject saved = csPlayerSecure.GetInstance().GetJsonObject("SiegeSavedData");
			if (saved && saved.GetField("IsGameOver") && !saved.GetField("IsGameOver").b && saved.GetField("FieldType") && saved.GetField("FieldType").str == mFieldType.ToString())
			{
				return saved;
			}
			csCashItemInfoManager.GetInstance().AddItemCount("PlayCount_Siege", 1);
		}

		JSONObject info = new JSONObject(JSONObject.Type.OBJECT);
		string mainHeroKey = csPlayerSecure.GetInstance().GetString("MainHero");
		// Tutorial_00 borrows the Infinity team. If no main hero is stored, the team's first hero
		// becomes the main hero.
		List<string> teamList = csHeroInfoManager.GetTeamHeroKeyList(mGameMode == "Tutorial_00" ? "Infinity" : mGameMode);
		if (mainHeroKey == string.Empty && teamList.Count > 0)
		{
			mainHeroKey = teamList[0];
		}
		info.AddField("MainHero", mainHeroKey == string.Empty ? new JSONObject(JSONObject.Type.OBJECT) : csCharacterSelectController.CreateHeroJsonInfo(mainHeroKey));

		JSONObject heroList = new JSONObject(JSONObject.Type.ARRAY);
		// Seeded with the main hero so it is not repeated in HeroList.
		List<string> addedKeys = new List<string>() { mainHeroKey };
		JSONObject house = csPlayerSecure.GetInstance().GetJsonObject("houseHeroList");
		// In Infinity, house heroes are appended after the team, so team heroes claim the
		// MAX_HERO_COUNT slots first.
		if (mGameMode == "Infinity" && house && house.GetField("HeroList"))
		{
			foreach (JSONObject jo in house.GetField("HeroList").list)
			{
				teamList.Add(jo.GetField("HeroKey").str);
			}
		}
		foreach (string heroKey in teamList)
		{
			// A hero is added only if its key is non-empty, not already added, still under the cap
			// and present in the Hero table. With main A, team [A,B] and house [B,C], HeroList
			// becomes [B,C].
			if (heroKey != string.Empty && !addedKeys.Contains(heroKey) && heroList.Count < csCharacterSelectController.MAX_HERO_COUNT
				&& csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Hero, heroKey) != null)
			{
				addedKeys.Add(heroKey);
				heroList.Add(csCharacterSelectController.CreateHeroJsonInfo(heroKey));
			}
		}
		info.AddField("HeroList", heroList);

		JSONObject spellCardList = new JSONObject(JSONObject.Type.ARRAY);
		JSONObject houseCard = csPlayerSecure.GetInstance().GetJsonObject("houseSpellCardList");
		if (mGameMode == "Infinity" && houseCard && houseCard.GetField("SpellCardList"))
		{
			foreach (JSONObject jo in houseCard.GetField("SpellCardList").list)
			{
				string cardKey = jo.GetField("SpellCardKey").str;
				// Empty keys are skipped and the list stops growing at MAX_SPELLCARD_COUNT.
				// Repeated card keys are each added.
				if (cardKey != string.Empty && spellCardList.Count < csCharacterSelectController.MAX_SPELLCARD_COUNT)
				{
					spellCardList.Add(csCharacterSelectController.CreateSpellCardJsonInfo(cardKey));
				}
			}
		}
		if (mGameMode == "Tutorial_00")
		{
			// the guided battle teaches the spell card that lays a stone on a tile (WaitForUseSpellCard)
			spellCardList.Add(csCharacterSelectController.CreateSpellCardJsonInfo("Re_03"));
		}
		info.AddField("SpellCardList", spellCardList);
		info.AddField("Buff", new JSONObject(JSONObject.Type.ARRAY));
		info.AddField("CastleHp", 0);
		info.AddField("CastleHpLevel", 1);
		info.AddField("CastleDefLevel", 1);
		info.AddField("Mana", 0);
		info.AddField("ManaLevel", 1);
		info.AddField("AddTileCount", 0);
		// Fresh Infinity runs resume the field's wave progress; other modes start at wave index 0.
		info.AddField("Wave", mGameMode == "Infinity" ? csCashItemInfoManager.GetInstance().GetItemCount("InfinityClearStage_" + mFieldType).IntValue() : 0);
		// Gold and Honor hold Value, which is banked over the run, and TempValue, which is this
		// wave's amount. Wealth lists the items paid at game over, and Box lists the boxes that
		// GetRewardJsonObject returns.
		JSONObject reward = new JSONObject(JSONObject.Type.OBJECT);
		reward.AddField("Gold", CreateRewardValue());
		reward.AddField("Honor", CreateRewardValue());
		reward.AddField("Wealth", new JSONObject(JSONObject.Type.ARRAY));
		reward.AddField("Box", new JSONObject(JSONObject.Type.ARRAY));
		info.AddField("Reward", reward);
		// FieldType and IsGameOver are the two fields the resume check compares.
		info.AddField("FieldType", mFieldType.ToString());
		info.AddField("IsGameOver", false);
		return info;
	}

	/// <summary>
	/// Builds a new object on each call, so Gold and Honor never share one.
	/// </summary>
	static JSONObject CreateRewardValue()
	{
		JSONObject value = new JSONObject(JSONObject.Type.OBJECT);
		value.AddField("Value", 0);
		value.AddField("TempValue", 0);
		return value;
	}

	/// <summary>Writes the run's state back into the in-game JSON; in Infinity it is kept as "SiegeSavedData" so the siege can resume.</summary>
	public void SaveIngameInfo()
	{
		// Reads the live controllers, so it must not be called before Start has initialised them.
		csPlayGameController playGameController = csPlayGameController.GetInstance();
		csCastleHP castleHP = playGameController.mTopUIBase.mCastleHP;
		mIngameInfo.SetField("Wave", mWaveIndex);
		mIngameInfo.SetField("CastleHp", castleHP.GetHp());
		// Max(1) keeps stored levels at least 1.
		mIngameInfo.SetField("CastleHpLevel", Mathf.Max(1, castleHP.GetHpLevel()));
		mIngameInfo.SetField("CastleDefLevel", Mathf.Max(1, castleHP.GetDefLevel()));
		mIngameInfo.SetField("Mana", playGameController.mManaController.GetMana());
		mIngameInfo.SetField("ManaLevel", playGameController.mManaController.GetManaLevel());
		// Extra tiles are those enabled beyond the base 16, and the stored number never drops.
		// With 19 enabled and 2 stored it becomes 3; with 15 enabled it stays 2.
		mIngameInfo.SetField("AddTileCount", Mathf.Max((int)mIngameInfo.GetField("AddTileCount").n, playGameController.mTileController.GetEnableTileCount() - 16));
		mIngameInfo.SetField("Buff", csSingleton<csCardBuffManager>.GetInstance().GetCardBuffListJO());
		// Only Infinity persists the run between sessions.
		if (mGameMode == "Infinity")
		{
			csPlayerSecure.GetInstance().SetJsonObject("SiegeSavedData", mIngameInfo);
			// the honor of this siege so far, shown by the home popup (csPopupResult_RewardInfoBase)
			csCashItemInfoManager.GetInstance().SetItemCount(csCashItemInfoManager.CashType.CashType_Badge.ToString() + "_Temp", (int)mIngameInfo.GetField("Reward").GetField("Honor").GetField("Value").n);
		}
	}

	/// <summary>
	/// The Box array that AddWealth fills.
	/// </summary>
	public JSONObject GetRewardJsonObject()
	{
		return mIngameInfo.GetField("Reward").GetField("Box");
	}
	#endregion

	#region waves
	/// <summary>The Appear rows of a wave (columns Monster, Count, Level, Interval); endless modes repeat their table, stronger each round.</summary>
	List<Dictionary<string, string>> GetWaveRows(int _waveIndex, out int _levelBonus, out int _maxWave)
	{
		// Staged modes get no level bonus; only the endless branch sets one.
		_levelBonus = 0;
		csGameInfoManager gameInfoManager = csSingleton<csGameInfoManager>.GetInstance();
		List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();
		// Staged modes return the rows whose Wave equals the one-based wave. _maxWave is set to
		// the highest Wave in the table so WaveClear can detect the last wave. A missing table
		// gives no rows and a _maxWave of 0.
		if (mGameMode == "SubDungeon" || IsExamMode())
		{
			List<Dictionary<string, string>> stageRows;
			if (mGameMode == "SubDungeon")
			{
				// The field index is clamped into the array. A CurrentSubDungeonIndex of 4 selects
				// the rows of "Wave_05".
				int fieldIndex = Mathf.Clamp(csCashItemInfoManager.GetInstance().GetItemCount("CurrentSubDungeonFieldIndex").IntValue(), 0, sBaseAppearTable.Length - 1);
				stageRows = gameInfoManager.GetTableData_ListBase(sBaseAppearTable[fieldIndex], string.Format("Wave_{0:00}", csCashItemInfoManager.GetInstance().GetItemCount("CurrentSubDungeonIndex").IntValue() + 1));
			}
			else
			{
				stageRows = gameInfoManager.GetTableData_ListBase(csGameInfoManager.TABLEKEY.TABLEKEY_Exam_Appear, mGameMode);
			}
			_maxWave = 0;
			if (stageRows != null)
			{
				foreach (Dictionary<string, string> row in stageRows)
				{
					// A Wave cell that is not a number makes int.Parse throw.
					int wave = int.Parse(row["Wave"]);
					_maxWave = Mathf.Max(_maxWave, wave);
					if (wave == _waveIndex + 1)
					{
						rows.Add(row);
					}
				}
			}
			return rows;
		}

		// Endless modes use a table keyed by wave number: Ranking reads the field's League_Appear
		// table, and the others read Castle_Appear.
		Dictionary<string, List<Dictionary<string, string>>> table = gameInfoManager.GetTableDataContainer_ListBase(GetFieldTableKey(mFieldType, mGameMode == "Ranking" ? "_League_Appear" : "_Castle_Appear"));
		_maxWave = 0;
		if (table == null)
		{
			return rows;
		}
		// The largest key is the table's length in waves. Every key must parse as an int.
		foreach (string key in table.Keys)
		{
			_maxWave = Mathf.Max(_maxWave, int.Parse(key));
		}
		if (_maxWave <= 0)
		{
			return rows;
		}
		// The table repeats, with monsters stronger each round. With 30 waves and index 65: round
		// 2, level bonus 60, key "6". Index 29 gives round 0 and key "30".
		int round = _waveIndex / _maxWave;
		_levelBonus = round * _maxWave;
		List<Dictionary<string, string>> waveRows;
		// A missing key leaves the wave empty, so SpawnWave clears it at once.
		if (table.TryGetValue(((_waveIndex % _maxWave) + 1).ToString(), out waveRows))
		{
			rows.AddRange(waveRows);
		}
		// Endless modes report int.MaxValue, so the clearedWave >= maxWave checks in WaveClear
		// never end them.
		_maxWave = int.MaxValue;
		return rows;
	}

	/// <summary>
	/// Ignored after game over. Callers must start a wave only when none is running; mIsWaveRunning
	/// is not checked here.
	/// </summary>
	public void StartGame()
	{
		if (mIsGameOver)
		{
			return;
		}
		SpawnWave();
	}

	public void OnNextStage()
	{
		if (mIsGameOver)
		{
			return;
		}
		SpawnWave();
	}

	void SpawnWave()
	{
		int levelBonus;
		int maxWave;
		List<Dictionary<string, string>> rows = GetWaveRows(mWaveIndex, out levelBonus, out maxWave);
		// Set before the coroutines start so their CheckWaveClear calls are counted.
		mIsWaveRunning = true;
		// The sandglass is charged once per wave, at its start.
		UseSandglass();
		foreach (Dictionary<string, string> row in rows)
		{
			// Each row spawns its count of monsters at the row's Level plus the round bonus.
			// StartCoroutine runs the loop until its first wait, so a row's first monster appears
			// at once.
			StartCoroutine(SpawnRowLoop(row["Monster"], int.Parse(row["Count"]), int.Parse(row["Level"]) + levelBonus, float.Parse(row["Interval"])));
		}
		// With no rows, no coroutine will call CheckWaveClear. Calling it here ends an empty wave
		// if no enemy is alive.
		if (rows.Count == 0)
		{
			CheckWaveClear();
		}
	}

	/// <summary>
	/// The first monster spawns without waiting and the rest follow at _interval. Count 3 with
	/// Interval 2 spawns at 0, 2 and 4 seconds. The loop stops early once the game is over.
	/// </summary>
	IEnumerator SpawnRowLoop(string _monsterKey, int _count, int _level, float _interval)
	{
		++mSpawningCount;
		for (int i = 0; i < _count && !mIsGameOver; ++i)
		{
			if (i > 0 && _interval > 0f)
			{
				yield return new WaitForSeconds(_interval);
			}
			SpawnMonster(_monsterKey, _level);
		}
		// The last row to finish, with no enemies left, ends the wave through CheckWaveClear.
		--mSpawningCount;
		CheckWaveClear();
	}

	public csCharacterBase SpawnMonster(string _monsterKey, int _level)
	{
		// Only Ranking gives score: 10 per level with a minimum of 10, so level 7 scores 70 and
		// level 0 scores 10.
		int score = mGameMode == "Ranking" ? 10 * Mathf.Max(1, _level) : 0;
		csCharacterBase monster = csCharacterFactory.CreateMonsterCharacter(_monsterKey, _level, score);
		// If the factory returns null, nothing is placed or registered.
		if (monster == null)
		{
			return null;
		}
		int sizeY = monster.mPatternControlCom ? monster.mPatternControlCom.mCharacterSizeY : 1;
		// Random.Range's upper bound is exclusive, so the top row is TILECNT_Y - sizeY and a
		// monster sizeY rows tall fits on the grid.
		int row = UnityEngine.Random.Range(0, csStaticValue.TILECNT_Y - sizeY + 1);
		Vector3 position = csPlayGameController.GetInstance().mTileController.GetMonsterSpawnPosition(row, sizeY);
		monster.SummonCharacter(position, Vector3.left, csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_ENEMY);
		// CheckWaveClear counts this enemy container, so a spawned monster holds the wave open
		// until it is removed.
		csCharacterContainer.GetInstance().InsertCharacter(csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_ENEMY, monster);
		return monster;
	}

	/// <summary>A killed monster's gold goes into this wave's reward.</summary>
	public void AddMonsterReward(int _gold)
	{
		// Added to TempValue; WaveClear applies the reward buff and banks it.
		JSONObject gold = mIngameInfo.GetField("Reward").GetField("Gold");
		gold.SetField("TempValue", (int)gold.GetField("TempValue").n + _gold);
	}

	/// <summary>
	/// The wave ends only if the dead monster has already left the enemy container when this runs.
	/// </summary>
	public void NoticeMonsterDie()
	{
		CheckWaveClear();
	}

	void CheckWaveClear()
	{
		// A wave ends only while it is running, the game is not over and every row has finished
		// spawning.
		if (!mIsWaveRunning || mIsGameOver || mSpawningCount > 0)
		{
			return;
		}
		if (csCharacterContainer.GetInstance().GetCharacterContainer(csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_ENEMY).Count > 0)
		{
			return;
		}
		// The flag is cleared before WaveClear so later calls cannot pay the same wave twice.
		mIsWaveRunning = false;
		WaveClear();
	}

	void WaveClear()
	{
		// One-based number of the wave just cleared.
		int clearedWave = mWaveIndex + 1;
		JSONObject reward = mIngameInfo.GetField("Reward");
		JSONObject gold = reward.GetField("Gold");
		JSONObject honor = reward.GetField("Honor");
		// the reward buff bought in csPopupBuff: +50% while its timer runs
		float rewardRate = csSolrofenTimeSyncManager.GetInstance().IsContainsKey_DestTime("Buff_IngameReward") ? 1.5f : 1f;
		// Gold TempValue 33 with the buff becomes ceil(49.5) = 50. Honor is the wave number, so
		// wave 7 gives ceil(10.5) = 11 with the buff and 7 without. Both are then banked into
		// Value; TempValue stays set until StartNextStage zeroes it.
		gold.SetField("TempValue", Mathf.CeilToInt((int)gold.GetField("TempValue").n * rewardRate));
		honor.SetField("TempValue", Mathf.CeilToInt(clearedWave * rewardRate));
		gold.SetField("Value", (int)gold.GetField("Value").n + (int)gold.GetField("TempValue").n);
		honor.SetField("Value", (int)honor.GetField("Value").n + (int)honor.GetField("TempValue").n);
		// Each hero in the party earns one friendship point per cleared wave.
		AddFriendshipTemp();

		int levelBonus;
		int maxWave;
		// Called only to learn maxWave, which marks the last wave of staged modes.
		GetWaveRows(mWaveIndex, out levelBonus, out maxWave);
		csCashItemInfoManager cashItemInfoManager = csCashItemInfoManager.GetInstance();
		switch (mGameMode)
		{
			case "Infinity":
				// The best wave and the next fresh run's starting wave only ever rise.
				if (cashItemInfoManager.GetItemCount("BestWave_" + mFieldType).IntValue() < clearedWave)
				{
					cashItemInfoManager.SetItemCount("BestWave_" + mFieldType, clearedWave);
				}
				if (cashItemInfoManager.GetItemCount("InfinityClearStage_" + mFieldType).IntValue() < clearedWave)
				{
					cashItemInfoManager.SetItemCount("InfinityClearStage_" + mFieldType, clearedWave);
				}
				// Saved before the popup so the banked rewards survive if the player quits here.
				SaveIngameInfo();
				if (mIsRushMode)
				{
					// In rush mode BigWaveCheck makes no offer, so this goes straight to
					// StartNextStage(0).
					BigWaveCheck();
				}
				else
				{
					GetPopupController().ShowPopupVictory_Infinite(reward, clearedWave % BIG_WAVE_INTERVAL == 0);
				}
				break;
			case "SubDungeon":
				// Sub-dungeon waves chain with no popup until the last one.
				if (clearedWave >= maxWave) ClearSubDungeon(); else StartNextStage(0);
				break;
			// Exams finish on their last wave. Ranking and Test run on, and Tutorial_00 does not
			// advance from here.
			default:
				if (IsExamMode() && clearedWave >= maxWave)
				{
					ClearExam();
				}
				else if (mGameMode != "Tutorial_00")
				{
					StartNextStage(0);
				}
				break;
		}
	}

	/// <summary>
	/// Walks hero indices until GetHeroJsonInfo returns null and counts
	/// "&lt;HeroKey&gt;_Friendship_Temp" up from 0 in the run JSON, so a resumed run keeps the
	/// counts.
	/// </summary>
	void AddFriendshipTemp()
	{
		for (int i = 0; csPlayGameController.GetInstance().mCharacterSelectController.GetHeroJsonInfo(i) != null; ++i)
		{
			string key = csPlayGameController.GetInstance().mCharacterSelectController.GetHeroJsonInfo(i).GetField("HeroKey").str + "_Friendship_Temp";
			mIngameInfo.SetField(key, (mIngameInfo.GetField(key) ? (int)mIngameInfo.GetField(key).n : 0) + 1);
		}
	}

	/// <summary>After the wave's rewards: every BIG_WAVE_HURDLE_INTERVAL waves the player may jump BIG_WAVE_HURDLE waves ahead.</summary>
	public void BigWaveCheck()
	{
		// Called with mWaveIndex still on the cleared wave. Index 9 (wave 10) in non-rush Infinity
		// opens the offer; otherwise the next stage starts.
		if (mIsGameOver || mIsWaveRunning)
		{
			return;
		}
		if (mGameMode == "Infinity" && !mIsRushMode && (mWaveIndex + 1) % BIG_WAVE_HURDLE_INTERVAL == 0)
		{
			GetPopupController().ShowPopupBigWave(BIG_WAVE_HURDLE);
			return;
		}
		StartNextStage(0);
	}

	/// <summary>
	/// Ignored during a wave or after game over. A negative hurdle counts as 0. From index 9 with
	/// hurdle 5 the index becomes 15 and the banner shows wave 16.
	/// </summary>
	public void StartNextStage(int _waveHurdle)
	{
		if (mIsGameOver || mIsWaveRunning)
		{
			return;
		}
		// Drops a day-UI event still pending from an earlier call so "ShowUI_Day" fires once.
		CancelInvoke("NoticeDayUIEnd");
		mWaveIndex += 1 + Mathf.Max(0, _waveHurdle);
		// "Y" only when waves were skipped.
		csPlayerSecure.GetInstance().SetString("IsTryBigWave", _waveHurdle > 0 ? "Y" : string.Empty);
		JSONObject reward = mIngameInfo.GetField("Reward");
		// This wave's amounts are already banked, so the next wave starts its TempValue from 0.
		reward.GetField("Gold").SetField("TempValue", 0);
		reward.GetField("Honor").SetField("TempValue", 0);
		SaveIngameInfo();
		csPlayGameController.GetInstance().ShowNextWaveUI(mWaveIndex + 1);
		Invoke("NoticeDayUIEnd", mIsRushMode ? 0f : DAY_UI_TIME);
	}

	public void SetIsFastWaveMode()
	{
		mIsRushMode = !mIsRushMode;
	}
	#endregion

	#region speed
	public int GetRestSandglassCount()
	{
		// The sandglass count is stored as the "PTA_Count" item.
		return csCashItemInfoManager.GetInstance().GetItemCount("PTA_Count").IntValue();
	}

	public int GetSpeedState()
	{
		return mSpeedState;
	}

	/// <summary>true resets to x1; false steps x1 -> x1.5 (-> x2 once bought) -> x1. Returns the new state.</summary>
	public int SetSpeedState(bool _isReset)
	{
		// With no sandglasses, any call returns to x1. Otherwise the state cycles 0→1→0, or
		// 0→1→2→0 once "IsBuySpeedx2" is "Y".
		if (_isReset || GetRestSandglassCount() <= 0)
		{
			mSpeedState = 0;
		}
		else
		{
			int maxState = csPlayerSecure.GetInstance().GetString("IsBuySpeedx2") == "Y" ? 2 : 1;
			mSpeedState = mSpeedState >= maxState ? 0 : mSpeedState + 1;
		}
		csTimeManager.timeScale = mSpeedState == 2 ? 2f : (mSpeedState == 1 ? 1.5f : 1f);
		return mSpeedState;
	}

	/// <summary>A wave played faster than x1 costs one sandglass.</summary>
	void UseSandglass()
	{
		// Waves at x1 are free.
		if (mSpeedState == 0)
		{
			return;
		}
		// With one sandglass left, it is spent and the count reaches 0, so the next check
		// refreshes the top UI. The speed state itself is not changed here.
		if (GetRestSandglassCount() > 0)
		{
			csCashItemInfoManager.GetInstance().SubItemCount("PTA_Count", 1);
			csPTACounter.GetInstance().NoticeRestart();
		}
		if (GetRestSandglassCount() <= 0)
		{
			csPlayGameController.GetInstance().mTopUIBase.RefreshSandglass();
		}
	}
	#endregion

	public void SetUseCard()
	{
		// Counts cards used in this battle.
		++mUseCardCount;
	}

	/// <summary>The WEALTH reward card: a box of the castle's box table for this wave, holding one consumable, shown in a popup.</summary>
	public void AddWealth()
	{
		// Picks the box row whose wave key is the largest one not above the one-based wave. An
		// Icon ending in '3' gives "Box_3". With no table or no qualifying row it stays "Box_1".
		Dictionary<string, Dictionary<string, string>> boxTable = csSingleton<csGameInfoManager>.GetInstance().GetTableDataContainer(GetFieldTableKey(mFieldType, "_Castle_Box"));
		string boxType = "Box_1";
		int boxWave = -1;
		if (boxTable != null)
		{
			foreach (KeyValuePair<string, Dictionary<string, string>> row in boxTable)
			{
				int wave = int.Parse(row.Key);
				if (wave <= mWaveIndex + 1 && wave > boxWave)
				{
					boxWave = wave;
					string icon = row.Value["Icon"];
					boxType = "Box_" + icon.Substring(icon.Length - 1);
				}
			}
		}
		Dictionary<string, Dictionary<string, string>> itemTable = csSingleton<csGameInfoManager>.GetInstance().GetTableDataContainer(csGameInfoManager.TABLEKEY.TABLEKEY_Consumption_Item);
		List<string> itemKeys = new List<string>(itemTable.Keys);
		// Each Consumption_Item key is equally likely; the table must exist and hold at least one
		// key.
		string itemKey = itemKeys[UnityEngine.Random.Range(0, itemKeys.Count)];

		JSONObject reward = mIngameInfo.GetField("Reward");
		JSONObject wealth = new JSONObject(JSONObject.Type.OBJECT);
		wealth.AddField("Key", itemKey);
		wealth.AddField("Count", 1);
		// The Wealth entry is paid at game over by PaySiegeReward; the Box entry is what
		// GetRewardJsonObject exposes.
		reward.GetField("Wealth").Add(wealth);
		JSONObject box = new JSONObject(JSONObject.Type.OBJECT);
		box.AddField("BoxType", boxType);
		box.AddField("ItemKey", itemKey);
		box.AddField("ItemCount", 1);
		reward.GetField("Box").Add(box);
		// Saved at once so a resumed run keeps the item.
		SaveIngameInfo();
		GetPopupController().ShowPopupIngameGetWealth(itemKey, 1);
	}

	#region end of battle
	/// <summary>
	/// The castle fell or the player left. Infinity pays the siege rewards (as csLoginController does for a
	/// siege left unfinished) and marks the save over; Ranking records the score and shows its result.
	/// </summary>
	public void NoticeGameOver()
	{
		// Runs once; later calls return.
		if (mIsGameOver)
		{
			return;
		}
		mIsGameOver = true;
		mIsWaveRunning = false;
		// Stops spawning coroutines and any pending intro or day-UI events.
		StopAllCoroutines();
		CancelInvoke();
		csPlayerSecure playerSecure = csPlayerSecure.GetInstance();
		switch (mGameMode)
		{
			case "Infinity":
			case "Tutorial_00":
				// SaveIngameInfo captures the final state while it is still marked as running. The
				// save is then rewritten below with IsGameOver true, so it will not be resumed.
				SaveIngameInfo();
				mIngameInfo.SetField("IsGameOver", true);
				playerSecure.SetString("IsFirstGameOver", "Y");
				playerSecure.SetString("IsShowRewardPopup", "Infinity");
				playerSecure.SetString("IsShowHousePopup", "Y");
				if (mIngameInfo.GetField("SpellCardList").Count > 0)
				{
					playerSecure.SetString("IsShowSpellCardPopup", "Y");
				}
				PaySiegeReward();
				playerSecure.SetJsonObject("SiegeSavedData", mIngameInfo);
				break;
			case "Ranking":
				// The best ranking score only rises. SubDungeon, exam and Test get no payment
				// here.
				int score = csPlayGameController.GetInstance().mTopUIBase.GetScore();
				if (csCashItemInfoManager.GetInstance().GetItemCount("BestRankingScore").IntValue() < score)
				{
					csCashItemInfoManager.GetInstance().SetItemCount("BestRankingScore", score);
				}
				playerSecure.SetString("IsShowRewardPopup", "Ranking");
				GetPopupController().ShowPopupVictory_Ranking(score, csPlayGameController.GetInstance().GetPlayTime());
				break;
		}
	}

	/// <summary>
	/// Only cleared waves reached Value, so the wave in progress at game over pays nothing.
	/// </summary>
	void PaySiegeReward()
	{
		csCashItemInfoManager cashItemInfoManager = csCashItemInfoManager.GetInstance();
		JSONObject reward = mIngameInfo.GetField("Reward");
		// Honor is raised by the percent from Buff_29 plus the SigeAddHonor count. A Value of 40
		// with 25% pays ceil(40 × 125 × 0.01) = 50. Gold is paid as banked, with its buff already
		// applied per wave.
		float addHonorPercent = csSingleton<csBuffManager>.GetInstance().GetBuffValue("Buff_29") + cashItemInfoManager.GetItemCount("SigeAddHonor").IntValue();
		cashItemInfoManager.AddItemCount(cashItemInfoManager.GetCashStringAtType(csCashItemInfoManager.CashType.CashType_Gold), (int)reward.GetField("Gold").GetField("Value").n);
		cashItemInfoManager.AddItemCount(cashItemInfoManager.GetCashStringAtType(csCashItemInfoManager.CashType.CashType_Badge),
			Mathf.CeilToInt((int)reward.GetField("Honor").GetField("Value").n * (100f + addHonorPercent) * 0.01f));
		foreach (JSONObject item in reward.GetField("Wealth").list)
		{
			cashItemInfoManager.AddItemCount(item.GetField("Key").str, (int)item.GetField("Count").n);
		}
		// Each party hero's temporary friendship is added to the permanent count.
		for (int i = 0; csPlayGameController.GetInstance().mCharacterSelectController.GetHeroJsonInfo(i) != null; ++i)
		{
			string key = csPlayGameController.GetInstance().mCharacterSelectController.GetHeroJsonInfo(i).GetField("HeroKey").str + "_Friendship";
			if (mIngameInfo.GetField(key + "_Temp") && mIngameInfo.GetField(key + "_Temp").n > 0)
			{
				cashItemInfoManager.AddItemCount(key, (int)mIngameInfo.GetField(key + "_Temp").n);
				// the gain the lobby's reward popup (csListItemFriendShip) shows
				cashItemInfoManager.SetItemCount(key + "_Temp", (int)mIngameInfo.GetField(key + "_Temp").n);
			}
		}
	}

	/// <summary>
	/// Sub-dungeon won: the first clear pays the row's Gold/Honor and Fix_Item, a repeat Default_Gold and,
	/// at Repeat_Item_Per %, the Repeat_Item; the stage is marked cleared.
	/// </summary>
	void ClearSubDungeon()
	{
		// Ends the battle so no further wave starts; this mode writes no siege save.
		mIsGameOver = true;
		csCashItemInfoManager cashItemInfoManager = csCashItemInfoManager.GetInstance();
		int stageIndex = cashItemInfoManager.GetItemCount("CurrentSubDungeonIndex").IntValue();
		int fieldIndex = Mathf.Clamp(cashItemInfoManager.GetItemCount("CurrentSubDungeonFieldIndex").IntValue(), 0, sBaseInformationTable.Length - 1);
		string clearKey = string.Format("IsClearSubDungeon_{0}_{1}", stageIndex, fieldIndex);
		// The first clear is tracked per stage and field pair.
		bool isFirstClear = csPlayerSecure.GetInstance().GetString(clearKey) != "Y";
		Dictionary<string, string> info = csSingleton<csGameInfoManager>.GetInstance().GetTableData(sBaseInformationTable[fieldIndex], string.Format("Wave_{0:00}", stageIndex + 1));
		List<KeyValuePair<string, int>> rewardList = new List<KeyValuePair<string, int>>();
		if (info != null)
		{
			if (isFirstClear)
			{
				// A cell holding the text "null" counts as empty.
				if (info["Gold"] != "null") AddReward(rewardList, cashItemInfoManager.GetCashStringAtType(csCashItemInfoManager.CashType.CashType_Gold), int.Parse(info["Gold"]));
				if (info["Honor"] != "null") AddReward(rewardList, cashItemInfoManager.GetCashStringAtType(csCashItemInfoManager.CashType.CashType_Badge), int.Parse(info["Honor"]));
				AddItemReward(rewardList, info["Fix_Item"]);
			}
			else
			{
				if (info["Default_Gold"] != "null") AddReward(rewardList, cashItemInfoManager.GetCashStringAtType(csCashItemInfoManager.CashType.CashType_Gold), int.Parse(info["Default_Gold"]));
				// Range(0,100) is below 30 in 30 of 100 cases, so a Repeat_Item_Per of 30 pays the
				// item 30% of the time.
				if (info["Repeat_Item_Per"] != "null" && UnityEngine.Random.Range(0, 100) < int.Parse(info["Repeat_Item_Per"]))
				{
					AddItemReward(rewardList, info["Repeat_Item"]);
				}
			}
		}
		// The stage is marked cleared even when its info row is missing.
		csPlayerSecure.GetInstance().SetString(clearKey, "Y");
		GetPopupController().ShowPopupVictory_SubDungeon(rewardList);
	}

	static void AddItemReward(List<KeyValuePair<string, int>> _rewardList, string _itemValue)
	{
		// Reads "key:count": "Key:3" pays 3 of Key. The text "null" or a value without a colon
		// pays nothing, and parts after the count are ignored.
		string[] item = _itemValue.Split(':');
		if (_itemValue != "null" && item.Length >= 2)
		{
			AddReward(_rewardList, item[0], int.Parse(item[1]));
		}
	}

	static void AddReward(List<KeyValuePair<string, int>> _rewardList, string _itemKey, int _count)
	{
		// Credits the item at once and records it for the popup; repeated keys stay as separate
		// entries.
		csCashItemInfoManager.GetInstance().AddItemCount(_itemKey, _count);
		_rewardList.Add(new KeyValuePair<string, int>(_itemKey, _count));
	}

	/// <summary>Exam won: First_Gem on the first clear of that step, each Repeat_Reward ("item:count:percent") by its chance.</summary>
	void ClearExam()
	{
		// Ends the battle. The info row exists, because IsExamMode found it.
		mIsGameOver = true;
		csCashItemInfoManager cashItemInfoManager = csCashItemInfoManager.GetInstance();
		Dictionary<string, string> info = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Exam_Information, mGameMode);
		string[] modeKey = mGameMode.Split('_');
		// Book_3 gives step 3 and the best key "Current_Best_Stage_Eaxm_Book".
		int step = int.Parse(modeKey[1]);
		string bestKey = "Current_Best_Stage_Eaxm_" + modeKey[0];
		Dictionary<string, string> rewardDict = new Dictionary<string, string>();
		List<KeyValuePair<string, int>> rewardList = new List<KeyValuePair<string, int>>();
		// First_Gem pays only when the step beats the stored best, so clearing step 2 after step 3
		// pays no gem.
		if (cashItemInfoManager.GetItemCount(bestKey).IntValue() < step)
		{
			cashItemInfoManager.SetItemCount(bestKey, step);
			if (info["First_Gem"] != "null")
			{
				AddReward(rewardList, cashItemInfoManager.GetCashStringAtType(csCashItemInfoManager.CashType.CashType_Gem), int.Parse(info["First_Gem"]));
			}
		}
		// Reads Repeat_Reward1, 2, … and stops at the first missing index. Each reward rolls on
		// its own: "X:2:40" pays 2 X with a 40% chance.
		for (int i = 1; info.ContainsKey("Repeat_Reward" + i); ++i)
		{
			string[] reward = info["Repeat_Reward" + i].Split(':');
			if (reward.Length >= 3 && UnityEngine.Random.Range(0, 100) < int.Parse(reward[2]))
			{
				AddReward(rewardList, reward[0], int.Parse(reward[1]));
			}
		}
		// Merges repeated keys for the popup: X 2 and X 3 become "5".
		foreach (KeyValuePair<string, int> reward in rewardList)
		{
			int count = rewardDict.ContainsKey(reward.Key) ? int.Parse(rewardDict[reward.Key]) : 0;
			rewardDict[reward.Key] = (count + reward.Value).ToString();
		}
		GetPopupController().ShowPopupVictory_Exam(rewardDict);
	}
	#endregion

	csPopupController GetPopupController()
	{
		return csPlayGameController.GetInstance().mPopupController;
	}
}
