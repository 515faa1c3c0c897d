/*
 * Runs the login and loading scenes through PlayerSession or PlayerHost and checks what the title,
 * sign-in, nickname, server-state and relaunch flows leave on screen and in the saved files.
 * Helpers write the server's account list (GameServer.json) and the device's PlayerPrefs.json into
 * the session's SaveFolder before Run, and read PlayerPrefs.json back afterwards. Each stored pref
 * is a two-element string array whose second element is the value, and the game save sits under
 * csPlayerSecure as one JSON string inside it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using GameServerStandIn;
using PlayerStandIn;
using Xunit;

// The login and loading scenes (jobs L1-L8, G1), typed through the Player.
public class LoginJobsTests
{
	const string Guest = "click csLoginController.ButtonActoinLoginGuest";
	const string Start = "click csLoginController.ButtonActionStart";

	// The server's account "Tom" (guest G1) holding _serverSave at _serverVersion.
	static PlayerSession ServerKnowsTom(Dictionary<string, string> _serverSave = null, int _serverVersion = 0)
	{
		PlayerSession session = new PlayerSession();
		// One guest account with user id 100001 and platform uid G1, whose data version and save
		// are the arguments; a null save becomes an empty map.
		var player = new { UserId = "100001", Type = "guest", PlatformUid = "G1", Nick = "Tom", DataVersion = _serverVersion, Data = _serverSave ?? new Dictionary<string, string>() };
		File.WriteAllText(Path.Combine(session.SaveFolder, "GameServer.json"), JsonSerializer.Serialize(new { Players = new[] { player } }));
		return session;
	}

	// This device signed in before as guest G1 and holds _save (csPlayerSecure), or a guest id only.
	static void Device(PlayerSession _session, string _guestId, Dictionary<string, string> _save = null)
	{
		// Each pref is a pair with the "s" tag first and the value second; Prefs reads index 1
		// back.
		Dictionary<string, string[]> prefs = new Dictionary<string, string[]> { ["Account_GuestUID"] = new[] { "s", _guestId } };
		// Only the id G1 is recorded as signed in, with guest as login type; any other id stores
		// just the guest id.
		if (_guestId == "G1")
		{
			prefs["Account_LoginType"] = new[] { "s", "guest" };
			prefs["Account_LoginUID"] = new[] { "s", "G1" };
		}
		if (_save != null)
			prefs["csPlayerSecure"] = new[] { "s", JsonSerializer.Serialize(_save) };
		File.WriteAllText(Path.Combine(_session.SaveFolder, "PlayerPrefs.json"), JsonSerializer.Serialize(prefs));
	}

	static Dictionary<string, string> Prefs(PlayerSession _session)
	{
		Dictionary<string, string> values = new Dictionary<string, string>();
		string file = Path.Combine(_session.SaveFolder, "PlayerPrefs.json");
		// With no prefs file yet the map is empty, so ContainsKey checks work before any sign-in.
		if (!File.Exists(file))
			return values;
		foreach (KeyValuePair<string, string[]> pair in JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(file)))
			values[pair.Key] = pair.Value[1];
		return values;
	}

	static Dictionary<string, string> Save(PlayerSession _session)
	{
		// Throws KeyNotFoundException when no csPlayerSecure pref has been written.
		return JsonSerializer.Deserialize<Dictionary<string, string>>(Prefs(_session)["csPlayerSecure"]);
	}

	[Fact]
	public void TitleLoadsThenSkipsItsAnimation()
	{
		PlayerSession session = new PlayerSession();
		session.Run("wait 10", "click csLoginController.ButtonActionAnimationSkip", "show");
		Assert.Contains("scene: SceneLogin", session.LastScreen());
		Assert.Contains("anim: GameController/mSkipAnimator = Skip", session.LastScreen());
	}

	[Fact]
	public void PlatformSignInFailsAndGuestSignsIn()
	{
		PlayerSession session = new PlayerSession();
		// Start, then the three platform buttons: none of them signs in, so no login type is
		// stored and the scene stays on login.
		session.Run("wait 6", Start, "wait 2", "click csLoginController.ButtonActionGooglePlus", "click csLoginController.ButtonActionFacebook",
			"click csLoginController.ButtonActionGameCenter", "wait 2", "show");
		Assert.Contains("scene: SceneLogin", session.LastScreen());
		Assert.False(Prefs(session).ContainsKey("Account_LoginType"));

		// The same session goes on: wait 6 and then the guest login store guest as the login type.
		session.Run("wait 6", Guest, "wait 2");
		Assert.Equal("guest", Prefs(session)["Account_LoginType"]);
	}

	[Fact]
	public void FirstRunNamesThePlayerGrantsStarterHeroesAndStartsThePrologue()
	{
		PlayerSession session = new PlayerSession();
		// A guest without a save is asked for a nickname; submitting one leads to the prologue,
		// the first tutorial mode and three starter heroes at level 1.
		session.Run("wait 6", Guest, "wait 2", Start, "wait 2", "input csLoginController.mInputField Ann", "click csLoginController.ButtonActionInputNickname", "wait 4", "show");
		Assert.Contains("scene: Prologue", session.LastScreen());
		Assert.Contains("mMessageText = \"Welcome to the academy!\"", session.LastScreen());
		Dictionary<string, string> save = Save(session);
		Assert.Equal("Ann", save["PlayerNickName"]);
		Assert.Equal("Tutorial_00", save["PlayGameMode"]);
		Assert.Equal("Hero_031", save["MainHero"]);
		foreach (string hero in new[] { "Hero_031", "Hero_001", "Hero_002" })
			Assert.Equal("1", save[hero + "_Level"]);
	}

	[Fact]
	public void NicknameEmptyBadOrTakenIsRefused()
	{
		PlayerSession session = ServerKnowsTom();
		string name = "input csLoginController.mInputField ";
		string send = "click csLoginController.ButtonActionInputNickname";
		// Three submissions in order: the empty field keeps the login scene, "a!" breaks the
		// 2-to-12 letters-or-digits rule, and the lowercase form of the server account's nickname
		// is refused as taken.
		session.Run("wait 6", Guest, "wait 2", send, "wait 1", "show", name + "a!", send, "wait 1", "show", name + "tom", send, "wait 1", "show");
		string[] screens = session.Output.Split("> show");
		Assert.Contains("scene: SceneLogin", screens[1]);
		Assert.Contains("mMessageText = \"Use 2 to 12 letters or digits for your nickname.\"", screens[2]);
		Assert.Contains("mMessageText = \"That nickname is already taken.\"", screens[3]);
		Assert.Contains("scene: SceneLogin", screens[3]);
	}

	[Fact]
	public void BannedAccountIsToldAndStays()
	{
		PlayerSession session = new PlayerSession();
		// The guest id banned-guest gets the cheating block message carrying user id 100001 and
		// stays on the login scene.
		Device(session, "banned-guest");
		session.Run("wait 6", Guest, "wait 1", "show");
		Assert.Contains("mMessageText = \"Blocked for cheating[100001]\"", session.LastScreen());
		Assert.Contains("scene: SceneLogin", session.LastScreen());
	}

	[Fact]
	public void StartChecksTheServerStateAndVersion()
	{
		// Each case gets the same temporary data folder, with the repository's settingfile linked
		// in and its own server.json written; the first case is open at version 1.0.1 and the
		// second closed at 1.0.0.
		string data = Directory.CreateTempSubdirectory("game-server-").FullName;
		string repo = AppContext.BaseDirectory;
		// The first pass only drops BaseDirectory's trailing separator; later passes climb until
		// Game.sln is found.
		while (!File.Exists(Path.Combine(repo, "Game.sln")))
			repo = Path.GetDirectoryName(repo);
		Directory.CreateSymbolicLink(Path.Combine(data, "settingfile"), Path.Combine(repo, "data", "settingfile"));
		foreach (string server in new[] { "{\"open\":true,\"version\":\"1.0.1\"}", "{\"open\":false,\"version\":\"1.0.0\"}" })
		{
			File.WriteAllText(Path.Combine(data, "server.json"), server);
			// The using block stops each server before the next case rewrites server.json, and
			// PlayerHost.Run writes its transcript into the StringWriter.
			using (GameServer running = GameServer.Start(data))
			{
				StringWriter output = new StringWriter();
				PlayerHost.Run(new PlayerOptions { SaveFolder = Directory.CreateTempSubdirectory("game-test-").FullName, ServerUrl = running.Url },
					new[] { "wait 6", Start, "wait 2", "show", "click csPopupEndNotice.ButtonActionMoveMarket", "wait 1" }, output);
				// Closed server: the maintenance message, and the application quits; open server
				// with a newer version: the update message, and the market button does not quit.
				Assert.Contains(server.Contains("false") ? "The server is closed for maintenance." : "A new version is out. Please update the game.", output.ToString());
				Assert.Equal(server.Contains("false"), output.ToString().Contains("application quit"));
			}
		}
	}

	// A returning player's guest login and start reach the lobby, loading the save that the server holds (newer than the device's).
	[Fact]
	public void ReturningPlayerLoadsTheServerSaveAndEntersTheLobby()
	{
		// Server data version 3 with 250 gold and the tutorial cleared; the device holds the
		// signed-in guest id but no save, so the lobby's 250 gold can only come from the server.
		Dictionary<string, string> serverSave = new Dictionary<string, string> { ["PlayerNickName"] = "Tom", ["Claer_Tutorial"] = "Y", ["MainHero"] = "Hero_031", ["Hero_031_Level"] = "1", ["PLAYER_GOLD"] = "250" };
		PlayerSession session = ServerKnowsTom(serverSave, 3);
		Device(session, "G1");
		session.Run("wait 6", Guest, Start, "wait 3", "show");
		Assert.Contains("scene: SceneMain", session.LastScreen());
		Assert.Contains("mGoldText = \"250\"", session.LastScreen());
		Assert.Equal("Y", Save(session)["Claer_Tutorial"]);
	}

	[Fact]
	public void InterruptedSiegeIsSettledOnRelaunch()
	{
		// A siege save left with IsGameOver false carries 120 gold, 30 honor, 5 gems and 4
		// friendship. Relaunching with only start, as the device is already signed in as G1, pays
		// them into PLAYER_GOLD, PLAYER_BADGE, PLAYER_GEM and Hero_031_Friendship and marks the
		// siege over.
		string siege = "{\"MainHero\":{\"HeroKey\":\"Hero_031\"},\"HeroList\":[],\"Hero_031_Friendship_Temp\":4,\"SpellCardList\":[],\"Reward\":{\"Gold\":{\"Value\":120},\"Honor\":{\"Value\":30},"
			+ "\"Wealth\":[{\"Key\":\"PLAYER_GEM\",\"Count\":5}],\"Box\":[]},\"FieldType\":\"STAGETYPE_GRASS\",\"IsGameOver\":false}";
		PlayerSession session = ServerKnowsTom();
		Device(session, "G1", new Dictionary<string, string> { ["PlayerNickName"] = "Tom", ["MainHero"] = "Hero_031", ["Hero_031_Level"] = "1", ["SiegeSavedData"] = siege, ["houseHeroList"] = "{\"HeroList\":[{\"HeroKey\":\"Hero_031\"}]}" });
		session.Run("wait 6", Start, "wait 3", "show");
		Assert.Contains("scene: SceneMain", session.LastScreen());
		Dictionary<string, string> save = Save(session);
		Assert.Equal(new[] { "120", "30", "5" }, new[] { save["PLAYER_GOLD"], save["PLAYER_BADGE"], save["PLAYER_GEM"] });
		Assert.Contains("\"IsGameOver\":true", save["SiegeSavedData"]);
		Assert.Equal("4", save["Hero_031_Friendship"]);
	}
}
