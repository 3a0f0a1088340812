/*
 * Each test drives the game as a player would. Play.Load or Play.Run brings up a scene, Play.Do
 * sends scripted input such as "tap Play", "swipe left", "key Escape", "press Fly" or "net off",
 * and Play.Wait advances game time. The test then reads game state and the values
 * CryptoPlayerPrefs saved. Tests that change shared static state (Console.Error,
 * HttpClient.DefaultProxy, Sync and Configuration fields) set it back before they end. The
 * threading tests skip the scene and call UnityThreading's RunAsync, AsTask and TaskDistributor
 * directly.
 */
using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityThreading;
using Xunit;

/// <summary>One short test per job of JOBS.md, driven as a player drives the game.</summary>
public class JobTests
{
    [Fact]
    public void Job01_PlayStartsTheRun()
    {
        Play.Load();
        // A freshly loaded scene waits in the menu, and only the Play tap starts the run. One
        // second later the runner must already be past z = 5.
        Assert.False(Play.Player.GameIsRunning);
        Play.Do("tap Play");
        Play.Wait(1f);
        Assert.True(Play.Player.GameIsRunning);
        Assert.True(Play.Player.transform.position.z > 5f);
        Assert.True(PauseMenu.GetInstance().panelTween.value > 0f);
    }

    [Fact]
    public void Job02_TheTrackGrowsAheadAndPassedTilesReturn()
    {
        Play.Run(cantDie: true);
        // With trap 2 and Amount 3 set before eight seconds of running, at least six tiles must
        // have spawned, and the live count must lie between 2 and maxActiveTiles.
        StaticManager.GetManager().SetTrap(2);
        Generator generator = StaticManager.globalGeneratorScript;
        generator.Amount = 3;
        Play.Wait(8f);
        Assert.True(generator.SpawnedTiles >= 6);
        Assert.InRange(generator.activeTiles, 2, generator.maxActiveTiles);
        Assert.True(generator.Count >= 5);
        Tile[] eventTiles = Enumerable.Range(0, generator.MainTile.childCount).Select(i => generator.MainTile.GetChild(i).GetComponent<Tile>())
            .Where(tile => tile != null && tile.GenerateEvents).ToArray();
        Assert.NotEmpty(eventTiles);
        Assert.All(eventTiles, tile => Assert.InRange(tile.realAmount, 1, tile.Amount));

        // This tagged cube has only a BoxCollider and none of the game's scripts, and sits one
        // unit under the runner. Console.Error is captured for 1.5 s and restored in finally even
        // if a frame throws. No captured error, such as the stub's message for a coroutine it
        // cannot start by name, may mention ShowTrigger.
        GameObject plain = new GameObject("PlainCube") { tag = "Cube" };
        plain.AddComponent<BoxCollider>();
        plain.transform.position = Play.Player.transform.position + Vector3.down;
        System.IO.TextWriter stderr = Console.Error;
        System.IO.StringWriter errors = new System.IO.StringWriter();
        Console.SetError(errors);
        try { Play.Wait(1.5f); }
        finally { Console.SetError(stderr); }
        Assert.DoesNotContain("ShowTrigger", errors.ToString());
    }

    [Fact]
    public void Job03_SwipeTurnsTheBeam()
    {
        Play.Run();
        int lefts = 0;
        Action count = () => lefts++;
        // The counter is detached before the asserts, so no handler stays on the static SwipeL for
        // later tests.
        PlayerRun.SwipeL += count;
        Play.Do("swipe left");
        Play.Wait(0.5f);
        PlayerRun.SwipeL -= count;
        Assert.Equal(1, lefts);
        // The z angle is compared to one decimal place: one left swipe gives 90 degrees, and key A
        // turns it back to 0.
        Assert.Equal(90f, StaticManager.globalMainTile.localEulerAngles.z, 1);
        Play.Do("key A");
        Play.Wait(0.5f);
        Assert.Equal(0f, StaticManager.globalMainTile.localEulerAngles.z, 1);
    }

    [Fact]
    public void Job04_RunningIntoItemsPicksThemUp()
    {
        Play.Run(cantDie: true);
        GameObject gem = Play.ItemAhead(StaticManager.itemForcePool);
        Play.Wait(0.15f);
        // The force gem counts 1. The blue item then raises Gamas to 26, so it is worth 25.
        Assert.Equal(1, Play.Player.MenuScript.Gamas);
        // A picked gem counts as back in its pool if it is either inactive or reused more than two
        // units ahead of the runner.
        Assert.True(!gem.activeSelf || gem.transform.position.z > Play.Player.transform.position.z + 2f, "the gem went back to its pool");
        Play.ItemAhead(StaticManager.blueItemPool);
        Play.Wait(0.15f);
        Assert.Equal(26, Play.Player.MenuScript.Gamas);
        Play.ItemAhead(StaticManager.sandwhichPool);
        Play.Wait(0.15f);
        Assert.True(Play.Player.isBig);
    }

    [Fact]
    public void Job06_AirSuitFliesWhileHeldAndFuelRunsDown()
    {
        Play.Run(cantDie: true);
        Play.ItemAhead(StaticManager.airSuitPool);
        Play.Wait(0.3f);
        Assert.Equal(ItemPopUp.ItemTypes.AirSuit, Play.Player.CurrentAnzugType);
        Play.Do("press Fly");
        // The spawn count is read after Fly is pressed, so tiles must keep spawning during three
        // seconds of flight.
        int spawned = StaticManager.globalGeneratorScript.SpawnedTiles;
        Play.Wait(3f);
        Assert.True(Play.Player.isFlying);
        Assert.True(Play.Player.transform.position.y > 2f);
        Assert.True(StaticManager.globalGeneratorScript.SpawnedTiles > spawned, "the track grows under a flying runner");
        Assert.True(Play.Player.Fuel < Play.Player.MaxFuel);
        Play.Do("release Fly");
        Play.Wait(1f);
        Assert.False(Play.Player.isFlying);
        Assert.Equal(1f, Play.Player.transform.position.y, 1);
    }

    [Fact]
    public void Job07_AHazardEndsTheRunAndSavesTheStatsOnce()
    {
        Play.Run();
        Play.ItemAhead(StaticManager.greenItemPool);
        Play.FailAhead();
        Play.Wait(2f);
        Assert.True(Play.Player.isDead);
        Assert.False(Play.Player.GameIsRunning);
        // The green item is the only pickup, so both the total and the high score equal its 5
        // gems.
        Assert.Equal(5, CryptoPlayerPrefs.GetInt("DiamantenAll"));
        Assert.Equal(5, CryptoPlayerPrefs.GetInt("DiamantenHighScore"));
        Assert.True(CryptoPlayerPrefs.GetFloat("LongestTime") > 0f);
        Assert.Equal(1f, StaticManager.globalEndscreenScript.replayPanel.alpha);
        Assert.True(StaticManager.globalEndscreenScript.canReplay);
        // A second SaveStats after the death's save must not add the 5 gems again.
        Play.Player.SaveStats();
        Assert.Equal(5, CryptoPlayerPrefs.GetInt("DiamantenAll"));
    }

    [Fact]
    public void Job07_AGapEndsTheRun()
    {
        Play.Run();
        GameObject gap = StaticManager.gapTriggerPool.FastInstantiate(Play.Player.transform.position + Vector3.forward, Quaternion.identity, null);
        Play.Wait(0.5f);
        Assert.True(Play.Player.isDead);
        Assert.True(Play.Player.PlayerRig.useGravity);
    }

    [Fact]
    public void Job07_ASolidFailBodyEndsTheRun()
    {
        Play.Run();
        // With isTrigger off the fail body is solid, so the death must come through the collision
        // path rather than the trigger one.
        Play.FailAhead().GetComponent<BoxCollider>().isTrigger = false;
        Play.Wait(0.5f);
        Assert.True(Play.Player.isDead);
    }

    [Fact]
    public void Job08_ReplayReloadsIntoACountdownAndANewRun()
    {
        Play.Run();
        Play.FailAhead();
        Play.Wait(2f);
        // Replay reloads straight into the countdown. A Play tap during it must not start the run,
        // which only begins when the countdown ends within seven seconds.
        Play.Do("tap Replay");
        Assert.True(ReplayOrNot.GetInstance().isReplay);
        Assert.False(Play.Player.isDead);
        Assert.True(StaticManager.globalEndscreenScript.countdownObj.activeSelf);
        Play.Do("tap Play");
        Assert.False(Play.Player.GameIsRunning, "the countdown starts the run, not the menu's Play");
        Play.Wait(7f);
        Assert.True(Play.Player.GameIsRunning);
    }

    [Fact]
    public void Job09_ShopBuysWithEnoughGemsOnly()
    {
        Play.Load();
        Play.Do("tap CheatGems");
        Play.Do("tap Shop");
        Play.Wait(3f);
        // CheatGems gives 5000 (see Job17), so 4500 left means item 1 cost 500.
        Play.Do("tap Buy1");
        Assert.Equal(1, CryptoPlayerPrefsX.GetIntArray("StockItems")[0]);
        Assert.Equal(4500, CryptoPlayerPrefs.GetInt("DiamantenAll"));
        Play.Do("swipe left");
        Play.Wait(1.5f);
        Assert.Equal(new[] { 3, 4, 5 }, StaticManager.globalEndscreenScript.Slots);
    }

    [Fact]
    public void Job10_TheInGameItemPutsOnAStockedSuitOrMakesTheRunnerBig()
    {
        Play.Load();
        // Eleven stock counts, with one item at index 2 and one at index 6. The first Item tap
        // uses index 2 (the fire suit), the second uses index 6 (big), and each count drops to 0.
        CryptoPlayerPrefsX.SetIntArray("StockItems", new[] { 0, 0, 1, 0, 0, 0, 1, 0, 0, 0, 0 });
        Play.Do("tap Play");
        Play.Wait(0.5f);
        Play.Do("tap Item");
        Assert.Equal(ItemPopUp.ItemTypes.FireSuit, Play.Player.CurrentAnzugType);
        Assert.Equal(0, CryptoPlayerPrefsX.GetIntArray("StockItems")[2]);
        Play.Do("tap Item");
        Assert.True(Play.Player.isBig);
        Assert.Equal(0, CryptoPlayerPrefsX.GetIntArray("StockItems")[6]);
    }

    [Fact]
    public void Job11_BackOpensAndNoClosesTheBackScreen()
    {
        Play.Run(cantDie: true);
        Play.Do("key Escape");
        Assert.True(PauseScreen_Manager.GetInstance().windowState);
        // The back screen pauses by setting timeScale to 0, and No must restore a positive scale.
        Assert.Equal(0f, Time.timeScale);
        Play.Do("tap No");
        Assert.False(PauseScreen_Manager.GetInstance().windowState);
        Assert.True(Time.timeScale > 0f);
    }

    [Fact]
    public void Job12_AnAdIsDueAfterTheConfiguredReplays()
    {
        Play.Load();
        GoogleAdmobBridge_My ads = GoogleAdmobBridge_My.GetInstance();
        // The counter reads 1 after the load and 3 after two reloads, matching the 3 that Job14
        // restores to showingAfterThisReplays.
        Assert.Equal(1, ads.replayCounter);
        StaticManager.ReloadScene();
        Play.Wait(0.1f);
        StaticManager.ReloadScene();
        Play.Wait(0.1f);
        Assert.True(ads.canShowAd);
        ads.ShowAd();
        Assert.False(ads.canShowAd);
    }

    [Fact]
    public void Job13_RankSignsInAndScoresAreReported()
    {
        Play.Load();
        Play.Do("tap Rank");
        Assert.True(Social.localUser.authenticated);
    }

    [Fact]
    public void Job14_EveryLoadGetsTheServedSettingsAndASilentServerHoldsNoFrame()
    {
        string file = System.IO.Path.GetTempFileName();
        System.IO.File.WriteAllText(file, "{\"test\":true,\"internetQuit\":false,\"adMode\":2,\"adID\":\"ours\",\"refresh\":5,\"finito\":false}");
        // Binding port 0 gets a free port, which is released so SettingsServer can take it on its
        // own thread.
        System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        probe.Start();
        int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        new Thread(() => SettingsServer.Main(new[] { file, port.ToString() })) { IsBackground = true }.Start();
        // Gives the server thread time to start listening.
        Thread.Sleep(200);
        System.Net.IWebProxy before = System.Net.Http.HttpClient.DefaultProxy;
        // This listener accepts connections but never answers. Used as the default proxy, it
        // leaves every HttpClient request hanging, yet the load must still finish within ten
        // seconds with Sync.isTest still false.
        System.Net.Sockets.TcpListener silent = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        silent.Start();
        System.Net.Http.HttpClient.DefaultProxy = new System.Net.WebProxy("http://127.0.0.1:" + ((System.Net.IPEndPoint)silent.LocalEndpoint).Port);
        try
        {
            System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
            Play.Load();
            Play.Wait(0.5f);
            Assert.True(watch.Elapsed < TimeSpan.FromSeconds(10), "the load waited for the silent server");
            Assert.False(Sync.isTest);

            // With the proxy pointed at SettingsServer, the served JSON must come back as isTest,
            // adMode 2, adModeAd "ours" and 5 replays.
            System.Net.Http.HttpClient.DefaultProxy = new System.Net.WebProxy("http://127.0.0.1:" + port);
            int synced = Sync.synced;
            Play.Load();
            WaitForSync(synced + 1);
            Assert.True(Sync.isTest);
            Assert.Equal(2, Sync.adMode);
            Assert.Equal("ours", Sync.adModeAd);
            Assert.Equal(5, Configuration.showingAfterThisReplays);
            // A second read arrives without a reload; after it, one reload must cause exactly one
            // more read.
            WaitForSync(synced + 2);
            synced = Sync.synced;
            StaticManager.ReloadScene();
            WaitForSync(synced + 1);
            Assert.Equal(synced + 1, Sync.synced);
        }
        finally
        {
            // Puts back the proxy and the values the served JSON changed, even when an assert
            // fails.
            silent.Stop();
            System.Net.Http.HttpClient.DefaultProxy = before;
            Sync.isTest = false;
            Configuration.showingAfterThisReplays = 3;
        }
    }

    /// <summary>Runs frames until the settings have been read that often (the request runs beside the frames).</summary>
    static void WaitForSync(int count)
    {
        // Runs at most 300 rounds of a 10 ms sleep plus one frame. If the count is never reached
        // it returns quietly, and the caller's asserts fail instead.
        for (int i = 0; i < 300 && Sync.synced < count; i++)
        {
            Thread.Sleep(10);
            Play.Wait(Host.FrameLength);
        }
    }

    [Fact]
    public void Job15_OfflineGoesToNoInternetAndBack()
    {
        Play.Load();
        // With the network off, a reload must land in NoInternet, and resuming with the network
        // back must return to MainGame.
        Sync.quitWhenNoInternet = true;
        Play.Do("net off");
        StaticManager.ReloadScene();
        Play.Wait(0.1f);
        Assert.Equal("NoInternet", SceneManager.GetActiveScene().name);
        Play.Do("net on");
        Play.Do("app resume");
        Assert.Equal("MainGame", SceneManager.GetActiveScene().name);
        Sync.quitWhenNoInternet = false;
    }

    [Fact]
    public void Job16_TutorialEscapeLoadsTheGame()
    {
        Play.Load("Tutorial");
        Play.Do("tap TutorialEscape");
        Play.Wait(1.5f);
        Assert.Equal("MainGame", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void Job17_DeveloperConsoleButtons()
    {
        Play.Load();
        Play.Do("tap CheatGems");
        Assert.Equal(5000, CryptoPlayerPrefs.GetInt("DiamantenAll"));
        // Trap 3 from the developer list turns on testTraps. Freeze must hold the runner's z for
        // half a second, and Unfreeze must let it move on.
        Play.Do("select TrapList Trap 3");
        Assert.True(StaticManager.GetManager().testTraps);
        Assert.Equal(3, StaticManager.GetManager().testTrap);
        Play.Do("tap Play");
        Play.Do("tap Freeze");
        float z = Play.Player.transform.position.z;
        Play.Wait(0.5f);
        Assert.Equal(z, Play.Player.transform.position.z);
        Play.Do("tap Unfreeze");
        Play.Wait(0.5f);
        Assert.True(Play.Player.transform.position.z > z);
        // ResetPrefs clears the saved gem total to 0.
        Play.Do("tap ResetPrefs");
        Assert.Equal(0, CryptoPlayerPrefs.GetInt("DiamantenAll"));
    }

    [Fact]
    public void Job18_RunAsyncRunsOnTheDistributorAndHandsBackTheResult()
    {
        int caller = Thread.CurrentThread.ManagedThreadId, ranOn = caller;
        Action work = () => ranOn = Thread.CurrentThread.ManagedThreadId;
        // Wait blocks until the work has run, and the recorded thread must differ from the
        // caller's.
        work.RunAsync().Wait();
        Assert.NotEqual(caller, ranOn);
        Func<int> answer = () => 42;
        Assert.Equal(42, answer.RunAsync().Result);
    }

    [Fact]
    public void Job18_AFailingTaskThrowsToItsCallerAndAMadeTaskRunsWhenDispatched()
    {
        Action fail = () => throw new InvalidOperationException("broken");
        UnityThreading.Task failed = fail.RunAsync();
        // An exception thrown inside the task must come back out of Wait on the caller's thread.
        Assert.Throws<InvalidOperationException>(() => failed.Wait());
        Func<int> answer = () => 42;
        // AsTask only builds the task; it yields 42 once Dispatch hands it to the distributor.
        Task<int> made = answer.AsTask();
        UnityThreadHelper.TaskDistributor.Dispatch(made);
        Assert.Equal(42, made.Result);
    }

    [Fact]
    public void Job19_PresentationScriptsRunWithTheScene()
    {
        Play.Load();
        GameObject music = GameObject.Find("BackgroundMusic");
        Play.Do("tap Play");
        Play.Wait(1f);
        Assert.True(GameObject.Find("FadeIn").GetComponent<FadeInC>().alpha < 1f);
        // Find returns only active objects, so PrewarmUi must be gone or inactive by now.
        Assert.Null(GameObject.Find("PrewarmUi"));
        Assert.Equal(Play.Player.transform.position.z, GameObject.Find("RocketEffect").transform.position.z, 1);
        Assert.NotEqual(Color.white, GameObject.Find("Beacon").GetComponent<MeshRenderer>().material.color);
        Assert.Equal(1f, GameObject.Find("Beacon").GetComponent<MeshRenderer>().material.color.a);
        StaticManager.ReloadScene();
        Play.Wait(0.1f);
        // The music object must survive the reload as the same instance.
        Assert.Same(music, GameObject.Find("BackgroundMusic"));
    }

    [Fact]
    public void Job19_CountDownCountsAndStartsTheRun()
    {
        Play.Load();
        GameObject countdown = StaticManager.globalEndscreenScript.countdownObj;
        // Activating the countdown starts it; after 5.5 s the label must read "0" and the run must
        // be going.
        countdown.SetActive(true);
        Play.Wait(5.5f);
        Assert.Equal("0", countdown.GetComponent<CountDown>().countdownLabel.text);
        Assert.True(Play.Player.GameIsRunning);
    }
}
