/*
 * Plays siege battles through a PlayerSession whose save is past the tutorial, with five level-1
 * heroes and Hero_003's third skill at level 1, then checks the printed screens and the saved
 * values. Each test sends the shared entry script followed by its own commands as one list, so
 * every check depends on the waits that come before it. Screens are found by splitting the output
 * on the "> show" marker: piece i holds what followed the i-th show, and the show that ends the
 * entry script counts as the first.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

// Siege battles of a player past the tutorial whose mage (Hero_003) has learnt its third skill, the fireball.
public class BattleSkillTests
{
	/// <summary>
	/// Logs in as a guest, names the player, and opens the grass siege from the dungeon popup. It
	/// then summons Hero_003 on tile 25 and, eight seconds later, Hero_002 on tile 14. Its closing
	/// show is screen 1 in each test.
	/// </summary>
	static readonly string[] sToSiege = { "wait 6", "click csLoginController.ButtonActoinLoginGuest", "wait 2", "click csLoginController.ButtonActionStart", "wait 2",
		"input csLoginController.mInputField Mage", "click csLoginController.ButtonActionInputNickname", "wait 5",
		"click csMainGameController.ButtonActionDungeon", "wait 1", "click csPopupDungeon.ButtonActionSiege", "wait 1",
		"click csPopupSiege.ButtonActionSelectField 0", "wait 1", "click csPopupHeroSelect.ButtonActionStart", "wait 5",
		"wait 2", "click csTouchController.SummonHero Hero_003 25", "wait 8", "click csTouchController.SummonHero Hero_002 14", "wait 0.5", "show" };

	static PlayerSession Play(params string[] _commands)
	{
		PlayerSession session = PlayerSession.WithSave(new Dictionary<string, string> { { "Claer_Tutorial", "Y" }, { "MainHero", "Hero_031" },
			{ "Hero_031_Level", "1" }, { "Hero_001_Level", "1" }, { "Hero_002_Level", "1" }, { "Hero_003_Level", "1" }, { "Hero_030_Level", "1" },
			{ "Hero_003_Sk3_Level", "1" }, { "TeamHeroList_Infinity_0", "Hero_031:Hero_002:Hero_003:Hero_001:Hero_030" } });
		session.Run(sToSiege.Concat(_commands).ToArray());
		return session;
	}

	[Fact]
	public void B5_B15_FireballSkillHitsThenANewSpellCardJoinsTheHand()
	{
		// Shows 2 to 4 come after the first wave's 35 seconds, after picking reward slot 1, and
		// after closing the spell card popup, so screens[2] to screens[4] hold those moments.
		PlayerSession s = Play("wait 35", "show", "click csPopupSelectRewardCard_Item[1].ButtonActionSelectCard", "wait 1.5", "show",
			"click csPopupIngameGetSpellCard.ButtonActionClose", "wait 1", "show");
		string[] screens = s.Output.Split("> show");
		Assert.Contains("mIngameSkillActiveUI/mSkillNameText = \"Fireball\"", screens[1]);
		Assert.Contains("DamageText(Clone)/mText = \"63\"", screens[1]);
		Assert.Contains("mItemList_1/mCardNameText = \"New Spell Card\"", screens[2]);
		Assert.Contains("PopupGetSpellCard/mSpellCardNameText_New = \"<color=#ffba00>LV 1</color> Lightning\"", screens[3]);
		Assert.Contains("mnextWaveUIText = \"DAY 2\"", screens[4]);
		// The Lightning card taken from the reward is saved under key Re_10 at level 1.
		Assert.Contains("\"SpellCardList\":[{\"SpellCardKey\":\"Re_10\",\"Level\":1}]", s.Saved("SiegeSavedData"));
	}

	// Offered: Heal, New Spell Card, Hero Level Up; slot 0 moves from New Hero past Hero Level Up (slot 1) to Mana Up, which is not offered, so auto takes Hero Level Up.
	[Fact]
	public void B19_AutoRewardPicksTheOfferedCardFirstInTheSavedOrder()
	{
		// The auto order popup is opened from the reward popup, its slot 0 is moved right once and
		// that slot's detail is shown. Auto select then picks the card. Shows 3 and 4 follow the
		// pick and four more seconds.
		PlayerSession s = Play("wait 35", "click csPopupSelectRewardCard_Item[1].ButtonActionShowDetail", "click csPopupSelectRewardCard.ButtonActionAutoOrder",
			"click csPopupSetAutoOrder_Item[0].ButtonActionRight", "click csPopupSetAutoOrder_Item[0].ButtonActionShowDetail", "show",
			"click csPopupSetAutoOrder.ButtonActionClose", "click csPopupSelectRewardCard.ButtonActionAutoSelect", "wait 1.5", "show",
			"wait 4", "show");
		Assert.Contains("mAutoOrderPopup/mItemList_0/mCardNameText = \"Mana Up\"", s.Output);
		Assert.Contains("PopupSelectReward/mItemList_1/mDetailBase/mCardDetailText = \"A new spell card joins your hand.\"", s.Output);
		Assert.Contains("mAutoOrderPopup/mItemList_0/mDetailBase/mCardDetailText = \"Mana recovers faster.\"", s.Output);
		Assert.Contains("PopupHeroGain/mLevelUpTitleText = \"Level up!\"", s.Output.Split("> show")[3]);
		Assert.Contains("mnextWaveUIText = \"DAY 2\"", s.LastScreen());
		Assert.Equal("REWARD_CARD_TYPE_MANA_LEVEL_UP", s.Saved("SavedAutoSelectOrder_0"));
	}

	// F1 turns the damage numbers off and on again while the battle goes on.
	[Fact]
	public void B9_DamageTextOffHidesNewNumbersUntilTurnedOn()
	{
		// F1 is pressed once before show 2 and again before show 3, so screen 2 must lack damage
		// numbers and screen 3 must have them again.
		PlayerSession s = Play("key F1", "wait 5", "show", "key F1", "wait 3", "show");
		string[] screens = s.Output.Split("> show");
		Assert.DoesNotContain("DamageText(Clone)/mText", screens[2]);
		Assert.Contains("DamageText(Clone)/mText", screens[3]);
	}
}
