/*
 * Covers lobby jobs from the bonus ad to attendance by running command scripts through a
 * PlayerSession seeded as a player past the tutorial with Hero_031 as main hero. Play puts the
 * guest-login commands from Enter first and passes each command as given, without splitting. The
 * test then reads the transcript in Output, the final dump from LastScreen and saved keys through
 * Saved. Several tests split Output on "> show" to check one dump at a time, and some start a
 * second Play with a different seed to cover another branch.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

// Lobby jobs M1-M19. A first run ends in the tutorial battle, so the save is written before launch in the game's own
// format (PlayerPrefs.json holding csPlayerSecure): a player past the tutorial; then the program starts from its first
// scene, logs in as a guest and enters the lobby.
public class LobbyTests
{
	static readonly string[] Enter = PlayerSession.FirstLogin("Lobbyist");

	/// <summary>
	/// The seed holds no team, gem stock or best wave, so tests that need them put them in _save,
	/// as M7 does with BestWave_STAGETYPE_GRASS.
	/// </summary>
	static PlayerSession Play(string _save, params string[] _commands)
	{
		PlayerSession session = PlayerSession.WithSave(new Dictionary<string, string> { { "Claer_Tutorial", "Y" }, { "MainHero", "Hero_031" }, { "Hero_031_Level", "1" },
			{ "GetFirstShow_Shop_TinaPopup", "Y" } }, _save);
		session.Run(Enter.Concat(_commands).ToArray());
		return session;
	}

	/// <summary>
	/// Path of the toast message line in a screen dump; tests append the quoted text they expect.
	/// </summary>
	const string Toast = "mToastController/mMessageText = ";

	[Fact]
	public void M1_M8_BonusAdPaysGoldIntoTheTopBarStartsTheCooldownThenPaysTheNextRow()
	{
		// One claim: press get reward, confirm, wait 2 and dump the screen; the test runs it
		// twice.
		string[] claim = { "click csPopupBonus.ButtonActionGetReward", "click csPopupBonus.ButtonActionCheckPopup true", "wait 2", "show" };
		// The first show dumps the lobby at 100 gold before the bonus popup opens; wait 601
		// between the claims runs past a cooldown whose timer reads 09:5x two seconds after the
		// first claim.
		PlayerSession s = Play("PLAYER_GOLD=100", new[] { "show", "click csMainGameController.ButtonActionBonus" }.Concat(claim).Append("wait 601").Concat(claim).ToArray());
		string[] screens = s.Output.Split("> show");
		// screens[1] is the dump before any claim and screens[2] the one after the first claim;
		// going from 100 to 600 means the first row paid 500 gold.
		Assert.Contains("MainSceneTopUI/mGoldText = \"100\"", screens[1]);
		Assert.Contains("MainSceneTopUI/mGoldText = \"600\"", screens[2]);
		Assert.Contains("PopupBonus/mNextItemCell/mNameText = \"Honor bonus\"", screens[2]);
		Assert.Contains("mGuageTimerText = \"09:5", screens[2]);
		// the claim after the cooldown pays the row shown as next: Honor, then Gem is next
		Assert.Contains("MainSceneTopUI/mBadgeText = \"50\"", s.LastScreen());
		Assert.Contains("PopupBonus/mNextItemCell/mNameText = \"Gem bonus\"", s.LastScreen());
		Assert.Contains("PlayerMovieAD_Bonus", s.Saved("TimeSyncDestTime"));
	}

	[Fact]
	public void M2_FirstVisitShowsTheTinaPackAndTheStoreAnswersUnpaid()
	{
		// The empty value after GetFirstShow_Shop_TinaPopup= replaces the seeded Y, so the event
		// banner opens on entry. Buying from it gets an unpaid answer: the toast reports it, no
		// purchase count is saved, and the flag is set to Y again.
		PlayerSession s = Play("GetFirstShow_Shop_TinaPopup=", "show", "click csPopupEventBanner.ButtonActionBuy", "wait 1", "show");
		Assert.Contains("shown popup: PopupEventBanner", s.Output);
		Assert.Contains("PopupEventBanner/mPriceText = \"₩1,200\"", s.Output);
		Assert.Contains(Toast + "\"The purchase was not completed.\"", s.LastScreen());
		Assert.Equal("Y", s.Saved("GetFirstShow_Shop_TinaPopup"));
		Assert.Equal("", s.Saved("Purchased_Item_InAppCount_Tina_ST"));
	}

	[Fact]
	public void M3_LobbyHeroesTalkAndATapOpensHeroInfo()
	{
		// Enumerable.Repeat hands back the same two-command array eight times, and SelectMany
		// flattens it into 16 commands: eight one-second steps, each followed by a dump, so the
		// balloon and the hero animator can turn up in Output.
		string[] watch = Enumerable.Repeat(new[] { "wait 1", "show" }, 8).SelectMany(c => c).ToArray();
		// The team key puts Hero_031 in the lobby's left hero list, and tapping that lobby hero
		// opens its info popup.
		PlayerSession s = Play("TeamHeroList_Infinity_0=Hero_031 TeamModeList=Infinity", watch.Concat(new[] { "click csLobbyHero.ButtonActionShowHeroInfo", "wait 1", "show" }).ToArray());
		Assert.Matches("mBalloon/mSkillBalloonText = \"Leave it to [A-Za-z]+!\"", s.Output);
		Assert.Contains("HeroMoveController/mLeftHeroList_0/mRenderBase/Hero_031_UI(Clone)/mAnimator", s.Output);
		Assert.Contains("PopupCharacterInfo/mHeroNameText = \"Ria\"", s.LastScreen());
	}

	[Fact]
	public void M4_UnownedHeroIsBoughtFor300Gems_RefusedWhenShort()
	{
		// 350 gems cover one 300-gem hero: lobby hero 3 is bought and shows LV.1 with 50 gems
		// left, then hero 4 is refused and its buy popup stays shown.
		PlayerSession s = Play("PLAYER_GEM=350", "click csLobbyMainHero[3].ButtonActionClickHero", "click csPopupBuyMainHero.ButtonActionLeft", "wait 1", "show",
			"click csLobbyMainHero[4].ButtonActionClickHero", "click csPopupBuyMainHero.ButtonActionLeft", "wait 1", "show");
		Assert.Contains("mLobbyMainHeroList_3/mLevelText = \"LV.1\"", s.LastScreen());
		Assert.Contains("MainSceneTopUI/mGemText = \"50\"", s.LastScreen());
		Assert.Contains("shown popup: PopupBuyMainHero", s.LastScreen());
		Assert.DoesNotContain("mLobbyMainHeroList_4/mLevelText = \"LV.1\"", s.LastScreen());
	}

	[Fact]
	public void M6_StatueFillsAfterItsCycleAndPaysHonorAndGold()
	{
		// Clearing sub-dungeons 0_0 and 1_0 lets the statue fill; wait 901 runs one second past
		// 900 seconds. Claiming moves the stored 100 gold into the top bar, adds 10 to the badge
		// count and resets StatueValue_Gold to 0.
		PlayerSession s = Play("IsClearSubDungeon_0_0=Y IsClearSubDungeon_1_0=Y", "click csMainGameController.ButtonActionStatue", "wait 901", "show",
			"click csPopupStatue.ButtonActionGetReward", "wait 1", "show");
		Assert.Contains("mGetGoldText = \"<color=#e9431f><size=26>100</size></color>", s.Output);
		Assert.Contains("MainSceneTopUI/mGoldText = \"100\"", s.LastScreen());
		Assert.Contains("MainSceneTopUI/mBadgeText = \"10\"", s.LastScreen());
		Assert.Equal("0", s.Saved("StatueValue_Gold"));

		// a cleared stage that yields gold alone fills the statue too
		s = Play("IsClearSubDungeon_0_0=Y", "click csMainGameController.ButtonActionStatue", "wait 901", "show");
		Assert.Contains("mGetGoldText = \"<color=#e9431f><size=26>100</size></color>", s.LastScreen());
	}

	[Fact]
	public void M7_StatueLevelsUpForGold_RefusedBelowTheWaveGate()
	{
		// Without a best wave, the level-up is refused with the wave 10 toast and no price popup
		// appears.
		PlayerSession s = Play("PLAYER_GOLD=1500", "click csMainGameController.ButtonActionStatue", "click csPopupStatue.ButtonActionLevelUp", "wait 0.5", "show");
		Assert.Contains(Toast + "\"Reach wave 10 in Grassland first.\"", s.LastScreen());
		Assert.DoesNotContain("mLevelUpPopupGoldPriceText = \"1,000\"", s.LastScreen());

		// Seeding wave 10 opens the price popup; paying the 1,000 price leaves 1500 − 1000 = 500
		// gold and saves Statue_Level as 1.
		s = Play("PLAYER_GOLD=1500 BestWave_STAGETYPE_GRASS=10", "click csMainGameController.ButtonActionStatue", "click csPopupStatue.ButtonActionLevelUp", "show",
			"click csPopupStatue.ButtonActionLevelUp_Gold", "wait 1", "show");
		Assert.Contains("mLevelUpPopupGoldPriceText = \"1,000\"", s.Output);
		Assert.Contains("MainSceneTopUI/mGoldText = \"500\"", s.LastScreen());
		Assert.Equal("1", s.Saved("Statue_Level"));
	}

	[Fact]
	public void M9_AttendancePaysTodayOnce()
	{
		// Opening the popup already shows today's x3000 and the count is saved as 1, so the later
		// press only gets the toast checked below.
		PlayerSession s = Play("", "click csMainGameController.ButtonActionAttend", "wait 1", "show", "click csPopupEvent_Attend.ButtonActionGetReward", "wait 0.5", "show");
		Assert.Contains("mGetReward_Item_Count = \"x3000\"", s.Output);
		Assert.Contains(Toast + "\"이미 오늘의 보상을 받았습니다.\"", s.LastScreen());
		Assert.Equal("Y", s.Saved("PlayerAttendReward_GET"));
		Assert.Equal("1", s.Saved("PlayerAttendReward_COUNT"));
	}

	[Fact]
	public void M10_PaybackMilestoneIsClaimed()
	{
		// A payback total of 250 is enough for item 1; claiming it opens the get-item popup, puts
		// 200 on the badge count and marks PayBack_Item_Received_1 as Y.
		PlayerSession s = Play("PLAYER_GEM_PAYBACK_TOTAL=250", "click csMainGameController.ButtonActionEventPayback", "wait 1", "show",
			"click csPopupEventPayback_Item[1].ButtonActionGetReward", "wait 1", "show");
		Assert.Contains("mCashCountText = \"250\"", s.Output);
		Assert.Contains("mResetTimerText = \"Resets in 6 days\"", s.Output);
		Assert.Contains("popup: csPopupGetItem", s.LastScreen());
		Assert.Contains("MainSceneTopUI/mBadgeText = \"200\"", s.LastScreen());
		Assert.Equal("Y", s.Saved("PayBack_Item_Received_1"));
	}

	[Fact]
	public void M11_UniqueEventLinksToTheShop()
	{
		// The unique event's shop button opens the shop popup while the event popup stays in the
		// dump.
		PlayerSession s = Play("", "click csMainGameController.ButtonActionEventUnique", "click csPopupEvent_Unique.ButtonActionShop", "wait 1", "show");
		Assert.Contains("shown popup: PopupEvent_Unique", s.LastScreen());
		Assert.Contains("popup: csPopupShopNew", s.LastScreen());
	}

	/// <summary>
	/// Opens the quest popup; used at the start and again after the wait to reopen it.
	/// </summary>
	const string Quest = "click csMainGameController.ButtonActionQuest";

	[Fact]
	public void M12_M13_M14_ScrollQuestStartedThenFinishedIsPaidOnOpen_FinishNowCostsGems_MainQuestBoxOpens()
	{
		// Two scrolls (Item_19) and 100 gems. The first daily quest takes 30 minutes, so wait 1801
		// runs one second past it, and reopening the quest popup pays it into gold, 300 or 500 as
		// the regex allows. The second scroll's quest is finished at once for 30 gems, taking 100
		// down to 70, and both scrolls end up used.
		PlayerSession s = Play("Item_19=2 PLAYER_GEM=100", Quest, "wait 1", "click csPopupQuest.ButtonActionDaily", "click csPopupQuest.ButtonAction_UseNormal",
			"show", "click csPopupQuest_MissionCell[1].ButtonActionQuestStart", "wait 1801", "click csPopupQuest.ButtonActionClose", Quest, "wait 1", "show",
			"click csPopupQuestReward.ButtonActionNext", "click csPopupQuest.ButtonActionDaily", "click csPopupQuest.ButtonAction_UseNormal",
			"click csPopupQuest_MissionCell[1].ButtonActionQuestDone", "click csPopupQuest_Asking.ButtonActionOK", "wait 1", "show");
		Assert.Contains("mStatusText = \"Takes 30 min\"", s.Output);
		Assert.Matches("MainSceneTopUI/mGoldText = \"(300|500)\"", s.Output);
		Assert.Matches("MainSceneTopUI/mGoldText = \"(600|800|1,000)\"", s.LastScreen());
		Assert.Contains("MainSceneTopUI/mGemText = \"70\"", s.LastScreen());
		Assert.Equal("0", s.Saved("Item_19"));

		// the first main quest's reward holds a box, which Next opens
		s = Play("Statue_Level=1", Quest, "wait 1", "show", "click csPopupQuestReward.ButtonActionNext", "wait 5", "show");
		// The box's x300 is part of the 1,300 gold that the top bar shows after the box opens.
		Assert.Contains("mQuestRewardView/mCenterRewardContainer_1/CountText = \"1\"", s.Output);
		Assert.Contains("PopupBoxOpen/mItemSlotList_0/mItemCountText = \"x300\"", s.LastScreen());
		Assert.Contains("MainSceneTopUI/mGoldText = \"1,300\"", s.LastScreen());
	}

	[Fact]
	public void M15_RenewUpgradesForGemsAndASlotIsBought_RenewRefusedWhenShort()
	{
		// With one scroll and 250 gems, the renew and the slot purchase together take 200 gems and
		// leave 50, too few for the second renew. The renewed quest now takes 60 minutes, and the
		// slot counter reads 1 of 4.
		PlayerSession s = Play("Item_19=1 PLAYER_GEM=250", Quest, "wait 1", "click csPopupQuest.ButtonActionDaily", "click csPopupQuest.ButtonAction_UseNormal",
			"click csPopupQuest.ButtonActionQuestRenew", "click csPopupQuest_Asking.ButtonActionOK", "click csPopupQuest.AskingBuySlot",
			"click csPopupQuest_Asking.ButtonActionOK", "click csPopupQuest.ButtonActionQuestRenew", "click csPopupQuest_Asking.ButtonActionOK", "wait 0.5", "show");
		Assert.Contains("mStatusText = \"Takes 60 min\"", s.LastScreen());
		Assert.Contains("SubText_1 = \"1/<color=#aca996><size=24>4</size></color>\"", s.LastScreen());
		Assert.Contains("MainSceneTopUI/mGemText = \"50\"", s.LastScreen());
		Assert.Contains(Toast + "\"Not enough gems.\"", s.LastScreen());
	}

	[Fact]
	public void M16_TopMissionPaysAndASlotNeedsHonor()
	{
		// Missions 1 to 3 are already done and mission 13 stands at 3. Receiving cell 4's reward
		// adds 30 gems and resets the top mission's count to 0, and opening slot 3 is refused for
		// lack of honor, as no badge count is seeded.
		PlayerSession s = Play("Mission_Key_13_COUNT=3 Mission_Key_1_STATE=Y Mission_Key_2_STATE=Y Mission_Key_3_STATE=Y", "click csMainGameController.ButtonActionMission",
			"wait 1", "click csPopupMissionCell[4].ButtonActionReceiveReward", "wait 1", "click csPopupGetItem.ButtonActionClose",
			"click csPopupMissionCell[3].ButtonActionOpenSlot", "wait 0.5", "show");
		Assert.Contains("mTopMissionCell/mProgressText = \"0/3\"", s.LastScreen());
		Assert.Contains("MainSceneTopUI/mGemText = \"30\"", s.LastScreen());
		Assert.Contains(Toast + "\"Not enough honor.\"", s.LastScreen());
		Assert.Equal("0", s.Saved("Mission_Key_13_COUNT"));
	}

	[Fact]
	public void M17_M18_BoughtSlotShowsTheNextPrice_StoredBoxOpensAfterItsTimerAndRevealsItsRewards()
	{
		// BoxInfoList holds one box as ;-separated fields with a 60-second open time. The first
		// dump follows the slot 4 purchase, and its next-slot price reads 100 and not the 5000
		// starting gold. The open timer reads 00:00:5x one second after start and wait 61 passes
		// it; opening pays x300, the whole 300 gold left at the end, and empties BoxInfoList.
		PlayerSession s = Play("BoxInfoList=PID=BOX_1;BOX_GRADE=Box_1;BOX_OPEN_TIME=60 PLAYER_GOLD=5000", "click csMainGameController.ButtonActionBox", "wait 1",
			"click csListItemBox_Cell[4].ButtonActionPurchaseSlot", "show", "click csListItemBox_Cell.ButtonActionProcessStart", "click csPopupBox_BoxOpenPopup.ButtonActionStart", "wait 1", "show",
			"wait 61", "click csPopupBox_BoxOpenPopup.ButtonActionOpen", "wait 5", "show");
		string bought = s.Output.Split("> show")[1];
		Assert.Contains("mBoxContainer_1/mTextBoxBase/mReadyTimeText = \"100\"", bought);
		Assert.DoesNotContain("mReadyTimeText = \"5000\"", bought);
		Assert.Matches("mBoxOpenPopup/mTimeText = \"00:00:5[0-9]\"", s.Output);
		Assert.Contains("mItemSlotList_0/mItemCountText = \"x300\"", s.LastScreen());
		Assert.Contains("MainSceneTopUI/mGoldText = \"300\"", s.LastScreen());
		Assert.Equal("", s.Saved("BoxInfoList"));
	}

	[Fact]
	public void M19_HeroKeptAfterASiegeIsRegisteredInTheHouseAndASlotIsBought()
	{
		// The siege save keeps Hero_001, so the house popup opens. Buying house slot 1 and
		// confirming the hero takes 1,500 of the 2,000 badges and leaves 500; the slot counter
		// reads 1 of 2 and IsShowHousePopup is cleared.
		PlayerSession s = Play("Hero_001_Level=1 HouseSlotCount=1 PLAYER_BADGE=2000 IsShowHousePopup=Y SiegeSavedData={\"IsGameOver\":true,\"HeroList\":[{\"HeroKey\":\"Hero_001\"}],\"SpellCardList\":[]}",
			"show", "click csPopupHouse_BottomItem.ButtonActionClick", "click csPopupHouse_Tab[2].ButtonActionSlot 1", "click csPopupHouse_CheckPopup.ButtonActionOK", "wait 1", "show",
			"click csPopupHouse.ButtonActionConfirm", "click csPopupHouse_CheckPopup.ButtonActionOK", "wait 1");
		Assert.Contains("shown popup: PopupHouse", s.Output);
		Assert.Contains("mTab_Reward/mSlotCountText = \"1/2\"", s.LastScreen());
		Assert.Contains("mTab_Reward/mSlotTextList_0 = \"Bran\"", s.LastScreen());
		Assert.Contains("MainSceneTopUI/mBadgeText = \"500\"", s.LastScreen());
		Assert.Contains("\"HeroKey\":\"Hero_001\"", s.Saved("houseHeroList"));
		Assert.Equal("", s.Saved("IsShowHousePopup"));
	}

	[Fact]
	public void M19_SpellCardKeptAfterASiegeGoesIntoABoughtHouseSlot()
	{
		// No spell slot is seeded, so slot 0 is bought first; card Re_01 then fills it, the badge
		// count drops from 2,000 to 1,000 and SiegeSavedData is emptied.
		PlayerSession s = Play("PLAYER_BADGE=2000 SiegeSavedData={\"IsGameOver\":true,\"HeroList\":[],\"SpellCardList\":[{\"SpellCardKey\":\"Re_01\"}]}",
			"click csPopupHouse_Tab@mTab_Reward_SpellCard.ButtonActionSlot 0", "click csPopupHouse_CheckPopup.ButtonActionOK", "wait 1",
			"click csPopupHouse_BottomSpellCardItem.ButtonActionClick", "wait 1", "show", "click csPopupHouse.ButtonActionConfirmSpellCard", "click csPopupHouse_CheckPopup.ButtonActionOK", "wait 1");
		Assert.Contains("mTab_Reward_SpellCard/mSlotCountText = \"1/1\"", s.LastScreen());
		Assert.Contains("mTab_Reward_SpellCard/mSlotTextList_0 = \"Anemone\"", s.LastScreen());
		Assert.Contains("MainSceneTopUI/mBadgeText = \"1,000\"", s.LastScreen());
		Assert.Contains("\"SpellCardKey\":\"Re_01\"", s.Saved("houseSpellCardList"));
		Assert.Equal("", s.Saved("SiegeSavedData"));
	}

	[Fact]
	public void M5_LobbyTutorialStepsFollowTheTapsAndSkipClearsIt()
	{
		// Blanking Claer_Tutorial and MainHero next to a finished siege save starts the lobby
		// tutorial. Two taps move its animation on to Tutorial_02_02, and skipping ends it, saving
		// the tutorial as cleared, Hero_031 as main hero and Hero_001 at level 1.
		PlayerSession s = Play("Claer_Tutorial= MainHero= SiegeSavedData={\"IsGameOver\":true,\"HeroList\":[],\"SpellCardList\":[]}", "show",
			"click csTutorial_01.ButtonAction_01_00", "click csTutorial_01.ButtonAction_02_00", "show", "click csTutorial_01.SkipTutorial", "show");
		Assert.Contains("anim: Tutorial = Tutorial_01_00", s.Output);
		Assert.Contains("anim: Tutorial = Tutorial_02_02", s.Output);
		Assert.DoesNotContain("anim: Tutorial", s.LastScreen());
		Assert.Equal("Y", s.Saved("Claer_Tutorial"));
		Assert.Equal("Hero_031", s.Saved("MainHero"));
		Assert.Equal("1", s.Saved("Hero_001_Level"));
		Assert.Contains("HeroContractRefresh", s.Saved("TimeSyncDestTime"));
	}

	[Fact]
	public void M9_AttendancePaysAgainOnANewDay()
	{
		// A claimed day recorded under an older date with a count of 6 pays again on opening: the
		// count becomes 7, and its reward, hero Hero_034, goes to LocalMailList.
		PlayerSession s = Play("PlayerAttendReward_GET=Y PlayerAttendReward_COUNT=6 PlayerAttendReward_DATE=2020-01-01", "click csMainGameController.ButtonActionAttend", "wait 1", "show");
		Assert.Contains("mGetRewardTitle = \"영웅 획득\"", s.LastScreen());
		Assert.Contains("\"ItemKey\":\"Hero_034\"", s.Saved("LocalMailList"));
		Assert.Equal("7", s.Saved("PlayerAttendReward_COUNT"));
	}
}
