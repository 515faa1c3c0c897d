using System.IO;
using System.Linq;
using System.Text.Json;
using Xunit;

// The battle scene reached as a player reaches it: the first run's guided battle (Prologue), then the siege.
public class BattleTests
{
	static readonly string[] sToPrologue =
	{
		"wait 6", "click csLoginController.ButtonActoinLoginGuest", "wait 2", "click csLoginController.ButtonActionStart", "wait 2",
		"input csLoginController.mInputField Hero1", "click csLoginController.ButtonActionInputNickname", "wait 5",
	};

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

	static string[] Join(params string[][] _parts)
	{
		return _parts.SelectMany(_p => _p).ToArray();
	}

	// A value the game keeps in csPlayerSecure (saved as one JSON string in PlayerPrefs.json).
	static string Secure(PlayerSession _session, string _key)
	{
		JsonElement prefs = JsonDocument.Parse(File.ReadAllText(Path.Combine(_session.SaveFolder, "PlayerPrefs.json"))).RootElement;
		JsonElement secure = JsonDocument.Parse(prefs.GetProperty("csPlayerSecure")[1].GetString()).RootElement;
		JsonElement value;
		return secure.TryGetProperty(_key, out value) ? value.ToString() : null;
	}

	[Fact]
	public void GuidedFirstBattleTeachesSummonMoveAndSpellThenStartsTheSiege()
	{
		PlayerSession session = new PlayerSession();
		session.Run(Join(sToPrologue, new[] { "show" }, sTutorial, new[] { "show" }));
		Assert.Contains("scene: Prologue", session.Output);
		Assert.Contains("mTopUIBase/mIngameHeroCountText = \"1/6\"", session.Output);
		Assert.Contains("PopupHelper/mMessageText = \"Good luck, Hero1!\"", session.Output);
		Assert.Contains("mCardItemBase(Clone)/mCoolTimeText", session.Output);
		Assert.Contains("scene: ScenePlayGame", session.LastScreen());
		Assert.Equal("Infinity", Secure(session, "PlayGameMode"));
		Assert.True(string.IsNullOrEmpty(Secure(session, "IsFirstGameOver")));
	}

	[Fact]
	public void SiegeLostWhenTheCastleFallsAndTheLobbyShowsItsReward()
	{
		PlayerSession session = new PlayerSession();
		session.Run(Join(sToPrologue, sTutorial, new[]
		{
			"click csTouchController.SummonHero Hero_031 13", "click csTouchController.SummonHero Hero_031 24", "wait 1", "show",
			"wait 300", "show", "click csPopupResult.ButtonActionHome", "show", "click csPopupResult.ButtonActionReturn_OK", "wait 8", "show",
		}));
		Assert.Contains("mIngameHeroCountText = \"1/6\"", session.Output);
		Assert.DoesNotContain("mIngameHeroCountText = \"2/6\"", session.Output);
		Assert.Contains("shown popup: PopupLose", session.Output);
		Assert.Contains("mCastleHP/mHPText = \"0 / 1,000\"", session.Output);
		Assert.Contains("mHomePopup/mFieldNameText", session.Output);
		string screen = session.LastScreen();
		Assert.Contains("scene: SceneMain", screen);
		Assert.Contains("shown popup: PopupShowReward", screen);
		Assert.Contains("\"IsGameOver\":true", Secure(session, "SiegeSavedData"));
		Assert.Equal("1", Secure(session, "PlayCount_Siege"));
	}
}
