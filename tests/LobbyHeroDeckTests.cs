/*
 * Drives the lobby through PlayerSession and checks what it shows and saves. Each test writes a
 * base save, lets its own "key=value" string override keys in it, then runs the shared login
 * commands followed by its own clicks. The assertions read one of three things: the whole output,
 * the part after the last "show", or values the game wrote back into the save.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

// Lobby jobs M22-M27, M30, M33. A first run ends in the tutorial battle, so the save is written before launch in the
// game's own format (PlayerPrefs.json holding csPlayerSecure): a player past the tutorial with Ria (Hero_031) in the
// walking lobby team, then the program starts from its first scene and logs in as a guest.
public class LobbyHeroDeckTests
{
	/// <summary>
	/// Every test begins with these commands: the login as "Keeper" and then one Escape key press,
	/// before its own commands.
	/// </summary>
	static readonly string[] Enter = PlayerSession.FirstLogin("Keeper").Concat(new[] { "key Escape" }).ToArray();

	static PlayerSession Play(string _save, params string[] _commands)
	{
		// A new dictionary is built on every call, so tests do not share it. WithSave applies the
		// _save pairs after these entries, so "PLAYER_GEM=5" replaces the 5000 here.
		PlayerSession session = PlayerSession.WithSave(new Dictionary<string, string> { { "Claer_Tutorial", "Y" }, { "MainHero", "Hero_031" }, { "Hero_031_Level", "1" },
			{ "TeamHeroList_Infinity_0", "Hero_031" }, { "TeamModeList", "Infinity" }, { "PLAYER_GEM", "5000" }, { "BestWave_STAGETYPE_GRASS", "35" } }, _save);
		session.Run(Enter.Concat(_commands).ToArray());
		return session;
	}

	/// <summary>
	/// This is the command that opens the hero info popup, and several tests reuse it.
	/// </summary>
	const string HeroInfo = "click csLobbyHero.ButtonActionShowHeroInfo";

	[Fact]
	public void M22_RelicFromInventoryIsEquippedOnTheSlotPage()
	{
		PlayerSession s = Play("Re_01_Level=1", "click csMainGameController.ButtonActionRelic", "click csPopupRelic_Cell.ButtonActionAdd",
			"click csPopupRelic_Inventory_Cell.ButtonActionSelect", "show", "click csPopupRelic_InfoItem.ButtonActionEquipRelease", "show");
		// The relic name is checked in the whole Output, because the info popup appears at the
		// first "show". The slot page is only on the last screen.
		Assert.Contains("mRelicItemInfo/mRelicNameText = \"+1 <color=#f9e4c7>Anemone</color>\"", s.Output);
		Assert.Contains("mCellContainer_0/mTreasureName = \"<color=#f9e4c7>Anemone</color>\"", s.LastScreen());
		Assert.Contains("mBookItemList_1/mNameText = \"Firm Resolve\"", s.LastScreen());
		Assert.Contains("mBookController/mPageText = \"<color=#68FF00FF>1</color> / 1\"", s.LastScreen());
		// RelicSlot_0 holds colon-joined relic keys. With one relic equipped it is just "Re_01".
		Assert.Equal("Re_01", s.Saved("RelicSlot_0"));
	}

	[Fact]
	public void M23_HeroBookShowsMaxLevelStatsAndStory()
	{
		PlayerSession s = Play("", "click csMainGameController.ButtonActionHeroBook", "show");
		Assert.Contains("PopupHeroBook/mCharacterInfo/mHeroMaxLevelText = \"30\"", s.LastScreen());
		Assert.Contains("PopupHeroBook/mStoryTab/mStoryText = \"Ria has guarded the school gates for years.\"", s.LastScreen());
	}

	[Fact]
	public void M24_M27_HeroInfoTabsAndAvatarEquip()
	{
		// The save marks the avatar item as owned. Hero name and skill are checked in Output,
		// since LastScreen holds only the screen after the avatar click.
		PlayerSession s = Play("Av_031_Wea=Y", HeroInfo, "show", "click csHeroInfo_Right.ButtonActionSettingTab 2", "show",
			"click csHeroInfo_Right.ButtonActionSettingTab 3", "click csHeroInfo_Right_AvatarBase_Cell.ButtonActionAvatar", "show");
		Assert.Contains("PopupCharacterInfo/mHeroNameText = \"Ria\"", s.Output);
		Assert.Contains("mSkillListContainer_0/mSkillNameText = \"Sharp Eyes\"", s.Output);
		Assert.Contains("itemPrefab(Clone)/mNameText = \"Festival Sword\"", s.LastScreen());
		Assert.Equal("Av_031_Wea", s.Saved("Avatar_Hero_031_Wea"));
	}

	[Fact]
	public void M25_SkillUnlockTakesGemsAndRaisesTheLevel()
	{
		PlayerSession s = Play("", HeroInfo, "click csHeroInfo_Right.ButtonActionSettingTab 2", "click csHeroInfo_Right_SkillBase_Cell.ButtonActionClick",
			"click csHeroInfo_SkillPopup.ButtonActionLevelUp", "click csPopupHouse_CheckPopup.ButtonActionOK", "show");
		Assert.Contains("mMessageText = \"Skill unlocked!\"", s.LastScreen());
		Assert.Equal("1", s.Saved("Hero_031_Sk1_Level"));
		// The unlock costs 10 gems, so 5000 becomes 4990.
		Assert.Equal("4990", s.Saved("PLAYER_GEM"));
		// the skill list's content is as tall as the hero's two shown skill cells
		csHeroInfo_Right_SkillBase skills = UnityEngine.Engine.FindActive<csHeroInfo_Right_SkillBase>();
		// The content height should equal two cell heights. For example, cells 100 tall give
		// content 200.
		Assert.Equal(2 * skills.mSkillListContainer[0].GetComponent<UnityEngine.RectTransform>().sizeDelta.y, skills.mScrollViewContent.GetComponent<UnityEngine.RectTransform>().sizeDelta.y);
	}

	[Fact]
	public void M26_EquipItemOnHeroAppliesItsBuff()
	{
		PlayerSession s = Play("Eq_001_Level=1", HeroInfo, "click csHeroInfo_EquipItem.ButtonActionClick",
			"click csPopupHero_EquipInventorySlotCell.ToggleActionSelect true", "click csPopupHero_EquipInventory.ButtonActionEquip", "show");
		// Equipping is saved in both directions: the item in the hero's slot 0, and the hero as
		// the item's owner.
		Assert.Equal("Eq_001", s.Saved("Hero_031_Equipped_0"));
		Assert.Equal("Hero_031", s.Saved("Eq_001_Equipped"));
		// The shown critical value of 7 includes +2 from the equipped item.
		Assert.Contains("mRightInfo/mCriText = \"7<color=#28E951FF>(+2)</color>\"", s.LastScreen());
	}

	[Fact]
	public void M30_M33_BuyTimedBuffAndSandglassLevelForGems()
	{
		// These pairs level three more heroes and put all four in the team, so each can be
		// summoned onto a tile during the siege.
		PlayerSession s = Play("Hero_001_Level=1 Hero_002_Level=1 Hero_003_Level=1 TeamHeroList_Infinity_0=Hero_031:Hero_002:Hero_003:Hero_001",
			"click csMainGameController.ButtonActionDungeon", "click csPopupDungeon.ButtonActionBuff", "click csPopupBuff.ButtonActionBuy_Gem",
			"click csPopupHouse_CheckPopup.ButtonActionOK", "click csPopupBuff.CloseObject", "click csPopupDungeon.CloseObject",
			"click csMainGameController.ButtonActionSandglass", "click csPopupSandglass.ButtonActionBuy", "click csPopupHouse_CheckPopup.ButtonActionOK", "show",
			// the first siege wave won while the reward buff runs: its honor (1 a wave) rises by half, rounded up
			"click csMainGameController.ButtonActionDungeon", "wait 1", "click csPopupDungeon.ButtonActionSiege", "click csPopupSiege.ButtonActionSelectField 0",
			"click csPopupHeroSelect.ButtonActionStart", "wait 7", "click csTouchController.SummonHero Hero_002 25", "wait 8", "click csTouchController.SummonHero Hero_003 14",
			"wait 5", "click csTouchController.SummonHero Hero_031 36", "wait 5", "click csTouchController.SummonHero Hero_001 3", "wait 30");
		Assert.Contains("Buff_IngameReward", s.Saved("TimeSyncDestTime"));
		Assert.Equal("1", s.Saved("Speed_Level"));
		// The buff and the sandglass level together cost 120 gems, so 5000 becomes 4880.
		Assert.Equal("4880", s.Saved("PLAYER_GEM"));
		// A stored Speed_Level of 1 is shown as LV. 2. By the same rule, the stored 29 used in the
		// refusal test is the top level of 30.
		Assert.Contains("PopupSandglass/mLevelText = \"LV. 2 / 30\"", s.LastScreen());
		// One wave's honor of 1 raised by half is 1.5, which rounds up to 2.
		Assert.Contains("\"Honor\":{\"Value\":2,", s.Saved("SiegeSavedData"));
	}

	[Fact]
	public void RefusedWhenPageFullAtMaxLevelNoItemPickedOrGemsShort()
	{
		PlayerSession s = Play("Re_01_Level=1 RelicSlot_0=Re_02:Re_03:Re_04:Re_08 Speed_Level=29 PLAYER_GEM=5",
			"click csMainGameController.ButtonActionRelic", "click csPopupRelic_Cell.ButtonActionAdd", "click csPopupRelic_Inventory_Cell.ButtonActionSelect",
			"click csPopupRelic_InfoItem.ButtonActionEquipRelease", "show", "click csPopupRelic_InfoItem.ButtonActionClose", "key Escape",
			"click csMainGameController.ButtonActionSandglass", "click csPopupSandglass.ButtonActionBuy", "show", "click csPopupSandglass.CloseObject",
			HeroInfo, "click csHeroInfo_EquipItem.ButtonActionClick", "click csPopupHero_EquipInventory.ButtonActionEquip", "show",
			"click csPopupHero_EquipInventory.ButtonActionReinforce", "click csHeroInfo_Right.ButtonActionSettingTab 2",
			"click csHeroInfo_Right_SkillBase_Cell.ButtonActionClick", "click csHeroInfo_SkillPopup.ButtonActionLevelUp", "click csPopupHouse_CheckPopup.ButtonActionOK", "show");
		// Splitting on "> show" makes screens[0] the text before the first show. Indexes 1 to 4
		// are the screens after each of the four shows, in order.
		string[] screens = s.Output.Split("> show");
		Assert.Contains("mMessageText = \"No free relic slot.\"", screens[1]);
		Assert.Contains("mMessageText = \"This is already at its highest.\"", screens[2]);
		Assert.Contains("mMessageText = \"Select an item first.\"", screens[3]);
		Assert.Contains("mMessageText = \"Not enough gems.\"", screens[4]);
		Assert.Equal("Re_02:Re_03:Re_04:Re_08", s.Saved("RelicSlot_0"));
		Assert.Equal("29", s.Saved("Speed_Level"));
		// "" here means the key was never written, so the skill stayed locked.
		Assert.Equal("", s.Saved("Hero_031_Sk1_Level"));
		// All three gem-priced attempts were refused, so the 5 gems are untouched.
		Assert.Equal("5", s.Saved("PLAYER_GEM"));
	}
}
