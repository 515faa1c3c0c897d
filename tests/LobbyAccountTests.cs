/*
 * Runs lobby features through a PlayerSession seeded with a save past the tutorial, logging in as
 * a guest named Keeper. It checks the printed screens, the saved values and files in the session's
 * save folder. The league test also writes the local game server's store, GameServer.json, before
 * the run. It then edits that store between two runs of the same session, so the second login
 * finds a season that has ended.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

// Lobby jobs M34 (account level sandglass), M35 (league season), settings and mail, from the start with a save past the tutorial
// (as in LobbyHeroDeckTests) and a guest login.
public class LobbyAccountTests
{
	static readonly string[] Enter = PlayerSession.FirstLogin("Keeper");

	static PlayerSession Session(string _save)
	{
		// A one-hero save with the infinite mode as its only team mode; _save adds the test's own
		// entries.
		return PlayerSession.WithSave(new Dictionary<string, string> { { "Claer_Tutorial", "Y" }, { "MainHero", "Hero_031" }, { "Hero_031_Level", "1" },
			{ "TeamHeroList_Infinity_0", "Hero_031" }, { "TeamModeList", "Infinity" }, { "GetFirstShow_Shop_TinaPopup", "Y" } }, _save);
	}

	[Fact]
	public void M34_SandglassFillsOnePerMinuteThenAFullOneRaisesTheLevel()
	{
		PlayerSession s = Session("PTA_Count=4");
		// Shows follow 30 s, then 61 s, then the level-up click, then the closing of its popup 2 s
		// later.
		s.Run(Enter.Concat(new[] { "click csMainGameController.ButtonActionPTA", "wait 30", "show", "wait 31", "show",
			"click csPopupPTA.ButtonActionLevelUp", "show", "wait 2", "click csPTA_LevelUp.CloseObject", "show" }).ToArray());
		Assert.Contains("PopupPTA/mCountText = \"4/5\"", s.Output);
		Assert.Contains("PopupPTA/mTimerText = \"Max\"", s.Output);
		Assert.Contains("PopupPTA/mCountText = \"5/5\"", s.Output);
		Assert.Contains("mLevelUpPopup/mDescText = \"PTA 레벨이 <Color=#FFba00FF>2</color>이 되었습니다!\"", s.Output);
		Assert.Contains("PopupPTA/mCountText = \"0/10\"", s.LastScreen());
		// The level-up empties the count to 0/10 and restarts the minute, so after 2 s the timer
		// reads 00:58.
		Assert.Contains("PopupPTA/mTimerText = \"00:58\"", s.LastScreen());
		Assert.DoesNotContain("mLevelUpPopup", s.LastScreen());
		// The top bar shows level 2 while the save key PTA_Level holds 1.
		Assert.Contains("MainSceneTopUI/mPTALevelText = \"2\"", s.LastScreen());
		Assert.Equal("1", s.Saved("PTA_Level"));
	}

	// A rival holds the Grassland league; the player joins it, looks at the rival's heroes and starts a league battle.
	// When the season has run out (its end moved to the past in the server's store), the next opening pays the
	// player's place in it and announces the new season.
	[Fact]
	public void M35_LeagueJoinedRivalSeenBattleStartedAndThePastSeasonPaid()
	{
		PlayerSession s = Session("TeamHeroList_Ranking_0=Hero_031");
		// The season bounds are Unix seconds. The season is set to end 600 s from now, so the
		// first run plays inside it.
		long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		string store = Path.Combine(s.SaveFolder, "GameServer.json");
		// One rival with 900 points in league 1 on Gress_League and a level-7 Hero_003, which the
		// rival's info screen shows as LV 7.
		File.WriteAllText(store, "{\"Players\":[{\"UserId\":\"100050\",\"Type\":\"guest\",\"PlatformUid\":\"rival\",\"Nick\":\"Rival\",\"Data\":{\"houseHeroList\":" +
			"{\"HeroList\":[{\"HeroKey\":\"Hero_003\"}]},\"Hero_003_Level\":\"7\"},\"Leagues\":{\"1\":{\"Map\":\"Gress_League\",\"Point\":900}}}]," +
			"\"SeasonNo\":1,\"SeasonStart\":" + now + ",\"SeasonEnd\":" + (now + 600) + "}");
		s.Run(Enter.Concat(new[] { "click csMainGameController.ButtonActionRanking", "wait 2", "show", "click csPopupRanking.RefreshUI", "wait 2",
			"click csPopupRanking_SelectFieldItem.ButtonActionSelect", "wait 2", "click csPopupRanking_CurrentRankingInfo_InfoCell.ButtonActionShowDetail", "wait 2", "show",
			"click csPopupRanking_UserInfo.ButtonActionClose", "click csPopupRanking_CurrentRankingInfo.ButtonActionStart",
			"click csPopupRanking_CurrentRankingInfo.ButtonActionSelect_OK", "wait 2", "click csPopupHeroSelect.ButtonActionStart", "wait 3", "show" }).ToArray());
		Assert.Contains("PopupRanking/mUserNicknameText_Real = \"ID : Keeper\"", s.Output);
		Assert.Contains("mItemList_0/mUserNameText = \"Rival\"", s.Output);
		// With the rival ahead, the player's place is rank 2, which the past season later pays.
		Assert.Contains("mCurrentRankingInfoController/mMyRankText = \"Rank 2\"", s.Output);
		Assert.Contains("mUserInfoController/mItemList_0/mLevelText = \"LV 7\"", s.Output);
		Assert.Contains("scene: ScenePlayGame", s.LastScreen());
		Assert.Equal("Ranking", s.Saved("PlayGameMode"));

		JsonNode state = JsonNode.Parse(File.ReadAllText(store));
		// Moving both bounds before now ends the season. The second Run keeps the same session and
		// save folder and logs in again.
		state["SeasonStart"] = now - 700;
		state["SeasonEnd"] = now - 100;
		File.WriteAllText(store, state.ToJsonString());
		s.Run("wait 6", "click csLoginController.ButtonActoinLoginGuest", "wait 5", "click csMainGameController.ButtonActionRanking", "wait 2", "show",
			"click csPopupRanking_Reward.BUttonActionClose", "wait 2", "show");
		Assert.Contains("mRewardController/mRewardDescText = \"Grassland reward for rank 2\"", s.Output);
		Assert.Contains("PopupRanking/mUserNicknameText_Real = \"ID : Keeper\"", s.LastScreen());
		// The paid season leaves 1400 badges and 8 gold keys in the save.
		Assert.Equal("1400", s.Saved("PLAYER_BADGE"));
		Assert.Equal("8", s.Saved("PLAYER_KEY_GOLD"));
		Assert.Equal("2", s.Saved("IsShowRankTypePopup"));
	}

	[Fact]
	public void SettingsKeepTheMusicOffAndTheMailboxPaysItsMail()
	{
		// One mail of 3000 gold sits in the save's local mail list.
		PlayerSession s = Session("LocalMailList=[{\"Title\":\"Key_0001\",\"Desc\":\"\",\"ItemKey\":\"PLAYER_GOLD\",\"Count\":\"3000\"}]");
		// BGM is turned off, and the settings are reopened and shown to see that the choice is
		// kept. The mail is then listed, its entry 0 taken, and the list shown again.
		s.Run(Enter.Concat(new[] { "click csMainGameController.ButtonActionSetting", "click csPopupSetting.ToggleActionBgm false", "click csPopupSetting.ButtonActionClose",
			"click csMainGameController.ButtonActionSetting", "show", "click csPopupSetting.ButtonActionClose", "click csMainGameController.ButtonActionMail", "show",
			"click csPopupMail.ButtonActionGetReward 0", "show" }).ToArray());
		Assert.Contains("PopupSetting/mBgmToggle = off", s.Output);
		Assert.Contains("PopupSetting/mEffectToggle = on", s.Output);
		Assert.Contains("PopupMail/mMailListText = \"0. Key_0001 (PLAYER_GOLD x3000)\\n\"", s.Output);
		Assert.Contains("mToastController/mMessageText = \"Gold x3000\"", s.LastScreen());
		// Taking the only mail leaves the list text empty.
		Assert.Contains("PopupMail/mMailListText = \"\"", s.LastScreen());
		Assert.Equal("3000", s.Saved("PLAYER_GOLD"));
		// The BGM choice is also written to PlayerPrefs.json in the save folder, as 0.
		Assert.Contains("\"GAME_OPTION_BGM\":[\"i\",\"0\"]", File.ReadAllText(Path.Combine(s.SaveFolder, "PlayerPrefs.json")));
	}
}
