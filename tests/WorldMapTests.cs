/*
 * Plays the world map through the full Player. Each test starts from a first guest login and goes
 * through the Dungeon and World buttons, then checks screen dumps and values written to the save.
 * Play seeds every save with a finished tutorial, grass best wave 15 and a level-1 Hero_031; the
 * space-separated key=value pairs each test passes override or add to these. Screens are read by
 * splitting Output on "> show", so screens[n] is the dump of the nth show and what follows it.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

// World map jobs W1-W7. The save is written before launch in the game's own format (PlayerPrefs.json holding
// csPlayerSecure): a player past the tutorial with the progress the job needs (grass wave 15 opens the map).
public class WorldMapTests
{
	/// <summary>
	/// The four-second wait after the World button gives the map scene time to load before the
	/// test's own commands run.
	/// </summary>
	static readonly string[] Enter = PlayerSession.FirstLogin("Walker")
		.Concat(new[] { "click csMainGameController.ButtonActionDungeon", "wait 1", "click csPopupDungeon.ButtonActionWorld", "wait 4" }).ToArray();

	static PlayerSession Play(string _save, params string[] _commands)
	{
		// WithSave applies the test's _save pairs over these base values before the file is
		// written.
		PlayerSession session = PlayerSession.WithSave(new Dictionary<string, string> { { "Claer_Tutorial", "Y" }, { "BestWave_STAGETYPE_GRASS", "15" }, { "Hero_031_Level", "1" } }, _save);
		session.Run(Enter.Concat(_commands).ToArray());
		return session;
	}

	/// <summary>
	/// Refusal messages are checked as this toast path plus the quoted message text.
	/// </summary>
	const string Toast = "GameController/mPopupController/mToastController/mMessageText = ";
	const string Field0 = "click csWorldMapFieldItem[0].ButtonActionShowSubDungeonPopup";
	const string Join0 = "click csPopupWorldmapField_SubDungeonItem[0].ButtonActionJoinSubDungeon";
	const string Siege = "click csPopupWorldmapField.ButtonActionShowInfinityWatingRoom";
	const string Book = "click csWorldMapController.ButtonActionExam_Book";

	[Fact]
	public void W1_EnterShowsCountersAndGrassFieldThenBackToLobby()
	{
		PlayerSession s = Play("", "show", Field0, "wait 0.5", "show", "click csPopupWorldmapField.ButtonActionEscape", "click csWorldMapController.ButtonActionBack", "wait 3", "show");
		// Only output from the map scene onward is searched, so login and lobby screens cannot
		// satisfy the checks.
		string map = s.Output.Substring(s.Output.IndexOf("scene: SceneWorldMap"));
		Assert.Contains("mExamRestCountText_Book = \"1 / 1\"", map);
		Assert.Contains("mClearTicketText = \"x 0\"", map);
		Assert.Contains("WorldmapFieldPopup/mFieldNameText = \"Grassland_1\"", map);
		Assert.Contains("scene: SceneMain", s.LastScreen());
		// Opening the grass field is recorded in the save under this key, with the spelling the
		// game uses.
		Assert.Equal("Y", s.Saved("IsOpenFiled_STAGETYPE_GRASS"));
	}

	[Fact]
	public void W2_WalksToTheNextSubDungeonAndSwitchesField()
	{
		// With the three sub-dungeons of the first field cleared, Right moves on to the second
		// grass field.
		PlayerSession s = Play("IsClearSubDungeon_0_0=Y IsClearSubDungeon_1_0=Y IsClearSubDungeon_2_0=Y", Field0, "wait 0.5", "click csPopupWorldmapField.ButtonActionRight", "show",
			"click csPopupWorldmapField.ButtonActionLeft", "click csPopupWorldmapField_SubDungeonItem[2].ButtonActionJoinSubDungeon", "wait 0.5", "show", "wait 1", "show");
		string[] screens = s.Output.Split("> show");
		Assert.Contains("mFieldNameText = \"Grassland_2\"", screens[1]);
		Assert.Contains("WorldmapFieldPopup/mRendererBase/Hero_031_UI(Clone)/mAnimator = Walk", screens[2]);
		// Half a second after the join, the hero is still walking and the waiting room is not open
		// yet.
		Assert.DoesNotContain("SubDungeonWaitingRoomPopup", screens[2]);
		// One more second later the waiting room is open and shows its reward.
		Assert.Contains("SubDungeonWaitingRoomPopup/mRewardTypeText = \"+300\"", s.LastScreen());
		// The saved index is checked after joining item [2] of the first field.
		Assert.Equal("2", s.Saved("LastWorldMapFieldIndex_STAGETYPE_GRASS"));
	}

	[Fact]
	public void W3_SubDungeonStartsTheBattle()
	{
		PlayerSession s = Play("TeamHeroList_SubDungeon_0=Hero_031", Field0, "wait 0.5", Join0, "wait 0.5",
			"click csSubDungeonWaitingRoomPopup.ButtonActionStartSubDungeon", "click csPopupHeroSelect.ButtonActionStart", "wait 3", "show");
		Assert.Contains("scene: ScenePlayGame", s.LastScreen());
		Assert.Equal("SubDungeon", s.Saved("PlayGameMode"));
		// Starting the battle writes the play mode and the field's resist value to the save.
		Assert.Equal("5", s.Saved("FieldResist_AD"));
	}

	[Fact]
	public void W4_SweepSpendsATicketForGold()
	{
		PlayerSession s = Play("IsClearSubDungeon_0_0=Y SubDungeonClearTicket=1", Field0, "wait 0.5", Join0, "wait 0.5",
			"click csSubDungeonWaitingRoomPopup.ButtonActionClear", "wait 0.5", "show");
		// One ticket is spent on the sweep: tickets go from 1 to 0 and gold from 0 to 50.
		Assert.Contains("GetRewardPopup/mDescText = \"Gold x50\"", s.LastScreen());
		Assert.Equal("0", s.Saved("SubDungeonClearTicket"));
		Assert.Equal("50", s.Saved("PLAYER_GOLD"));
	}

	[Fact]
	public void W5_SiegeResetCostsGemsAndStartGoesToBattle()
	{
		PlayerSession s = Play("TeamHeroList_Infinity_0=Hero_031 PLAYER_GEM=60 InfinityClearStage_STAGETYPE_GRASS=4", Field0, "wait 0.5",
			Siege, "wait 0.5", "show", "click csPopupInfinityWaitingRoom.ButtonActionShowResetPopup",
			"click csPopupInfinityWaitingRoom.ButtonActionReset_Ok", "show", "click csPopupInfinityWaitingRoom.ButtonActionStartInfiniteMode", "wait 3", "show");
		// With stage 4 cleared, the siege shows wave 5 before the reset.
		Assert.Contains("SiegePopup/mCurrentWaveText = \"5\"", s.Output);
		Assert.Contains("SiegePopup/mHeroBase/Hero_031_UI(Clone)/mAnimator = Idle", s.Output);
		// After the reset is confirmed, the second dump shows wave 1.
		Assert.Contains("SiegePopup/mCurrentWaveText = \"1\"", s.Output.Split("> show")[2]);
		Assert.Contains("scene: ScenePlayGame", s.LastScreen());
		// The reset costs 50 gems: 60 − 50 = 10.
		Assert.Equal("10", s.Saved("PLAYER_GEM"));
		Assert.Equal("Infinity", s.Saved("PlayGameMode"));

		// A second run without a reset and without gems starts the siege directly.
		s = Play("TeamHeroList_Infinity_0=Hero_031 InfinityClearStage_STAGETYPE_GRASS=4", Field0, "wait 0.5", Siege, "wait 0.5",
			"click csPopupInfinityWaitingRoom.ButtonActionStartInfiniteMode", "wait 3");
		// Starting from cleared stage 4 without a reset saves siege data at wave 4.
		Assert.Contains("\"Wave\":4,", s.Saved("SiegeSavedData"));
	}

	[Fact]
	public void W6_ExamSweepBuyRetryAndEnter()
	{
		// The ticket sweep uses the exam's only attempt, a gem retry is bought, and the third
		// click enters with the team.
		PlayerSession s = Play("IsClearSubDungeon_2_1=Y SubDungeonClearTicket=1 PLAYER_GEM=60 TeamHeroList_Book_1_0=Hero_031", Book, "wait 0.5",
			"click csPopupDungeonExamInfo.ButtonActionEnterDungeon_Ticket", "click csPopupShopNew_AskPopup.ButtonActionOK", "show",
			"click csPopupDungeonExamInfo.ButtonActionEnterDungeon", "click csPopupShopNew_AskPopup.ButtonActionOK", "show",
			"click csPopupDungeonExamInfo.ButtonActionEnterDungeon", "click csPopupHouse_CheckPopup.ButtonActionOK", "click csPopupHeroSelect.ButtonActionStart", "wait 3", "show");
		// The sweep leaves no attempts: 0 of 1.
		Assert.Contains("mExamRestCountText_Book = \"0 / 1\"", s.Output);
		// Buying the retry uses one of two recharges.
		Assert.Contains("mEnableRechargeText = \"1 / 2\"", s.Output);
		Assert.Contains("scene: ScenePlayGame", s.LastScreen());
		Assert.Equal("0", s.Saved("SubDungeonClearTicket"));
		// The retry costs 50 gems: 60 − 50 = 10.
		Assert.Equal("10", s.Saved("PLAYER_GEM"));
		Assert.Equal("Book_1", s.Saved("PlayGameMode"));
		// The attempt count is 1 after the sweep, the bought retry and the entry.
		Assert.Equal("1", s.Saved("Current_Stage_TryCount_Book"));
	}

	[Fact]
	public void W7_DevResetClearsExamCounters()
	{
		// The dev button resets the Mimic counters from 0 of 1 remaining back to 1 of 1, and the
		// charge count to 0.
		PlayerSession s = Play("Current_Stage_TryCount_Mimic=1 Current_Stage_ChargeCount_Mimic=2", "show", "click csWorldMapController.ButtonActionTest", "show");
		Assert.Contains("mExamRestCountText_Mimic = \"0 / 1\"", s.Output);
		Assert.Contains("mExamRestCountText_Mimic = \"1 / 1\"", s.LastScreen());
		Assert.Equal("0", s.Saved("Current_Stage_ChargeCount_Mimic"));
	}

	[Fact]
	public void WorldMapNeedsGrassWave15()
	{
		// With a best wave of 14, one below 15, the World button leaves the player in the lobby.
		PlayerSession s = Play("BestWave_STAGETYPE_GRASS=14", "show");
		Assert.Contains("scene: SceneMain", s.LastScreen());
	}

	[Fact]
	public void LockedFieldsStagesAndExamsAreRefused()
	{
		PlayerSession s = Play("", "click csWorldMapFieldItem[2].ButtonActionShowSubDungeonPopup", "show", "click csWorldMapController.ButtonActionExam_Mimic", "show",
			Field0, "wait 0.5", "click csPopupWorldmapField.ButtonActionRight", "show", "click csPopupWorldmapField_SubDungeonItem[1].ButtonActionJoinSubDungeon", "show");
		string[] screens = s.Output.Split("> show");
		// Field [2] is locked in the seeded progress.
		Assert.Contains(Toast + "\"This field is still locked.\"", screens[1]);
		// The Mimic exam needs the last sub-dungeon of Desert 4 to be cleared.
		Assert.Contains(Toast + "\"Clear the last sub-dungeon of Desert 4 first.\"", screens[2]);
		Assert.Contains(Toast + "\"This field is still locked.\"", screens[3]);
		// Sub-dungeon [1] is refused because [0] is not cleared, and no waiting room opens.
		Assert.Contains(Toast + "\"Clear the previous stage first.\"", screens[4]);
		Assert.DoesNotContain("SubDungeonWaitingRoomPopup", screens[4]);
	}

	[Fact]
	public void MissingTicketsGemsAndTeamAreRefused()
	{
		// 30 gems are fewer than the 50 a retry costs; stage 1 of the exam is locked; the Infinity
		// team is empty; and no clear ticket is held.
		PlayerSession s = Play("IsClearSubDungeon_0_0=Y IsClearSubDungeon_2_1=Y Current_Stage_TryCount_Book=1 PLAYER_GEM=30",
			Book, "wait 0.5", "click csPopupDungeonExamInfo.ButtonActionEnterDungeon", "click csPopupShopNew_AskPopup.ButtonActionOK", "show",
			"click csPopupDungeonExamInfo.ButtonActionArrow 1", "click csPopupDungeonExamInfo.ButtonActionEnterDungeon", "show", "click csPopupDungeonExamInfo.ButtonActionEscape",
			Field0, "wait 0.5", Siege, "wait 0.5", "click csPopupInfinityWaitingRoom.ButtonActionStartInfiniteMode", "show",
			"click csPopupInfinityWaitingRoom.CloseObject", Join0, "wait 0.5",
			"click csSubDungeonWaitingRoomPopup.ButtonActionClear", "show");
		string[] screens = s.Output.Split("> show");
		Assert.Contains(Toast + "\"Not enough gems.\"", screens[1]);
		Assert.Contains(Toast + "\"Clear the previous stage first.\"", screens[2]);
		Assert.Contains(Toast + "\"Add a hero to the team first.\"", screens[3]);
		Assert.Contains(Toast + "\"Not enough clear tickets.\"", screens[4]);
		// The refused retry leaves the 30 gems untouched.
		Assert.Equal("30", s.Saved("PLAYER_GEM"));
	}
}
