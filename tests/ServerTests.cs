/*
 * Runs the game against GameServer.Server, which each test starts on a free port and points the
 * game at through GAME_SERVER_URL, and checks both the calls the server records and what the game
 * does with the answers. The constructor sends Console output into a synchronized StringWriter so
 * the game's log can be searched, and it listens to playerSyncedDelegate. Dispose undoes both,
 * stops the server, deletes any temporary server vars file and clears the variable. Answers come
 * in on other threads, so WaitFor runs game frames with short real sleeps, and Answer wraps a
 * single WebModel call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading;
using UnityEngine;
using Xunit;

// The game against the server stand-in, started on a free port of 127.0.0.1 by each test.
public class ServerTests : IDisposable
{
	/// <summary>
	/// Set only by Start, so it stays null in the test that runs with no server.
	/// </summary>
	GameServer.Server server;
	string vars;	// the changed server vars file, if any
	readonly StringWriter log = new StringWriter();
	readonly TextWriter console = Console.Out;
	/// <summary>
	/// Null until the first sync answer, so a test can tell "not synced" from "synced again".
	/// </summary>
	bool? synced;	// the last playerSyncedDelegate's first-time flag

	public ServerTests()
	{
		// Synchronized because answers write to the log from their own threads.
		Console.SetOut(TextWriter.Synchronized(log));
		// xUnit makes a new instance for each test, so each test adds and later removes its own
		// handler.
		PlayerModel.playerSyncedDelegate += Synced;
	}

	public void Dispose()
	{
		PlayerModel.playerSyncedDelegate -= Synced;
		Console.SetOut(console);
		server?.Dispose();
		if (vars != null)
			File.Delete(vars);
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
	}

	void Synced(bool iFirstTime)
	{
		synced = iFirstTime;
	}

	// The stand-in with its server vars changed as given (null: its own file), and the game pointed at it.
	GameHost Start(Action<JsonObject> iChangeServerVars = null)
	{
		if (iChangeServerVars != null)
		{
			// The default file next to the test binaries is read, changed and written to a unique
			// temporary file; without a change, vars stays null and the server uses its own file.
			JsonObject json = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "servervars.json"))).AsObject();
			iChangeServerVars(json);
			vars = Path.Combine(Path.GetTempPath(), "servervars-" + Guid.NewGuid().ToString("N") + ".json");
			File.WriteAllText(vars, json.ToJsonString());
		}
		server = GameServer.Server.Start(0, vars);
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
		return Scene.Start();
	}

	// Runs frames in small steps while the answers come in on their own threads.
	static bool WaitFor(GameHost host, Func<bool> iDone)
	{
		// Up to 400 rounds: 20 s of game time and about 4 s of real sleep. The final check is
		// returned so the caller can assert it.
		for (int i = 0; i < 400 && !iDone(); i++)
		{
			host.Wait(0.05f);
			Thread.Sleep(10);
		}
		return iDone();
	}

	// One call's answer as its success handler gets it; a failure fails the test.
	static Dictionary<string, object> Answer(GameHost host, Action<WebModel.ConnectionSuccessfulDelegate, WebModel.ConnectionFailedDelegate> iCall)
	{
		Dictionary<string, object> result = null;
		string failure = null;
		// Success keeps the answer; failure keeps "code message", so either one ends the wait.
		iCall((r, s) => result = r, (code, message, r, s) => failure = code + " " + message);
		Assert.True(WaitFor(host, () => result != null || failure != null));
		// A failure fails the test with its code and message.
		Assert.Null(failure);
		return result;
	}

	GameServer.Call LastCall(string iPath)
	{
		// Last takes the most recent call to that path and throws if there was none.
		return server.Calls.Last(c => c.Path == iPath);
	}

	[Fact]
	public void ServerVarsAnsweredAtStartAreUsed()
	{
		GameHost host = Start(v => { v["minLevelToShowBlood"] = 3; v["diamondsPerVideo"] = 7; });

		Assert.True(WaitFor(host, () => GameModel.instance.serverVars.minLevelToShowBlood == 3));
		Assert.Equal(7, GameModel.instance.serverVars.diamondsPerVideo);
		GameServer.Call call = LastCall("resources/server_vars");
		Assert.Equal("GET", call.Method);
		// The Accept header names the app version.
		Assert.Equal("application/vnd.evtazo.battlerun-v" + GameModel.appVersion + "+json", call.Headers["Accept"]);
		Assert.Empty(Engine.Exceptions);
	}

	// A short IAPAmount keeps the other slots' amounts; a flat key past it and the later settings are used.
	[Fact]
	public void AShortIAPAmountAndAFlatKeyPastItAreUsed()
	{
		GameHost host = Start(v => { v["IAPAmount"] = new JsonArray(6000, 15000); v["coins5"] = 200000; v["diamondsPerVideo"] = 7; });

		Assert.True(WaitFor(host, () => GameModel.instance.serverVars.diamondsPerVideo == 7));
		// The two given values take the first slots, coins5 sets its slot to 200000, and the other
		// slots keep their defaults; the flat key and diamondsPerVideo, both after IAPAmount in
		// the file, are still read.
		Assert.Equal(new[] { 6000, 15000, 30000, 82000, 200000, 450000, 220, 580, 1210, 3200, 6600, 15500 }, GameModel.instance.serverVars.IAPAmount);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void PlayerSyncIsStoredAndAnsweredAndKeepsTheTotals()
	{
		GameHost host = Start();
		Assert.True(WaitFor(host, () => synced != null));
		// The first sync is a POST that creates the player, and the token the game keeps matches
		// the one the server stored.
		Assert.True(synced);
		Assert.True(GameModel.instance.isConnectedToGHServer);
		string token = Scene.Player.evtaZoToken;
		Assert.Equal(token, (string)server.GetPlayer(Scene.Player.deviceID)["token"]);
		Assert.Equal("POST", LastCall("resources/player").Method);

		synced = null;
		GameModel.instance.playerModel.AddCoins(100, IncomeType.None);
		// 100 coins on top of the starting 500 gives 600 on both sides. This second sync is a PUT
		// sent with the token, its first-time flag is false, and the token is unchanged.
		GameModel.instance.playerModel.SyncPlayerModel(true);
		Assert.True(WaitFor(host, () => synced != null));
		Assert.False(synced);
		GameServer.Call call = LastCall("resources/player");
		Assert.Equal("PUT", call.Method);
		Assert.Equal("token " + token, call.Headers["Authorization"]);
		Assert.Equal(600, (int)server.GetPlayer(Scene.Player.deviceID)["coins"]);
		Assert.Equal(600, Scene.Player.GetCoins());
		Assert.Equal(token, Scene.Player.evtaZoToken);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ARequestedRewardIsCountedInTheDailyFreebies()
	{
		GameHost host = Start();
		Assert.True(WaitFor(host, () => synced != null));

		object sender = null;
		// The wrapper records the sender passed to RequestReward before handing the answer on.
		Dictionary<string, object> reward = Answer(host, (ok, fail) => WebModel.instance.RequestReward("video", (r, s) => { sender = s; ok(r, s); }, fail, "freebie"));
		Assert.Equal("video", reward["reward_type"]);
		Assert.Equal("freebie", sender);
		JsonNode body = JsonNode.Parse(LastCall("actions/reward/collect_daily").Body);
		Assert.Equal("video", (string)body["reward_type"]);
		// The request claims one reward, and the daily count that follows shows 1 for video.
		Assert.Equal(1, (int)body["claim_amount"]);

		Dictionary<string, object> counts = Answer(host, (ok, fail) => WebModel.instance.UpdateDailyFreebieCounts(ok, fail, null));
		Assert.Equal(1, GHTool.GetIntFromDict("video", (Dictionary<string, object>)counts["daily_reward_count"]));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void UnreadNotificationsAnswerTheCount()
	{
		GameHost host = Start();
		Dictionary<string, object> answer = Answer(host, (ok, fail) => WebModel.instance.GetUnreadNotifications(ok, fail));
		Assert.Equal(0, GHTool.GetIntFromDict("unread_count", answer));
		Assert.Equal("GET", LastCall("resources/unread_messages").Method);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ANewAdvertisingIDReachesTheServer()
	{
		GameHost host = Start();
		Assert.True(WaitFor(host, () => synced != null));
		// The server echoes the new id back, and the call carries the player's token.
		Dictionary<string, object> answer = Answer(host, (ok, fail) => WebModel.instance.SendNewAdvertisingID("ad-123", ok, fail, null));
		Assert.Equal("ad-123", answer["id"]);
		GameServer.Call call = LastCall("advertising_id");
		Assert.Equal("ad-123", (string)JsonNode.Parse(call.Body)["id"]);
		Assert.Equal("token " + Scene.Player.evtaZoToken, call.Headers["Authorization"]);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AnAndroidPurchaseIsNotVerifiedAndMarksTheHacker()
	{
		GameHost host = Start();
		string sku = IAPModel.GetIAPIdentifier(IAPItem.coins1);
		// The purchase is not verified by the server, so the player is marked an IAP hacker and no
		// coins are added to the starting 500.
		GoogleIAB.TestCompletePurchase(sku);

		Assert.True(WaitFor(host, () => Scene.Player.isHacker));
		Assert.Equal("iap_hacker", Scene.Player.hackerType);
		Assert.Equal(sku, (string)JsonNode.Parse(LastCall("actions/iap_verify/android").Body)["product_id"]);
		Assert.Equal(500, Scene.Player.GetCoins());
		Assert.Empty(Engine.Exceptions);
	}

	// Rules: an error answer goes to the failure handler with its code, message and sender.
	[Fact]
	public void AnErrorAnswerReachesTheFailureHandlerOnly()
	{
		GameHost host = Start();
		Assert.True(WaitFor(host, () => synced != null));
		// The first claim succeeds, so the second one is already claimed.
		Answer(host, (ok, fail) => WebModel.instance.RequestReward("video", ok, fail, null));

		bool succeeded = false;
		string failure = null;
		WebModel.instance.RequestReward("video", (r, s) => succeeded = true, (code, message, r, s) => failure = code + " " + message + " " + s, "again");
		Assert.True(WaitFor(host, () => failure != null));
		// The failure handler gets the error code, the message and the sender "again", and the
		// success handler never runs.
		Assert.Equal(WebModel.ERROR_CODE_REWARDS_CLAIMED + " rewards claimed again", failure);
		Assert.False(succeeded);
		Assert.Empty(Engine.Exceptions);
	}

	// need_update calls neither handler: it is only logged; the game keeps its defaults and goes on.
	[Fact]
	public void NeedUpdateIsOnlyLogged()
	{
		GameHost host = Start(v => { v["latestVersion"] = "99.0"; v["minLevelToShowBlood"] = 3; });
		bool called = false;
		// Neither of these handlers may run once the answer is need_update.
		WebModel.instance.GetServerTime((r, s) => called = true, (code, message, r, s) => called = true);

		// At least four calls have been made, and each one has logged the prompt once.
		Assert.True(WaitFor(host, () => server.Calls.Count >= 4
			&& Count(log.ToString(), "prompt to ask player to update game to:99.0") == server.Calls.Count));
		Assert.False(called);
		Assert.Null(synced);
		// The changed vars are not applied, no sync happens and the token stays as it started.
		Assert.Equal(5, GameModel.instance.serverVars.minLevelToShowBlood);
		Assert.Equal("", Scene.Player.evtaZoToken);
		Assert.Empty(Engine.Exceptions);
	}

	// With no server: each failure handler runs, the server vars keep their defaults and the game goes on.
	[Fact]
	public void WithNoServerTheFailureHandlersRunAndTheGameGoesOn()
	{
		// No server is started here, so every call fails.
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", Scene.NoServer);
		GameHost host = Scene.Start();

		// The three failure handlers have all logged, each with its message as the game writes it.
		Assert.True(WaitFor(host, () => log.ToString().Contains("SyncServerVarsFailedfulHander")
			&& log.ToString().Contains("SyncPlayerModel failed") && log.ToString().Contains("GetServerTime failed")));
		Assert.False(GameModel.instance.isConnectedToGHServer);
		Assert.Null(synced);
		Assert.Equal(5, GameModel.instance.serverVars.minLevelToShowBlood);
		// The server vars keep their defaults, the game still loads, and the menu still opens.
		Assert.Equal(30, GameModel.instance.serverVars.syncPlayerModelWait);
		Assert.True(GameModel.instance.isGameLoaded);
		Assert.True(host.Press("OpenMenuButton"));
		Assert.Empty(Engine.Exceptions);
	}

	static int Count(string iText, string iPart)
	{
		// Counts the non-overlapping occurrences from the length each one removes, for example
		// "abab" with "ab" gives (4 - 0) / 2 = 2; iPart must not be empty.
		return (iText.Length - iText.Replace(iPart, "").Length) / iPart.Length;
	}
}
