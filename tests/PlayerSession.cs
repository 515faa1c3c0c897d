using System;
using System.IO;
using PlayerStandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the Player in-process, as a person typing commands would; each session starts from a new save
// unless one is handed on.
public class PlayerSession
{
	public readonly string SaveFolder;
	public string Output = "";

	public PlayerSession(string _saveFolder = null)
	{
		SaveFolder = _saveFolder ?? Directory.CreateTempSubdirectory("game-test-").FullName;
	}

	public string RunFrom(string _scene, params string[] _commands)
	{
		StringWriter output = new StringWriter();
		PlayerHost.Run(new PlayerOptions { SaveFolder = SaveFolder, Scene = _scene }, _commands, output);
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
