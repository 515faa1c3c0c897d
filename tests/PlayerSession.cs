using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using PlayerStandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the Player in-process, as a person typing commands would; each session starts from a new save
// unless one is handed on.
public class PlayerSession
{
	public readonly string SaveFolder;
	public string Output = "";
	// a running server stand-in to use instead of the Player's own (the Player's --server), e.g. one that two sessions share
	public string ServerUrl;

	public PlayerSession(string _saveFolder = null)
	{
		SaveFolder = _saveFolder ?? Directory.CreateTempSubdirectory("game-test-").FullName;
	}

	// A new session whose save holds _data, overridden by the "key=value" pairs of _save, in the game's own format
	// (csPlayerSecure, one PlayerPrefs.json entry), as if the game had written it.
	public static PlayerSession WithSave(Dictionary<string, string> _data, string _save = "")
	{
		PlayerSession session = new PlayerSession();
		foreach (string pair in _save.Split(' ', StringSplitOptions.RemoveEmptyEntries))
			_data[pair.Substring(0, pair.IndexOf('='))] = pair.Substring(pair.IndexOf('=') + 1);
		File.WriteAllText(Path.Combine(session.SaveFolder, "PlayerPrefs.json"),
			JsonSerializer.Serialize(new Dictionary<string, string[]> { { "csPlayerSecure", new[] { "s", JsonSerializer.Serialize(_data) } } }));
		return session;
	}

	// A value the game keeps in csPlayerSecure, as saved; "" when not set.
	public string Saved(string _key)
	{
		Dictionary<string, string[]> prefs = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(Path.Combine(SaveFolder, "PlayerPrefs.json")));
		Dictionary<string, string> data = JsonSerializer.Deserialize<Dictionary<string, string>>(prefs["csPlayerSecure"][1]);
		return data.TryGetValue(_key, out string value) ? value : "";
	}

	// From the program's start: the title movie, a guest login, Start, and the nickname a first login asks for.
	public static string[] FirstLogin(string _nickname)
	{
		return new[] { "wait 6", "click csLoginController.ButtonActoinLoginGuest", "wait 2", "click csLoginController.ButtonActionStart", "wait 2",
			"input csLoginController.mInputField " + _nickname, "click csLoginController.ButtonActionInputNickname", "wait 5" };
	}

	public string RunFrom(string _scene, params string[] _commands)
	{
		StringWriter output = new StringWriter();
		PlayerHost.Run(new PlayerOptions { SaveFolder = SaveFolder, Scene = _scene, ServerUrl = ServerUrl }, _commands, output);
		Output = output.ToString();
		return Output;
	}

	public string Run(params string[] _commands)
	{
		return RunFrom(null, _commands);
	}

	// The part of the output after the last "> show".
	public string LastScreen()
	{
		int at = Output.LastIndexOf("> show", StringComparison.Ordinal);
		return at < 0 ? "" : Output.Substring(at);
	}
}
