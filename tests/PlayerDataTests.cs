/*
 * Exercises the player-data managers directly inside TestWorld: currency and item counts with
 * their change event and persistence, hero stat growth from table rows, per-mode team lists, and a
 * box cell's countdown and slot purchase. Each test calls Start first to get a new engine, save
 * folder and server. Tests that read table rows then call LoadTables, which steps frames until the
 * download reports done.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Valvivel;
using Xunit;
using static TestWorld;
using Cash = csCashItemInfoManager.CashType;

public class PlayerDataTests
{
	[Fact]
	public void CurrencyChangeRaisesTheEventAndSurvivesARestart()
	{
		Start();
		csCashItemInfoManager cash = csCashItemInfoManager.GetInstance();
		List<string> events = new List<string>();
		// Each change is recorded as "type=count", so the list shows both the order of events and
		// the count after each change.
		cash.OnCashChangeEventDelegate += (t, c) => events.Add(t + "=" + c);

		cash.AddItemCount_Cash(Cash.CashType_Gem, 50);
		cash.SubItemCount_Cash(Cash.CashType_Gem, 20);
		cash.AddItemCount("Item_03", 2);
		// The Item_03 change raises no event, so only the two gem changes appear: 50, then 50 − 20
		// = 30.
		Assert.Equal(new[] { "CashType_Gem=50", "CashType_Gem=30" }, events);
		// The 20 gems taken by SubItemCount_Cash are totalled under this key.
		Assert.Equal("20", cash.GetItemCount("PLAYER_GEM_PAYBACK_TOTAL").ToString());

		// Relaunch reloads PlayerPrefs and drops the cached csPlayerSecure, so 30 and 2 can only
		// come from what was stored before it.
		Relaunch();
		Assert.Equal("30", cash.GetItemCount_Cash(Cash.CashType_Gem).ToString());
		Assert.Equal("2", cash.GetItemCount("Item_03").ToString());
	}

	[Fact]
	public void HeroStatGrowsByTheGradesPercentPerLevelAndReinforce()
	{
		Start();
		LoadTables();
		// Hero_001 (grade C): Hp 420, AtkDamage 20; grade C adds Hp 10 %, AtkDamage 8 % of base per level above 1.
		csHeroInfoManager.AcquireHero("Hero_001", true, 5);
		// Four levels above 1 at 10 % of 420: 420 + 4 × 42 = 588; likewise 20 + 4 × 1.6 = 26.4 for
		// AtkDamage.
		Assert.Equal(588f, csHeroInfoManager.GetValue("Hero_001", "Hp"));
		Assert.Equal(26.4f, csHeroInfoManager.GetValue("Hero_001", "AtkDamage"));
		// 1638 = 420 + 29 × 42, so the maximum-level value matches level 30 under the same rule.
		Assert.Equal(1638f, csHeroInfoManager.GetValue_MaxLevel("Hero_001", "Hp"));
		// reinforce 1 adds 5 % of base.
		csCashItemInfoManager.GetInstance().SetItemCount("Hero_001_Reinforce", 1);
		csHeroInfoManager.AcquireHero("Hero_001", true, 5);
		// The reinforce count is set before AcquireHero runs again, and the value is read after
		// that call: 588 + 5 % of 420 (21) = 609.
		Assert.Equal(609f, csHeroInfoManager.GetValue("Hero_001", "Hp"));
	}

	[Fact]
	public void TeamIsKeptPerModeWithTheModesHeroLimit()
	{
		Start();
		LoadTables();
		csHeroInfoManager.AddTeamHero("Infinity", "Hero_001");
		csHeroInfoManager.AddTeamHero("Book_3", "Hero_002");
		csHeroInfoManager.AddTeamHero("Book_3", "Hero_003");
		// This third hero is refused because Book_3 keeps at most two, as the next assertions
		// show.
		csHeroInfoManager.AddTeamHero("Book_3", "Hero_031");
		Assert.Equal(new[] { "Hero_001" }, csHeroInfoManager.GetTeamHeroKeyList("Infinity"));
		Assert.Equal(new[] { "Hero_002", "Hero_003" }, csHeroInfoManager.GetTeamHeroKeyList("Book_3"));
		Assert.False(csHeroInfoManager.IsHeroInAnyTeam("Hero_001", "Ranking"));
		Assert.True(csHeroInfoManager.IsHeroInAnyTeam("Hero_003", ""));

		// selling a hero takes it out of the exam team as csPopupHouse asks ("Book_1").
		csHeroInfoManager.RemoveTeamHero("Book_1", "Hero_003");
		// Removing under "Book_1" also clears Hero_003 from the list read back as "Book_3".
		Assert.Equal(new[] { "Hero_002" }, csHeroInfoManager.GetTeamHeroKeyList("Book_3"));
		csHeroInfoManager.SetCurrentUsingTeamIndex(1);
		// Team index 1 holds its own set of teams, and Infinity is still empty there.
		Assert.Empty(csHeroInfoManager.GetTeamHeroKeyList("Infinity"));
	}

	[Fact]
	public void BoxSlotCountsDownAndTheNextSlotShowsItsPrice()
	{
		Start();
		LoadTables();
		PlayerStandIn.Scenes.Register(TextWriter.Null);
		Engine.RegisterScene("BoxTest", "Popup", typeof(csPopupBox));
		Engine.RegisterScene("BoxTest", "Cell", typeof(csListItemBox_Cell));
		Engine.LoadFirstScene("BoxTest");
		csPopupBox popup = Engine.FindActive<csPopupBox>();
		csListItemBox_Cell cell = Engine.FindActive<csListItemBox_Cell>();
		csBoxController boxes = csSingleton<csBoxController>.GetInstance();

		// One box with a 120-second open time, written in the semicolon-separated key=value form
		// the popup reads.
		csPlayerSecure.GetInstance().SetString("BoxInfoList", "PID=BOX_1;BOX_GRADE=Box_1;BOX_OPEN_TIME=120");
		popup.RefreshBoxList();
		cell.SettingCellInfo(0, popup.GetBoxData(0));
		// The price or time base stays hidden until OnStart runs.
		Assert.False(cell.mTextBoxBase.activeSelf);
		cell.OnStart();
		Assert.Equal("00:02:00", cell.mReadyTimeText.text);
		// The cell and the controller must agree on FINISH_TIME so both count down to the same
		// moment.
		Assert.Equal(cell.mBoxInfo["FINISH_TIME"], boxes.GetBoxInfo(cell.mBoxInfo["PID"])["FINISH_TIME"]);
		Engine.Run(61f);
		// 61 s leaves about 59 s; the range allows for frame stepping, and the fixed-width strings
		// compare correctly in text order.
		Assert.InRange(cell.mReadyTimeText.text, "00:00:58", "00:01:00");
		Engine.Run(60f);
		// 61 + 60 = 121 s is past the 120-second open time.
		Assert.Equal("Finish", cell.mReadyTimeText.text);

		// slot 4 is the first to buy: 5000 gold.
		csCashItemInfoManager cash = csCashItemInfoManager.GetInstance();
		cash.AddItemCount_Cash(Cash.CashType_Gold, 4999);
		// Index 4 with no box data makes the cell show the price of the first slot for sale.
		cell.SettingCellInfo(4, null);
		Assert.Equal("5000", cell.mReadyTimeText.text);
		cell.ButtonActionPurchaseSlot();
		// 4999 gold is short of 5000, so the purchase is refused and the count stays 4.
		Assert.Equal(4, boxes.GetBoxSlotCount());
		cash.AddItemCount_Cash(Cash.CashType_Gold, 1);
		cell.ButtonActionPurchaseSlot();
		Assert.Equal(5, boxes.GetBoxSlotCount());
		// 4999 + 1 = 5000 gold is spent in full.
		Assert.Equal("0", cash.GetItemCount_Cash(Cash.CashType_Gold).ToString());

		// the last slot to buy has a price too; with every slot bought none is offered.
		cash.SetItemCount("Box_Purchased_Slot_Count", csStaticGameSetting.Box_Slot_Max_Count - 5);
		cell.SettingCellInfo(csStaticGameSetting.Box_Slot_Max_Count - 1, null);
		Assert.True(cell.mTextBoxBase.activeSelf);
		cash.AddItemCount("Box_Purchased_Slot_Count", 1);
		// One more purchase brings the count to Max, so index Max offers nothing.
		cell.SettingCellInfo(csStaticGameSetting.Box_Slot_Max_Count, null);
		Assert.False(cell.mTextBoxBase.activeSelf);
	}
}
