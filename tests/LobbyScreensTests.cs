/*
 * Drives the lobby's siege, team, lab, shop, resume, league, house and reward screens by typing
 * click, wait, show and quit commands into a PlayerSession, then checks its text transcript and
 * saved keys. Each test builds its session through Play, which seeds a save, puts the guest-login
 * commands from Enter first and splits every command on '|' so that bundled sequences such as
 * Siege expand in place. Output holds every screen dumped by show, in order, LastScreen gives the
 * final one, and Saved reads a key back from the save after the run. A second Run on the same
 * session carries on with that save, which M36 and M37 use to come back through the login screen,
 * and only the league test starts a GameServer and points its sessions at it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameServerStandIn;
using Xunit;

// Lobby jobs M20, M21, M28, M29, M31, M32, M37, M38: a save written before launch for a player past the tutorial (as in
// LobbyHeroDeckTests), the program's start and a guest login; the first-run event banner is marked as seen.
public class LobbyScreensTests
{
	/// <summary>
	/// Shared by every test; Concat in Play builds a new array on each call, so this array is never
	/// altered.
	/// </summary>
	static readonly string[] Enter = PlayerSession.FirstLogin("Keeper");
	const string House = "houseHeroList={\"HeroList\":[{\"HeroKey\":\"Hero_003\"},{\"HeroKey\":\"\"}]}";
	/// <summary>
	/// Two clicks joined by '|', which this file's Play splits into separate commands: the dungeon
	/// popup opens first, then its siege menu.
	/// </summary>
	const string Siege = "click csMainGameController.ButtonActionDungeon|click csPopupDungeon.ButtonActionSiege";

	/// <summary>
	/// Seeds a player past the tutorial with one Infinity team holding Hero_031, 5000 gems and a
	/// best Grassland wave of 35, then passes _save alongside; the tests write _save as
	/// space-separated key=value pairs, and the JSON values they pass hold no spaces.
	/// </summary>
	static PlayerSession Play(string _save, params string[] _commands)
	{
		PlayerSession session = PlayerSession.WithSave(new Dictionary<string, string> { { "Claer_Tutorial", "Y" }, { "MainHero", "Hero_031" }, { "Hero_031_Level", "1" },
			{ "TeamHeroList_Infinity_0", "Hero_031" }, { "TeamModeList", "Infinity" }, { "PLAYER_GEM", "5000" }, { "BestWave_STAGETYPE_GRASS", "35" },
			{ "GetFirstShow_Shop_TinaPopup", "Y" } }, _save);
		// SelectMany flattens each split, so one argument can stand for several commands; the
		// login from Enter always runs before them.
		session.Run(Enter.Concat(_commands.SelectMany(c => c.Split('|'))).ToArray());
		return session;
	}

	[Fact]
	public void M31_SiegeMenuShowsBestWavesThenTheChosenFieldStartsTheBattle()
	{
		// With the seeded best wave of 35, field 0 shows 35 and field 1 shows LOCK; starting from
		// field 0 and waiting 3 lands in ScenePlayGame with Infinity saved as the mode.
		PlayerSession s = Play("", Siege, "show", "click csPopupSiege.ButtonActionSelectField 0", "show", "click csPopupHeroSelect.ButtonActionStart", "wait 3", "show");
		Assert.Contains("PopupSiege/mBestWaveTextList_0 = \"35\"", s.Output);
		Assert.Contains("PopupSiege/mBestWaveTextList_1 = \"LOCK\"", s.Output);
		Assert.Contains("PopupHeroSelect/mFieldNameText = \"Grassland\"", s.Output);
		Assert.Contains("scene: ScenePlayGame", s.LastScreen());
		Assert.Equal("Infinity", s.Saved("PlayGameMode"));
	}

	[Fact]
	public void M28_TeamWindowPutsAHouseHeroInTheSecondTeamAndLocksIt()
	{
		// Next team moves to the second team (index 1, shown as "2 team"), so picking the second
		// house hero, Hero_003, fills TeamHeroList_Infinity_1 while team 0 keeps the seeded
		// Hero_031; the lock toggle adds that hero to LockedHeroList, and closing the team window
		// goes back to the hero select popup.
		PlayerSession s = Play("Hero_001_Level=1 Hero_003_Level=1 houseHeroList={\"HeroList\":[{\"HeroKey\":\"Hero_001\"},{\"HeroKey\":\"Hero_003\"}]}", Siege, "click csPopupSiege.ButtonActionSelectField 0",
			"click csPopupHeroSelect.ButtonActionTeam", "click csPopupSelectTeam_Item.ButtonActionClick", "click csPopupTeam.ButtonActionNextTeam", "click csPopupTeam.ShowBottomPopup",
			"click csPopupSelectTeam_Item[1].ButtonActionClick", "click csPopupSelectTeam_Item[1].ToggleActionLockSlot true", "show", "click csPopupTeam.CloseObject", "show");
		Assert.Contains("PopupTeam/mCurrentTeamText = \"2 team\"", s.Output);
		Assert.Contains("PopupTeam/mTeamCountText = \"1/5\"", s.Output);
		Assert.Contains("PopupTeam/mSelectedHeroContainer_0/mHeroBase/mLevelText = \"LV 1\"", s.Output);
		Assert.Contains("shown popup: PopupHeroSelect", s.LastScreen());
		Assert.Equal("Hero_031", s.Saved("TeamHeroList_Infinity_0"));
		Assert.Equal("Hero_003", s.Saved("TeamHeroList_Infinity_1"));
		Assert.Equal("1", s.Saved("CurrentUsingTeamIndex"));
		Assert.Equal("[\"Hero_003\"]", s.Saved("LockedHeroList"));
	}

	[Fact]
	public void M29_LabIsBuiltStaffedAndItsBuffRaised()
	{
		// Starting from 3000 gold, the lab upgrade plus one gold buff level-up leave the gold text
		// at 0. Lab item index 1 is saved under Lab_02, and the two SelectHero clicks fill slots 0
		// and 1 in order, so Hero_031 ends up in Lab_02_0_Hero.
		PlayerSession s = Play("PLAYER_GOLD=3000 Hero_003_Level=1", "click csMainGameController.ButtonActionLabField_Enter", "click csLabFieldItem[1].ButtonActionLabFieldItem",
			"click csPopupLab.ButtonActionUpgrade", "click csLabButton@mLabFieldItemList_1.ButtonActionShowSetHeroPopup", "click csPopupLab.SelectHero Hero_031",
			"click csPopupLab.SelectHero Hero_003", "show", "click csPopupLab.ButtonActionClose", "click csLabButton@mLabFieldItemList_1.ButtonActionShowFunctionPopup",
			"click csPopupLab_Buff.ButtonActionLevelUp_Gold", "show");
		Assert.Contains("PopupLab/mHeroSlotTextList_1 = \"Mina\"", s.Output);
		Assert.Contains("mBuffPopupController/mNameText = \"<Color=#ffba00>LV 1</color> Old Scrolls\"", s.LastScreen());
		Assert.Contains("LabFieldController/mGoldText = \"0\"", s.LastScreen());
		Assert.Equal("1", s.Saved("Lab_02_Level"));
		Assert.Equal("Hero_031", s.Saved("Lab_02_0_Hero"));
		Assert.Equal("1", s.Saved("Func_03_Level"));
	}

	[Fact]
	public void M32_ShopSellsGoldForGemsAndAKeyForGold_PackageAndLimitedTabsShow()
	{
		// Gems fall from the seeded 5000 to 4,600, so the gold pouch at cell 3 costs 400 gems;
		// gold ends at its starting 40000 while one silver key is saved, so in these expectations
		// the pouch's gold and the key's gold price are equal.
		PlayerSession s = Play("PLAYER_GOLD=40000", "click csMainGameController.ButtonActionShop", "click csPopupShopNew.ToggleActionCash true",
			"click csPopupShop_CellItem[3].ButtonActionCashTypeBuy", "show", "click csPopupShop_BuyPopup.ButtonActionOK",
			"click csPopupShop_CellItem[5].ButtonActionCashTypeBuy", "click csPopupShop_BuyPopup.ButtonActionOK", "show");
		Assert.Contains("mBuyPopup/mTitleText = \"Pouch of Gold\"", s.Output);
		Assert.Contains("PopupShopNew/mGemText = \"4,600\"", s.LastScreen());
		Assert.Equal("40000", s.Saved("PLAYER_GOLD"));
		Assert.Equal("1", s.Saved("PLAYER_KEY_SILVER"));

		// the buff popup's shop link opens the package tab; then the limited tab
		s = Play("", "click csMainGameController.ButtonActionDungeon", "click csPopupDungeon.ButtonActionBuff", "click csPopupBuff.ButtonActionShowShop", "wait 1", "show",
			"click csPopupShopNew.ToggleActionLimit true", "wait 1", "show");
		Assert.Contains("mProudct_EveryType/CalenderImage/DateText = \"7 DAY\"", s.Output);
		Assert.Contains("mTitleTypeCustomName = \"Ranker Pack\"", s.LastScreen());
	}

	[Fact]
	public void M37_SiegeLeftUnfinishedIsOfferedAtTheNextStartAndResumes()
	{
		// The battle is left with quit after 30 seconds; the next Run on the same save waits out
		// the title, logs in as guest and presses start. There the unfinished-battle popup offers
		// the siege, and OK leads through hero select back into the battle on the Grassland field.
		PlayerSession s = Play("", Siege, "click csPopupSiege.ButtonActionSelectField 0", "click csPopupHeroSelect.ButtonActionStart", "wait 30", "quit");
		s.Run("wait 6", "click csLoginController.ButtonActoinLoginGuest", "wait 2", "click csLoginController.ButtonActionStart", "wait 5", "show",
			"click csPopupReturnSiege.ButtonActionOK", "click csPopupHeroSelect.ButtonActionStart", "wait 3", "show");
		Assert.Contains("PopupReturnSiege/mTitleText = \"Unfinished Battle\"", s.Output);
		Assert.Contains("scene: ScenePlayGame", s.LastScreen());
		Assert.Equal("STAGETYPE_GRASS", s.Saved("CurrentField"));
	}

	[Fact]
	public void M36_LeagueWaitingRoomShowsMyTierAndMatchingStartsTheRankingBattle()
	{
		// a rival waits in the league's lobby of the same server: matching pairs the two, and after a relaunch the
		// scoreboard opened from the lobby lists both
		string repo = AppContext.BaseDirectory;
		// Climbs from the test binaries to the folder holding Game.sln to reach its data folder.
		// TrimEnd is needed because BaseDirectory ends with a separator, and GetDirectoryName
		// would otherwise only strip that separator instead of going up. If no Game.sln lies
		// above, the walk ends in null and Path.Combine throws.
		while (!File.Exists(Path.Combine(repo, "Game.sln")))
			repo = Path.GetDirectoryName(repo.TrimEnd(Path.DirectorySeparatorChar));
		using GameServer server = GameServer.Start(Path.Combine(repo, "data"));
		string[] league = { "click csMainGameController.ButtonActionDungeon", "click csPopupDungeon.ButtonActionLeague" };
		// Each call builds a fresh save without gems or team mode, points the session at the
		// shared server before running it, and starts ranking matching; _wait is how long that
		// session stays in matching before its final show.
		PlayerSession Join(string _nick, string _wait)
		{
			PlayerSession session = PlayerSession.WithSave(new Dictionary<string, string> { { "Claer_Tutorial", "Y" }, { "MainHero", "Hero_031" }, { "Hero_031_Level", "1" },
				{ "TeamHeroList_Infinity_0", "Hero_031" }, { "BestWave_STAGETYPE_GRASS", "35" }, { "GetFirstShow_Shop_TinaPopup", "Y" } });
			session.ServerUrl = server.Url;
			session.Run(PlayerSession.FirstLogin(_nick).Concat(league).Concat(new[] { "show", "click csPopupRankingWaitingRoom.ButtonActionStartRankingMode", "wait " + _wait, "show" }).ToArray());
			return session;
		}
		// Sessions run one after another, so the first session's matching request has already been
		// made when the second session starts.
		Join("Rival", "1");
		PlayerSession s = Join("Keeper", "5");
		Assert.Contains("RankingWaitingRoomPopup/mScoreText = \"0 P\"", s.Output);
		Assert.Contains("scene: ScenePlayGame", s.LastScreen());
		Assert.Equal("Ranking", s.Saved("PlayGameMode"));
		Assert.Equal("0", s.Saved("BestRankingScore"));
		// Same session again: the login and league clicks run a second time, and the score board
		// opened from the waiting room lists the first session's player in row 0 and this player
		// in row 1.
		s.Run(new[] { "wait 6", "click csLoginController.ButtonActoinLoginGuest", "wait 5" }.Concat(league).Concat(new[] { "click csPopupRankingWaitingRoom.ButtonActionShowScore", "wait 1", "show" }).ToArray());
		Assert.Contains("ScoreBoardPopup/mItemArray_0/mUserNicknameText = \"Rival\"", s.LastScreen());
		Assert.Contains("ScoreBoardPopup/mItemArray_1/mUserNicknameText = \"Keeper\"", s.LastScreen());

		// the world ranking lists the ranked players under the player's own row
		s = Play("", "click csMainGameController.ButtonActionDungeon", "click csPopupDungeon.ButtonActionLeague", "click csPopupRankingWaitingRoom.ShowWorldRanking",
			"wait 2", "show");
		// This Play session sets no ServerUrl; the check looks for the player's own name in a
		// cloned row of the world ranking list.
		Assert.Contains("WorldRankingListPopup/mScrollView/itemPrefab(Clone)/mUserNameText = \"Keeper\"", s.LastScreen());
	}

	[Fact]
	public void M20_HouseTicketFromTheInventoryHousesAnOwnedHero()
	{
		// The only item is the house ticket Item_35, so SelectItem 0 picks it; with two house
		// slots, composing moves Hero_003 into the first entry of houseHeroList.
		PlayerSession s = Play("Item_35=1 Hero_003_Level=1 HouseSlotCount=2", "click csMainGameController.ButtonActionInventory", "click csPopupInventory.SelectItem 0",
			"click csPopupInventory.ButtonActionUse", "click csPopupRegisterHouseSlot_Cell.ButtonActionClick", "click csPopupRegisterHouseSlot.ButtonActionCompose", "show");
		Assert.Contains("mMessageText = \"The hero moved in.\"", s.LastScreen());
		Assert.StartsWith("{\"HeroList\":[{\"HeroKey\":\"Hero_003\"}", s.Saved("houseHeroList"));
	}

	[Fact]
	public void M21_FinishedSiegeShowsFriendshipGrantsItsItemThenTheHouse()
	{
		// A finished siege (IsGameOver true) with the reward flag set to Infinity opens the reward
		// flow at the first show. Escaping it shows friendship, which is saved as 20 from the
		// seeded 120, and tapping its background grants the Training Sword (Eq_001_Level 1) before
		// the house popup opens.
		PlayerSession s = Play("SiegeSavedData={\"FieldType\":\"STAGETYPE_GRASS\",\"IsGameOver\":true,\"HeroList\":[],\"SpellCardList\":[]} IsShowRewardPopup=Infinity "
			+ "Hero_031_Friendship=120 Hero_031_Friendship_Temp=30", "show", "click csPopupShowReward.ButtonActionEscape", "show",
			"click csShowReward_FriendShip.ButtonActionClickBackground", "show");
		Assert.Contains("mHeroContainer_0/mFriendshipValueText = \"20/100\"", s.Output);
		Assert.Contains("mShowItemDesc = \"<Color=#FFD200FF>Training Sword</color>", s.Output);
		Assert.Contains("popup: csPopupHouse", s.LastScreen());
		Assert.Equal("1", s.Saved("Eq_001_Level"));
		Assert.Equal("20", s.Saved("Hero_031_Friendship"));
	}

	[Fact]
	public void M38_AfterABattleWithNoRewardTheLobbyAsksForAReview()
	{
		// With Ranking as the reward flag and no siege save, the first show holds the ask popup.
		// Its button closes it, stores N under PlayerReview_Moved and hands the Android platform a
		// market link as its latest URL.
		PlayerSession s = Play("IsShowRewardPopup=Ranking", "show", "click csPopupAskReview.ButtonActionReview", "show");
		Assert.Contains("shown popup: PopupAskReview", s.Output);
		Assert.DoesNotContain("PopupAskReview", s.LastScreen());
		Assert.Equal("N", s.Saved("PlayerReview_Moved"));
		Assert.StartsWith("market://details?id=", Platform.AndroidPlatform.OpenedUrls[Platform.AndroidPlatform.OpenedUrls.Count - 1]);
	}

	[Fact]
	public void RefusedWhenFieldLockedGoldOrGemsShortOrNoFreeHouseSlot()
	{
		// Four refusals in one session, each followed by show: field 1 needs wave 40 against the
		// seeded 35, the lab upgrade needs more than 500 gold, the gold pouch needs more than 5
		// gems so its buy popup never opens, and Item_35 cannot be used with zero house slots.
		PlayerSession s = Play("PLAYER_GOLD=500 PLAYER_GEM=5 Item_35=1 HouseSlotCount=0", Siege, "click csPopupSiege.ButtonActionSelectField 1", "show",
			"click csPopupSiege.ButtonActionClose", "click csPopupDungeon.ButtonActionEscape",
			"click csMainGameController.ButtonActionLabField_Enter", "click csLabFieldItem[1].ButtonActionLabFieldItem", "click csPopupLab.ButtonActionUpgrade", "show",
			"click csPopupLab.ButtonActionClose", "click csMainGameController.ButtonActionShop", "click csPopupShopNew.ToggleActionCash true",
			"click csPopupShop_CellItem[3].ButtonActionCashTypeBuy", "show", "click csPopupShopNew.ButtonActionEscape",
			"click csMainGameController.ButtonActionInventory", "click csPopupInventory.SelectItem 0", "click csPopupInventory.ButtonActionUse",
			"click csPopupRegisterHouseSlot_Cell.ButtonActionClick", "click csPopupRegisterHouseSlot.ButtonActionCompose", "show");
		// Splitting on the echoed "> show" leaves the transcript before the first show at index 0,
		// so screens[1] through screens[4] are the four dumps in order.
		string[] screens = s.Output.Split("> show");
		Assert.Contains("mMessageText = \"Reach wave 40 in Grassland first.\"", screens[1]);
		Assert.Contains("mMessageText = \"Not enough gold.\"", screens[2]);
		Assert.DoesNotContain("mBuyPopup/mTitleText", screens[3]);
		Assert.Contains("mMessageText = \"Not enough free slots.\"", screens[4]);
		// Nothing was spent or stored: the lab key is empty, gems are still 5 and the house list
		// begins with an empty hero key.
		Assert.Equal("", s.Saved("Lab_02_Level"));
		Assert.Equal("5", s.Saved("PLAYER_GEM"));
		Assert.StartsWith("{\"HeroList\":[{\"HeroKey\":\"\"}", s.Saved("houseHeroList"));
	}
}
