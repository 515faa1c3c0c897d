/*
 * Holds TestWorld, the shared harness the core tests import statically, and tests that talk to the
 * local GameServer through the game's HTTP manager. TestWorld keeps the server in a static field
 * and points the persistent data path at a new temp folder on every Start. That shared state
 * depends on tests running one at a time, which the assembly attribute disabling parallelization
 * provides. Requests complete only as frames are stepped, so every wait goes through Until, which
 * steps the engine until a condition holds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using GameServerStandIn;
using UnityEngine;
using Valvivel.JSON;
using Xunit;
using static TestWorld;

// A bare run of the game's classes: a fresh engine and save, the server stand-in, frames stepped by hand.
static class TestWorld
{
	/// <summary>
	/// Static so that the next Start can dispose the previous test's server before it starts a new
	/// one.
	/// </summary>
	static GameServer sServer;

	public static void Start()
	{
		Engine.Reset();
		Application.persistentDataPath = Directory.CreateTempSubdirectory("core-test-").FullName;
		Application.temporaryCachePath = Path.Combine(Application.persistentDataPath, "cache");
		Relaunch();
		if (sServer != null)
			sServer.Dispose();
		string repo = AppContext.BaseDirectory;
		// Walks up from the test binaries' folder to the folder that holds Game.sln; the server is
		// started on that folder's data directory.
		while (!File.Exists(Path.Combine(repo, "Game.sln")))
			repo = Path.GetDirectoryName(repo.TrimEnd(Path.DirectorySeparatorChar));
		sServer = GameServer.Start(Path.Combine(repo, "data"), 0);
		Environment.SetEnvironmentVariable("GAME_SERVER", sServer.Url);
	}

	// What a new start of the program reads back: PlayerPrefs from its file and a new csPlayerSecure.
	public static void Relaunch()
	{
		PlayerPrefs.Reload();
		// Clears the private static singleton field, so the next GetInstance builds a new
		// csPlayerSecure from the reloaded prefs.
		typeof(csPlayerSecure).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	public static void Until(Func<bool> _done)
	{
		// At most 300 frames are stepped; the check after the loop makes a condition that never
		// comes true fail the test instead of waiting forever.
		for (int i = 0; i < 300 && !_done(); i++)
			Engine.Step();
		Assert.True(_done());
	}

	public static JSONObject Call(Action<csSolrofenHttpManager.HttpResponser> _request)
	{
		JSONObject reply = null;
		// The response status is ignored and only the JSON body is kept; a null body would never
		// end the wait.
		_request(delegate (JSONObject _result, csSolrofenHttpManager.ResponseStatus _status) { reply = _result; });
		Until(() => reply != null);
		return reply;
	}

	public static string Status(JSONObject _reply) { return _reply.GetField("status").str; }

	public static string Result(JSONObject _reply, string _field) { return _reply.GetField("result").GetField(_field).str; }

	// A guest login, keeping the token and user id as the login screen does; returns USER_ID.
	public static string Login(string _guestId)
	{
		csSolrofenHttpManager http = csSolrofenHttpManager.GetInstance();
		JSONObject reply = Call(r => http.CheckPlayerLogin(r, "guest", _guestId));
		// "1" is the success status; the token, user id and data version are stored only after it.
		Assert.Equal("1", Status(reply));
		http.SetPlayerAccessToken(Result(reply, "ACCESSTOKEN"));
		http.SetUId(Result(reply, "USER_ID"));
		csDataReadWriteManager.SetCurrentUserDataVersion(Result(reply, "DATA_VERSION"));
		return Result(reply, "USER_ID");
	}

	// The table download as csSolrofenBundleDownController runs it.
	public static void LoadTables()
	{
		bool done = false;
		// The table coroutine is hosted on the HTTP manager singleton; a callback that reports
		// false leaves done unset, so Until keeps stepping.
		csSolrofenHttpManager.GetInstance().StartCoroutine(csSingleton<csGameInfoManager>.GetInstance().LoadTableData_Web(delegate (bool _isDone) { done = _isDone; }));
		Until(() => done);
	}
}

public class ServerTests
{
	[Fact]
	public void SaveMadeOnOneDeviceComesBackOnAnother()
	{
		Start();
		Login("save-a");
		csPlayerSecure.GetInstance().SetString("PLAYER_GEM", "321");
		csDataReadWriteManager.ResultType saved = csDataReadWriteManager.ResultType.Result_Fail;
		bool done = false;
		csDataReadWriteManager.GetInstance().TryToStartSaveManager(t => { saved = t; done = true; });
		Until(() => done);
		Assert.Equal(csDataReadWriteManager.ResultType.Result_Success, saved);

		// A reset engine and a new data folder act as a second device, while the same server keeps
		// the saved data.
		Engine.Reset();
		Application.persistentDataPath = Directory.CreateTempSubdirectory("core-test-").FullName;
		Relaunch();
		// The new device starts with no local gems.
		Assert.Equal("", csPlayerSecure.GetInstance().GetString("PLAYER_GEM"));
		Login("save-a");
		done = false;
		// The callback's result is ignored here; the gem value coming back after login shows that
		// the save manager pulled the server copy.
		csDataReadWriteManager.GetInstance().TryToStartSaveManager(t => done = true);
		Until(() => done);
		Assert.Equal("321", csPlayerSecure.GetInstance().GetString("PLAYER_GEM"));
	}

	[Fact]
	public void TablesDownloadAndReadByKey()
	{
		Start();
		LoadTables();
		csGameInfoManager info = csSingleton<csGameInfoManager>.GetInstance();
		Assert.True(info.mIsDataLoadComplete);
		Dictionary<string, string> hero = info.GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Hero, "Hero_001");
		Assert.Equal("420", hero["Hp"]);
		Assert.Equal("Spear", hero["Att_Type"]);
		// Table rows are looked up by string key, so "2" is a row key and not a position.
		Assert.Equal("Gem", info.GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Box_Slot_price, "2")["Type"]);
	}

	[Fact]
	public void RealMoneyPurchaseGivesNothingWhileTheStoreAnswersUnpaid()
	{
		Start();
		LoadTables();
		PlayerStandIn.Scenes.Register(TextWriter.Null);
		Engine.RegisterScene("ShopTest", "PopupController", typeof(csPopupController));
		Engine.LoadFirstScene("ShopTest");
		csPopupController popups = Engine.FindActive<csPopupController>();
		popups.ShowPopupShop(2);
		csPopupShopNew shop = Engine.FindActive<csPopupShopNew>();
		csCashItemInfoManager cash = csCashItemInfoManager.GetInstance();

		shop.BuyInAppProduct("rush_inapp_600gem");
		shop.mAskPopup.ButtonActionOK();
		// One frame is stepped after OK so the refused payment is processed before the checks.
		Engine.Step();
		Assert.Equal("0", cash.GetItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gem).ToString());
		Assert.Equal("0", cash.GetItemCount("Purchased_Item_InAppCount_rush_inapp_600gem").ToString());
		// The loading indicator must not be left showing after a refused payment.
		Assert.False(popups.mLoadingIndicator.activeSelf);

		// The flag is static, so the finally block resets it even if the purchase throws, and
		// later tests again see unpaid answers.
		Store.StoreBilling.TestPaymentAccepted = true;
		try
		{
			shop.BuyInAppProduct("rush_inapp_600gem");
			shop.mAskPopup.ButtonActionOK();
		}
		finally
		{
			Store.StoreBilling.TestPaymentAccepted = false;
		}
		// Checked without stepping a frame: 600 gems are granted during the accepted purchase
		// call.
		Assert.Equal("600", cash.GetItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gem).ToString());
	}
}
