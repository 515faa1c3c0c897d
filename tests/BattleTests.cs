/*
 * Drives whole battles through a PlayerSession, which takes scripted commands (waits, clicks on
 * named controller methods, key presses and shows) and records the printed screens and the saved
 * values. The first two tests start from a fresh session and go through the first login and the
 * guided Prologue battle into the siege. The others seed a save past the tutorial with Play and
 * enter a siege, world map, exam or league battle from the lobby. Command lists are shared arrays
 * joined in order, so the summons in sFight and the waits around them set when each wave ends.
 * Piece i of the output split on "> show" is what followed the i-th show.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

// The battle scene reached as a player reaches it: the first run's guided battle (Prologue), then the siege.
public class BattleTests
{
	/// <summary>
	/// The commands of a first login with the nickname Hero1, which the guide's last message greets
	/// by name.
	/// </summary>
	static readonly string[] sToPrologue = PlayerSession.FirstLogin("Hero1");

	// Summon the main hero, move it onto the second monster's row, lay a stone with the spell card, as the guide asks.
	static readonly string[] sTutorial =
	{
		"click csPopupHelper.ButtonActionNext", "wait 4", "click csPopupHelper.ButtonActionNext", "wait 1",
		"click csMyEventTrigger.OnPointerDown null", "click csTouchController.TouchTile 13", "wait 40",
		"click csPopupHelper.ButtonActionNext", "click csMyEventTrigger.OnPointerDown null", "click csTouchController.MoveHero 13 35", "wait 40",
		"click csPopupHelper.ButtonActionNext", "click csPopupHelper.ButtonActionNext", "wait 1",
		"click Button@mTutoBackground.OnPointerClick null", "wait 1",
		"click csMyEventTrigger@mCardItemBase(Clone)(Clone).OnPointerDown null", "click csTouchController.TouchTile 20", "wait 2", "show",
		"click csPopupHelper.ButtonActionNext", "wait 5",
	};

	/// <summary>
	/// Flattens the command arrays into one list, keeping their order; an empty part adds nothing.
	/// </summary>
	static string[] Join(params string[][] _parts)
	{
		return _parts.SelectMany(_p => _p).ToArray();
	}

	[Fact]
	public void GuidedFirstBattleTeachesSummonMoveAndSpellThenStartsTheSiege()
	{
		PlayerSession session = new PlayerSession();
		// The two shows sit before and after the guided battle, so the output holds the Prologue
		// scene first and the siege scene as the last screen.
		session.Run(Join(sToPrologue, new[] { "show" }, sTutorial, new[] { "show" }));
		Assert.Contains("scene: Prologue", session.Output);
		Assert.Contains("mTopUIBase/mIngameHeroCountText = \"1/6\"", session.Output);
		Assert.Contains("PopupHelper/mMessageText = \"Good luck, Hero1!\"", session.Output);
		Assert.Contains("mCardItemBase(Clone)/mCoolTimeText", session.Output);
		Assert.Contains("scene: ScenePlayGame", session.LastScreen());
		// After the guided battle, the save names the infinite siege as the mode being played.
		Assert.Equal("Infinity", session.Saved("PlayGameMode"));
		Assert.Equal("", session.Saved("IsFirstGameOver"));
	}

	[Fact]
	public void SiegeLostWhenTheCastleFallsAndTheLobbyShowsItsReward()
	{
		PlayerSession session = new PlayerSession();
		// Hero_031 is summoned twice, on tiles 13 and 24, and then the castle defence info is
		// opened and shown. The 300 seconds that follow, with that lone hero, end in the loss
		// popup with the castle at 0.
		session.Run(Join(sToPrologue, sTutorial, new[]
		{
			"click csTouchController.SummonHero Hero_031 13", "click csTouchController.SummonHero Hero_031 24", "wait 1", "click csCastleHP.ButtonActionCastleDefInfo", "show",
			"wait 300", "show", "click csPopupResult.ButtonActionSkipWave", "click csPopupResult_SkipWave.ButtonActionMinus",
			"click csPopupResult_SkipWave.ButtonActionMinus", "click csPopupResult_SkipWave.ButtonActionMinus", "show", "click csPopupResult_SkipWave.ButtonActionClose",
			"click csPopupResult.ButtonActionHome", "show", "click csPopupResult.ButtonActionReturn_OK", "wait 8", "show",
		}));
		Assert.Contains("mIngameHeroCountText = \"1/6\"", session.Output);
		// The second summon of the same hero leaves the count at 1/6, and no screen ever shows
		// 2/6.
		Assert.DoesNotContain("mIngameHeroCountText = \"2/6\"", session.Output);
		Assert.Contains("shown popup: PopupLose", session.Output);
		Assert.Contains("mCastleHP/mHPText = \"0 / 1,000\"", session.Output);
		// Five shows make pieces 1 to 5. They come after the defence info click, after the loss,
		// after three clicks on minus in the skip popup, after Home, and back in the lobby eight
		// seconds after the return.
		string[] screens = session.Output.Split("> show");
		// Right after the click the defence panel is not yet printed. It appears in the screen
		// shown after the loss, at 10%.
		Assert.DoesNotContain("mCastleHP/mDefBase", screens[1]);
		Assert.Contains("mCastleHP/mDefBase/mDefText = \"10%\"", screens[2]);
		Assert.Contains("mSkipWavePopupController/mTitleText = \"Skip Waves\"", session.Output);
		Assert.Contains("mSkipWavePopupController/mSliderText = \"17 WAVE\"", session.Output);
		Assert.Contains("mHomePopup/mFieldNameText", session.Output);
		string screen = session.LastScreen();
		Assert.Contains("scene: SceneMain", screen);
		Assert.Contains("shown popup: PopupShowReward", screen);
		Assert.Contains("\"IsGameOver\":true", session.Saved("SiegeSavedData"));
		// The lost siege counts as one play.
		Assert.Equal("1", session.Saved("PlayCount_Siege"));
	}

	// A player past the tutorial with five heroes in the siege team (written before launch: the team popup is another area),
	// who enters the grass siege from the lobby; the heroes are laid on the hero area's front column as mana comes.
	static readonly string[] sToSiege = { "wait 6", "click csLoginController.ButtonActoinLoginGuest", "wait 2", "click csLoginController.ButtonActionStart", "wait 2",
		"input csLoginController.mInputField Fighter", "click csLoginController.ButtonActionInputNickname", "wait 5",
		"click csMainGameController.ButtonActionDungeon", "wait 1", "click csPopupDungeon.ButtonActionSiege", "wait 1",
		"click csPopupSiege.ButtonActionSelectField 0", "wait 1", "click csPopupHeroSelect.ButtonActionStart", "wait 5" };
	/// <summary>
	/// Summons four heroes on tiles 25, 14, 36 and 3, waiting 2, 8, 5 and 5 seconds before each
	/// one. The whole list takes 20 seconds of game time.
	/// </summary>
	static readonly string[] sFight = { "wait 2", "click csTouchController.SummonHero Hero_002 25", "wait 8", "click csTouchController.SummonHero Hero_003 14",
		"wait 5", "click csTouchController.SummonHero Hero_031 36", "wait 5", "click csTouchController.SummonHero Hero_001 3" };

	/// <summary>
	/// Seeds the save with a main hero, five level-1 heroes and the siege team, and adds the test's
	/// own key=value entries from _save. It then runs _enter, the way in from the lobby, followed
	/// by _commands.
	/// </summary>
	static PlayerSession Play(string _save, string[] _enter, params string[] _commands)
	{
		PlayerSession session = PlayerSession.WithSave(new Dictionary<string, string> { { "Claer_Tutorial", "Y" }, { "MainHero", "Hero_031" },
			{ "Hero_031_Level", "1" }, { "Hero_001_Level", "1" }, { "Hero_002_Level", "1" }, { "Hero_003_Level", "1" }, { "Hero_030_Level", "1" },
			{ "TeamHeroList_Infinity_0", "Hero_031:Hero_002:Hero_003:Hero_001:Hero_030" } }, _save);
		session.Run(Join(_enter, _commands));
		return session;
	}

	/// <summary>
	/// Adds 30 seconds after the last summon and then a show. Entered with sToSiege, which has no
	/// show, that show is piece 1 and finds the first wave won and the reward popup open. The
	/// commands in _then follow.
	/// </summary>
	static string[] WaveOne(params string[] _then)
	{
		return Join(sFight, new[] { "wait 30", "show" }, _then);
	}

	[Fact]
	public void B20_B13_B16_B10_WaveWonVictoryRewardCardWealthThenNextDayAndTheHomePopupShowsItsHonor()
	{
		// Reward slot 0 is the Treasure Box. Taking it opens the wealth popup (show 2), closing
		// that starts day 2 (show 3), and Home from the top bar followed by the result popup's
		// Home gives show 4.
		PlayerSession s = Play("", sToSiege, WaveOne("click csPopupSelectRewardCard_Item[0].ButtonActionSelectCard", "wait 1.5", "show",
			"click csPopupIngameGetWealth.ButtonActionClose", "wait 1", "show", "click csTopUI.ButtonActionHome", "click csPopupResult.ButtonActionHome", "show"));
		string[] screens = s.Output.Split("> show");
		Assert.Contains("shown popup: PopupSelectReward", screens[1]);
		Assert.Contains("mItemList_0/mCardNameText = \"Treasure Box\"", screens[1]);
		Assert.Contains("PopupGetWealth/mItemCountText = \"X1\"", screens[2]);
		Assert.Contains("mnextWaveUIText = \"DAY 2\"", screens[3]);
		// Winning wave 1 records it as the grass field's best wave.
		Assert.Equal("1", s.Saved("BestWave_STAGETYPE_GRASS"));
		Assert.Contains("\"Wealth\":[{", s.Saved("SiegeSavedData"));
		Assert.Contains("PopupPause_Infinite/mHomePopup/mRewardText_Honor = \"1\"", screens[4]);
	}

	[Fact]
	public void B14_NewHeroCardLevelsUpTheHeroInHand()
	{
		// Slot 1 is a new hero card for a hero already in hand, so its popup shows that hero
		// rising to level 2 and is gone by day 2.
		PlayerSession s = Play("", sToSiege, WaveOne("click csPopupSelectRewardCard_Item[1].ButtonActionSelectCard", "wait 1.5", "show",
			"click csPopupIngameGetHero.ButtonActionClose", "wait 1", "show"));
		Assert.Contains("PopupHeroGain/mHeroNameText_LevelUp = \"<color=#ffba00>LV 2</color> Ria\"", s.Output);
		Assert.Contains("mnextWaveUIText = \"DAY 2\"", s.LastScreen());
		Assert.DoesNotContain("PopupHeroGain", s.LastScreen());
	}

	[Fact]
	public void B12_B27_BuffCardIconAndDetailThenEscapeFromSiege()
	{
		// Slot 2 is an attack buff. Its icon's detail is opened and shown, then Escape leaves the
		// siege mid-battle, and four seconds later the lobby offers to return to it.
		PlayerSession s = Play("", sToSiege, WaveOne("click csPopupSelectRewardCard_Item[2].ButtonActionSelectCard", "wait 1.5",
			"click csIngameBuffIcon[0].ButtonActionShowDetail", "show", "click csBuffDesc.ButtonActionClose", "click csPlayGameController.Escape", "wait 4", "show"));
		Assert.Contains("mBuffIconList_0/mLevelText = \"+1\"", s.Output);
		Assert.Contains("mBuffDescPopup/mBuffDescText = \"Attack of all heroes +10%.\"", s.Output);
		Assert.Contains("scene: SceneMain", s.LastScreen());
		Assert.Contains("shown popup: PopupReturnSiege", s.LastScreen());
		// Leaving this way is saved as a flag, and the siege save keeps the buff that was taken.
		Assert.Equal("Y", s.Saved("IsEscapeFromSiege"));
		Assert.Contains("\"BuffKey\"", s.Saved("SiegeSavedData"));
	}

	[Fact]
	public void B7_B8_B11_B30_B31_HeroInfoSpeedRushCafeAndDevMana()
	{
		// OpenedUrls is a shared list that keeps the links opened by earlier runs, so it is
		// cleared first and the count below covers this test alone.
		Platform.AndroidPlatform.OpenedUrls.Clear();
		// The save sets PlayCount_Siege 1, PTA_Count 3 and a best grass wave of 20, which the
		// speed button needs. The refusal test below gets the wave 20 message without it. TestMana
		// fills the mana to 99 before Hero_002 is summoned and its detail opened. The speed and
		// rush popups are then confirmed and 40 seconds run.
		PlayerSession s = Play("PlayCount_Siege=1 PTA_Count=3 BestWave_STAGETYPE_GRASS=20", sToSiege, "click csPlayGameController.ButtonActionCafe",
			"click csTopUI.ButtonActionTestMana", "click csTouchController.SummonHero Hero_002 25",
			"click csTouchController.TouchTile 25", "click csSelectCharacterItem[0].ButtonActionShowHeroDetail", "wait 0.5", "show", "key Escape",
			"click csPopupIngameCharacterInfo.ButtonActionClose", "click csTopUI.ButtonActionSpeed", "click csPopupSpeed.ButtonActionOK",
			"click csPlayGameController.ButtonActionFastWave", "click csPopupRushMode.ButtonActionOK", "wait 40", "show");
		// Piece 1 is the hero detail screen. Piece 2 comes after 40 seconds of rush at x1.5, when
		// day 2 has begun without the infinite mode's victory popup.
		string[] screens = s.Output.Split("> show");
		Assert.Contains("mMiniHeroInfoController/mNameText = \"Lio\"", screens[1]);
		Assert.Contains("PopupSimpleCharacterInfo/mAttackTypeText = \"Sword/Physical\"", screens[1]);
		Assert.Contains("ManaController/mManaText = \"99\"", screens[1]);
		Assert.Contains("mSpeedText = \"x1.5\"", screens[2]);
		Assert.Contains("mnextWaveUIText = \"DAY 2\"", screens[2]);
		Assert.DoesNotContain("PopupVictory_Infinite", s.Output);
		// PTA_Count has gone from 3 in the save to 2 by the end of the run.
		Assert.Equal("2", s.Saved("PTA_Count"));
		Assert.Equal(2, Platform.AndroidPlatform.OpenedUrls.Count(_url => _url.StartsWith("https://m.cafe.naver.com")));
	}

	[Fact]
	public void AutoPlayRushAndSpeedAreRefusedWithoutTheShopItemOrWave20()
	{
		// The empty save holds neither the shop item nor a best wave, so auto play, rush and speed
		// are each refused with a toast. A show follows each click, two seconds apart.
		PlayerSession s = Play("", sToSiege, "click csPlayGameController.ButtonActionAutoPlay", "show", "wait 2", "click csPlayGameController.ButtonActionFastWave", "show",
			"wait 2", "click csTopUI.ButtonActionSpeed", "show");
		string[] screens = s.Output.Split("> show");
		Assert.Contains("mToastController/mMessageText = \"Unlock this in the shop first.\"", screens[1]);
		Assert.Contains("mToastController/mMessageText = \"Unlock this in the shop first.\"", screens[2]);
		Assert.DoesNotContain("PopupRushMode", screens[2]);
		Assert.Contains("mToastController/mMessageText = \"Reach wave 20 in Grassland to change the speed.\"", screens[3]);
		// The auto button stays in its idle animation after the refusal.
		Assert.Contains("mAutoButtonAnimator = Idle", screens[3]);
	}

	/// <summary>
	/// Take(9) keeps sToSiege up to and including the click on the dungeon button (entries 0 to 8),
	/// so the world map is entered from the dungeon popup instead of the siege.
	/// </summary>
	static readonly string[] sToWorldMap = sToSiege.Take(9).Concat(new[] { "click csPopupDungeon.ButtonActionWorld", "wait 4" }).ToArray();

	[Fact]
	public void B21_SubDungeonWonPaysTheFirstClearAndReturnsToTheWorldMap()
	{
		// The save holds a sub-dungeon team, the sub-dungeon tutorial as done and a best grass
		// wave of 15. Sub-dungeon item 0 of world map field 0 is joined and fought with sFight for
		// 60 seconds.
		PlayerSession s = Play("TeamHeroList_SubDungeon_0=Hero_031:Hero_002:Hero_003:Hero_001 SubDungeonTutorial=Y BestWave_STAGETYPE_GRASS=15", sToWorldMap, Join(new[] {
			"click csWorldMapFieldItem[0].ButtonActionShowSubDungeonPopup", "wait 0.5", "click csPopupWorldmapField_SubDungeonItem[0].ButtonActionJoinSubDungeon", "wait 0.5",
			"click csSubDungeonWaitingRoomPopup.ButtonActionStartSubDungeon", "click csPopupHeroSelect.ButtonActionStart", "wait 5" }, sFight,
			new[] { "wait 60", "show", "click csPopupVictory_SubDugeon.ButtonActionReturn", "wait 5", "show" }));
		Assert.Contains("shown popup: PopupVictory_Sub", s.Output);
		Assert.Contains("PopupVictory_Sub/mRewardText = \"+100\"", s.Output);
		Assert.Contains("PopupVictory_Sub/mRewardSlotList_0/mItemCountText = \"x100\"", s.Output);
		Assert.Contains("PopupVictory_Sub/mRewardSlotList_1/mItemCountText = \"x1\"", s.Output);
		Assert.Contains("scene: SceneWorldMap", s.LastScreen());
		// The first clear's 100 gold is the whole saved gold, and the clear is recorded under
		// IsClearSubDungeon_0_0.
		Assert.Equal("100", s.Saved("PLAYER_GOLD"));
		Assert.Equal("Y", s.Saved("IsClearSubDungeon_0_0"));
	}

	[Fact]
	public void B22_ExamWonPaysTheFirstClearGem()
	{
		// The save holds a team for the book exam, a best grass wave of 15 and
		// IsClearSubDungeon_2_1 set to Y. The exam is entered from the world map, confirmed in the
		// check popup and fought with sFight for 40 seconds.
		PlayerSession s = Play("TeamHeroList_Book_1_0=Hero_031:Hero_002:Hero_003:Hero_001 BestWave_STAGETYPE_GRASS=15 IsClearSubDungeon_2_1=Y", sToWorldMap, Join(new[] {
			"click csWorldMapController.ButtonActionExam_Book", "wait 0.5", "click csPopupDungeonExamInfo.ButtonActionEnterDungeon",
			"click csPopupHouse_CheckPopup.ButtonActionOK", "click csPopupHeroSelect.ButtonActionStart", "wait 5" }, sFight,
			new[] { "wait 40", "show", "click csPopupVictory_Exam.ButtonActionReturn", "wait 5", "show" }));
		Assert.Contains("shown popup: PopupVictory_Exam", s.Output);
		Assert.Contains("PopupVictory_Exam/mRewardContainer_0/mItemCountText = \"x10\"", s.Output);
		Assert.Contains("scene: SceneWorldMap", s.LastScreen());
		// The first exam clear is saved as best stage 1 and pays 10 gems.
		Assert.Equal("1", s.Saved("Current_Best_Stage_Eaxm_Book"));
		Assert.Equal("10", s.Saved("PLAYER_GEM"));
	}

	[Fact]
	public void B23_RankingBattleEndsWhenTheCastleFallsAndShowsItsResult()
	{
		// Only the first nine entries of sToSiege are used, ending in the dungeon popup, where the
		// league button opens the ranking waiting room. With just Hero_002 summoned, 400 seconds
		// run until the castle is at 0.
		PlayerSession s = Play("TeamHeroList_Ranking_0=Hero_031:Hero_002 BestWave_STAGETYPE_GRASS=30", sToSiege.Take(9).ToArray(),
			"click csPopupDungeon.ButtonActionLeague", "wait 1", "click csPopupRankingWaitingRoom.ButtonActionPlayRankingMode", "wait 5",
			"wait 2", "click csTouchController.SummonHero Hero_002 25", "wait 400", "show", "click csPopupVictory_Ranking.ButtonActionReturn", "wait 5", "show");
		Assert.Contains("shown popup: PopupVictory_Ranking", s.Output);
		// The league battle ends with its own victory popup even though the castle has fallen;
		// beyond that, only a saved best score is checked.
		Assert.Contains("mCastleHP/mHPText = \"0 / 1,000\"", s.Output);
		Assert.Contains("scene: SceneMain", s.LastScreen());
		Assert.NotEqual("", s.Saved("BestRankingScore"));
	}

	[Fact]
	public void B29_CombinationPopupListsEachHeroPairWithItsBuff()
	{
		// Opens the hero combination popup from the top bar in a fresh siege and shows it once.
		PlayerSession s = Play("", sToSiege, "click csTopUI.ButtonActionShowCombinedSystemPopup", "wait 1", "show");
		Assert.Contains("mItemList_0/mHeroNameText_1 = \"Ria\"", s.LastScreen());
		Assert.Contains("mItemList_0/mHeroNameText_2 = \"Bran\"", s.LastScreen());
		Assert.Contains("mItemList_1/mBuffText = \"Defense up\"", s.LastScreen());
	}

	// A siege left after wave 4 (written before launch), resumed from the lobby; wave 5 won offers the big-wave jump.
	const string Wave4 = "{\"MainHero\":{\"HeroKey\":\"Hero_031\",\"Level\":1,\"Heart\":2,\"SummonState\":false},\"HeroList\":["
		+ "{\"HeroKey\":\"Hero_002\",\"Level\":1,\"Heart\":2,\"SummonState\":false},{\"HeroKey\":\"Hero_003\",\"Level\":1,\"Heart\":2,\"SummonState\":false},"
		+ "{\"HeroKey\":\"Hero_001\",\"Level\":1,\"Heart\":2,\"SummonState\":false}],\"SpellCardList\":[],\"Buff\":[],\"CastleHp\":983,\"CastleHpLevel\":1,"
		+ "\"CastleDefLevel\":1,\"Mana\":15,\"ManaLevel\":1,\"AddTileCount\":0,\"Wave\":4,\"Reward\":{\"Gold\":{\"Value\":86,\"TempValue\":0},"
		+ "\"Honor\":{\"Value\":1,\"TempValue\":0},\"Wealth\":[],\"Box\":[]},\"FieldType\":\"STAGETYPE_GRASS\",\"IsGameOver\":false}";

	[Fact]
	public void B17_BigWaveOfferAfterWave5JumpsFiveWaves()
	{
		// The siege save is set to the wave 4 JSON above. From the dungeon popup, Escape is
		// pressed and the return prompt confirmed, and sFight fights wave 5. Reward slot 0 is
		// taken and its wealth popup closed, then the big-wave offer is shown and accepted.
		PlayerSession s = Play("SiegeSavedData=" + Wave4, sToSiege.Take(9).ToArray(), Join(new[] { "key Escape", "wait 0.5", "click csPopupReturnSiege.ButtonActionOK",
			"wait 0.5", "click csPopupHeroSelect.ButtonActionStart", "wait 5" }, sFight, new[] { "wait 40", "click csPopupSelectRewardCard_Item[0].ButtonActionSelectCard",
			"wait 1.5", "click csPopupIngameGetWealth.ButtonActionClose", "wait 1.5", "show", "click csPopupBigWave.ButtonActionOK", "wait 1", "show" }));
		Assert.Contains("PopupBigWave/mRestTimeText = \"Next wave in 8 s\"", s.Output);
		// After wave 5 the next day would be 6, and the accepted jump adds five, giving DAY 11.
		Assert.Contains("mnextWaveUIText = \"DAY 11\"", s.LastScreen());
		Assert.Equal("Y", s.Saved("IsTryBigWave"));
		// The best wave saved is 5, the last wave fought, not the day jumped to.
		Assert.Equal("5", s.Saved("BestWave_STAGETYPE_GRASS"));
	}
}
