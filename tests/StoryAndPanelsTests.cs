/*
 * Runs the story scene and the developer test panels through PlayerSession, then checks their
 * screen dumps and Debug.Log lines. The local Run helper swaps Console.Error for a StringWriter
 * while a session runs and restores it even if the run throws. The returned text is therefore the
 * session output followed by the captured log. Story tests start from a save written by StorySet,
 * which names the story to show and the scene to return to.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

// The story scene (S1; nothing in src opens it, so the `scene` command does, after the program's start)
// and the developer test panels, each started with --scene. Debug.Log lines go to stderr, kept here.
public class StoryAndPanelsTests
{
	static string Run(PlayerSession _session, string _scene, params string[] _commands)
	{
		TextWriter error = Console.Error;
		StringWriter log = new StringWriter();
		Console.SetError(log);
		try { _session.RunFrom(_scene, _commands); }
		finally { Console.SetError(error); }
		return _session.Output + log;
	}

	// csStoryGameController.SetStoryEvent(_key, "SceneLogin") as saved by the game.
	static PlayerSession StorySet(string _key = "Story_01")
	{
		// SceneLogin is the scene the story returns to when it ends or is skipped.
		return PlayerSession.WithSave(new Dictionary<string, string> { ["Turn_To_StoryKey"] = _key, ["Turn_To_StoryScene"] = "SceneLogin" });
	}

	[Fact]
	public void StoryShowsItsLinesOnNextThenReturnsAndIsMarkedShown()
	{
		PlayerSession session = StorySet();
		string output = Run(session, null, "wait 6", "scene SceneStory", "wait 6", "show", "click csStoryGameController.ButtonActionNext", "show",
			"click csStoryGameController.ButtonActionNext", "wait 3", "show");
		// Splitting on "> show" makes screens[0] the output before the first show and screens[n]
		// the dump of the nth show.
		string[] screens = output.Split("> show");
		Assert.Contains("mLeftNameText = \"Ria\"", screens[1]);
		Assert.Contains("mBalloonLeft/mMessageText = \"Is this the academy? It is bigger than I thought.\"", screens[1]);
		// Until Next is clicked, only the left balloon shows a line.
		Assert.DoesNotContain("mBalloonRight/mMessageText", screens[1]);
		Assert.Contains("mLeftPosBase/Hero_031(Clone)/mAnimator = Idle", screens[1]);
		Assert.Contains("mRightPosBase/Hero_003(Clone)/mAnimator = Idle", screens[1]);
		Assert.Contains("mBalloonRight/mMessageText = \"Welcome. Your first lesson starts at the gate.\"", screens[2]);
		// After the second Next and three seconds, the story has ended and returned to the login
		// scene.
		Assert.Contains("scene: SceneLogin", session.LastScreen());
		// The raw file is searched because the shown-flag key only has to appear somewhere in the
		// save.
		Assert.Contains("Story_01_Is_SHOW", File.ReadAllText(Path.Combine(session.SaveFolder, "PlayerPrefs.json")));
	}

	[Fact]
	public void StorySkipReturnsBeforeAnyLine()
	{
		PlayerSession session = StorySet("Story_02");
		// The show at one second catches the heroes' entry animations before Skip is clicked.
		Run(session, null, "wait 6", "scene SceneStory", "wait 1", "show", "click csStoryGameController.ButtonActionSkip", "wait 3", "show");
		Assert.Contains("mLeftPosBase/Hero_001(Clone)/mAnimator = Walk", session.Output);
		Assert.Contains("mRightPosBase/Hero_002(Clone)/mAnimator = Idle", session.Output);
		Assert.Contains("scene: SceneLogin", session.LastScreen());
		// None of Story_02's lines may have been written after the skip.
		Assert.DoesNotContain("Lio, wait for me!", session.Output);
	}

	[Fact]
	public void HttpPanelChecksServerLogsInSavesAndReadsAllData()
	{
		PlayerSession session = new PlayerSession();
		string output = Run(session, "csTestHttpSolrofen", "click csTestHttpSolrofen.ButtonActionCheckServer", "wait 1", "show",
			"click csTestHttpSolrofen.ButtonActionCheckLogin", "wait 1", "click csTestHttpSolrofen.ButtonAction_SaveDataAll_Server", "wait 1",
			"click csTestHttpSolrofen.ButtonAction_LoadDataAll_Server", "wait 1", "click csTestHttpSolrofen.ButtonActionGoogleLogin");
		Assert.Contains("\"NEED_UPDATE\":\"N\"", output);
		Assert.Contains("ButtonActionCheckLogin accessToken received", output);
		// This pair comes back only if the save-all and load-all round trip through the server
		// worked.
		Assert.Contains("KEY_19 : Value_19", output);
		Assert.Contains("not signed in", output);
	}

	[Fact]
	public void HttpPanelCouponUsedTwiceIsRefused()
	{
		PlayerSession session = new PlayerSession();
		Run(session, "csTestHttpSolrofen", "click csTestHttpSolrofen.ButtonActionCheckLogin", "wait 1", "input csTestHttpSolrofen.mCouponString ONCEONLY",
			"click csTestHttpSolrofen.ButtonActionCoupon", "wait 1", "show", "click csTestHttpSolrofen.ButtonActionCoupon", "wait 1", "show");
		string[] screens = session.Output.Split("> show");
		Assert.Contains("\"status\":\"1\"", screens[1]);
		Assert.Contains("\"ITEM_KEY\":\"Item_03\"", screens[1]);
		// Status "-3" is the refusal of the second use, and no item is granted.
		Assert.Contains("\"status\":\"-3\"", screens[2]);
	}

	[Fact]
	public void AdPanelShowsTheVideoAndRewards()
	{
		string output = Run(new PlayerSession(), "csTestAD", "click csTestAD.InitData", "wait 1", "click csTestAD.ButtonActionShow", "wait 2", "show");
		// The expected text is logged by the reward callback after the video finishes.
		Assert.Contains("여기서 보상을 주면됩니다", output);
	}

	[Theory]
	[InlineData("csTestBigFloat", "key A", "WHAT ==>21    : 2440075")]
	[InlineData("csTestJsonObject", "click csTestJsonObject.TestFunc", "keyList null")]
	[InlineData("csTestPurchaseInApp", "click csTestPurchaseInApp.TestFunc", "로거스테이트:True")]
	[InlineData("csPopupTestModule", "key Q", "shown popup: PopupQuest")]
	public void SmallPanelDoesWhatItsCodeDoes(string _scene, string _command, string _expected)
	{
		string output = Run(new PlayerSession(), _scene, "wait 1", _command, "wait 1", "show");
		Assert.Contains(_expected, output);
		// The combined output and log are checked, so an exception logged by any panel fails its
		// case.
		Assert.DoesNotContain("Exception", output);
	}
}
