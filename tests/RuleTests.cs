/*
 * Checks formatting helpers, level and chest-reward rows, level progression, chest draws, revive
 * prices, interstitial rules, remote config, server time, pause and resume, and queued popups, all
 * in this process. Each test calls InProcess.Init first, then works on shared singletons,
 * GameConfig statics and PlayerPrefs. The assembly turns off parallel test runs, so tests run one
 * at a time and each puts back what it changed, mostly in a finally block. Private fields are read
 * or set through InProcess.Field or reflection when no public member exposes them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using LocalModels.Bean;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules, branches and error paths the jobs rest on, run in-process.</summary>
public class RuleTests
{
    [Fact]
    public void GoldTextStepsUnitsEveryThousandAndColourAndVectorTextParse()
    {
        InProcess.Init();
        // Three significant digits are kept, and the unit steps every thousand: 12345 gives
        // "12.3K", 123456 gives "123K", and 1e15 gives "aa", which comes after "T".
        double[] golds = { 999, 1000, 12345, 123456, 999999, 1234567, 1e9, 1e12, 1e15 };
        Assert.Equal(new[] { "999", "1.00K", "12.3K", "123K", "999K", "1.23M", "1.00B", "1.00T", "1.00aa" },
            golds.Select(g => g.GoldToString()));
        // Past the last unit, the lookup throws KeyNotFoundException instead of returning a
        // string.
        Assert.Throws<KeyNotFoundException>(() => 1e183.GoldToString());

        // Eight hex digits are read as RGBA, so the last pair 0x80 gives an alpha of 128/255, and
        // six digits throw because the alpha pair is missing.
        Color color = GameTool.HexToColor("FF000080");
        Assert.Equal((1f, 0f, 0f, 128 / 255f), (color.r, color.g, color.b, color.a));
        Assert.Throws<ArgumentOutOfRangeException>(() => GameTool.HexToColor("FF0000"));

        // Components are written with at most two decimals and no trailing zeros: 1.234 becomes
        // 1.23, and -2 stays -2.
        Assert.Equal("1.23,-2,0.5", new Vector3(1.234f, -2f, 0.5f).Vector3ToString());
        Assert.Equal(new Vector3(1.23f, -2f, 0.5f), "1.23,-2,0.5".StringToVector3());
    }

    /// <summary>
    /// Builds a level from a table row that sets only ID, MapID, StartAndEndMap and IsKey.
    /// </summary>
    static LevelItemData Level(int id, string maps, string startAndEnd, string key) =>
        new LevelItemData(new Level_Item { ID = id, MapID = maps, StartAndEndMap = startAndEnd, IsKey = key });

    [Fact]
    public void LevelRowReadsItsMapsAndKeyAndLevelOneStartsOpen()
    {
        InProcess.Init();
        LevelItemData level = Level(901, "4||5", "a,b;c", "1,3");
        // The part of StartAndEndMap before ';' is split on ',' and goes first, each
        // "||"-separated MapID entry becomes a "1_map" name, and the part after ';' goes last.
        Assert.Equal(new[] { "a", "b", "1_map4", "1_map5", "c" }, level.listMapId);
        // IsKey "1,3" turns on the key and puts it on map index 3; a level other than 1 starts
        // Lock.
        Assert.Equal((true, 3, LevelState.Lock), (level.IsHasKey, level.KeyMapIndex, level.LevelState));
        Assert.False(Level(902, "1", ";", "0,0").IsHasKey);
        // A StartAndEndMap without ';' has no second part, so the constructor throws
        // IndexOutOfRangeException.
        Assert.Throws<IndexOutOfRangeException>(() => Level(903, "1", "x", "0,0"));

        PlayerPrefs.SetInt("LevelState_1", (int)LevelState.Lock);
        // For level 1, a saved Lock is read as Locking, while a saved Unlock is kept.
        Assert.Equal(LevelState.Locking, Level(1, "1", ";", "0,0").LevelState);
        PlayerPrefs.SetInt("LevelState_1", (int)LevelState.Unlock);
        Assert.Equal(LevelState.Unlock, Level(1, "1", ";", "0,0").LevelState);
        // Leaves level 1 saved as Locking for the tests that run after this one.
        PlayerPrefs.SetInt("LevelState_1", (int)LevelState.Locking);
    }

    [Fact]
    public void CompletingTheCurrentLevelOpensOnlyTheNextOne()
    {
        InProcess.Init();
        LevelDataModule levels = DataModuleManger.LevelDataModule;
        PlayerInfo player = PlayerInfo.getInstance;
        // Used as the id of the highest level.
        int last = levels.dicData.Count;
        try
        {
            foreach (LevelItemData level in levels.dicData.Values) level.SetLevelState(LevelState.Lock);
            levels.dicNewUnlock.Clear();
            // Completing level 1 while level 2 is current marks level 1 Unlock, but CurrLevelId
            // and level 3 stay as they were and nothing is recorded as newly unlocked.
            player.CurrLevelId = 2;
            player.SelectLevelId = 1;
            levels.LevelComplete();
            Assert.Equal((LevelState.Unlock, 2, LevelState.Lock), (levels.GetDataById(1).LevelState, player.CurrLevelId, levels.GetDataById(3).LevelState));
            Assert.Empty(levels.dicNewUnlock);

            // Completing the current level moves CurrLevelId to 3, makes level 3 Locking, leaves
            // level 4 Lock and records level 3 in dicNewUnlock.
            player.SelectLevelId = 2;
            levels.LevelComplete();
            Assert.Equal((LevelState.Unlock, 3, LevelState.Locking, LevelState.Lock),
                (levels.GetDataById(2).LevelState, player.CurrLevelId, levels.GetDataById(3).LevelState, levels.GetDataById(4).LevelState));
            Assert.Equal(new[] { 3 }, levels.dicNewUnlock.Keys);

            // At the last level, CurrLevelId does not go past the level count.
            player.CurrLevelId = player.SelectLevelId = last;
            levels.LevelComplete();
            Assert.Equal(last, player.CurrLevelId);
        }
        finally
        {
            // Puts every level back to its start state, with level 1 Locking and the rest Lock.
            foreach (LevelItemData level in levels.dicData.Values) level.SetLevelState(level.DataTemp.ID == 1 ? LevelState.Locking : LevelState.Lock);
            levels.dicNewUnlock.Clear();
            player.CurrLevelId = player.SelectLevelId = 1;
        }
    }

    static BoxRewardDataTemp Reward(string info) => new BoxRewardDataTemp(new BoxReward_Temp { ID = 900, RewardInfo = info });

    [Fact]
    public void ChestSkinRewardFallsBackToGoldWhenTheSkinIsMissingOrOwned()
    {
        InProcess.Init();
        // RewardInfo fields are type, item, amount and weight, so "0,0,150,20" is 150 gold with
        // weight 20.
        BoxRewardDataTemp gold = Reward("0,0,150,20");
        Assert.Equal((ItemType.Gold, 150, 20), (gold.GetRewardType(out _), gold.Num, gold.Weight));

        BoxRewardDataTemp skin = Reward("1,1,0,10");
        // The actor is picked from 2, 3 and 4, and a second call gives the same actor.
        Assert.Equal(ItemType.Skin, skin.GetRewardType(out int actorId));
        Assert.Contains(actorId, new[] { 2, 3, 4 });
        Assert.Equal((ItemType.Skin, actorId), (skin.GetRewardType(out int again), again));
        // Once that actor is owned, the reward turns into gold and Num becomes
        // SkinDefaultGoldValue.
        DataModuleManger.ActorDataModule.Unlock(actorId);
        Assert.Equal((ItemType.Gold, GameConfig.SkinDefaultGoldValue), (skin.GetRewardType(out _), skin.Num));

        BoxRewardDataTemp missing = Reward("1,1,0,10");
        // An item id that matches no skin also falls back to gold.
        missing.RewardItemID = 999;
        Assert.Equal((ItemType.Gold, GameConfig.SkinDefaultGoldValue), (missing.GetRewardType(out _), missing.Num));
        // Only three fields throws IndexOutOfRangeException.
        Assert.Throws<IndexOutOfRangeException>(() => Reward("0,0,100"));
    }

    [Fact]
    public void ChestDrawIsWeightedWithoutRepeatsAndSpendsOneKeyPerDraw()
    {
        InProcess.Init();
        // Leaves the player two keys, which the two draws below use up.
        PlayerInfo.getInstance.Cost(ItemType.Key, 2, true);
        ThreeKey view = SingleBase<UIManager>.getInstance.Open<ThreeKey>((Action)(() => { }));
        try
        {
            var pool = (List<BoxRewardDataTemp>)InProcess.Field(typeof(ThreeKey), "listRewardTemp").GetValue(view);
            pool.Clear();
            // Weights 0, 5, 0, 3 and 2 leave three rows that can be drawn.
            pool.AddRange(new[] { "0,0,1,0", "0,0,2,5", "0,0,3,0", "0,0,4,3", "0,0,5,2" }.Select(Reward));
            List<BoxRewardDataTemp> weighted = pool.Where(r => r.Weight > 0).ToList();

            // Each draw spends a key and removes the row it drew, so two draws give two different
            // weighted rows and KeyNum drops to 0.
            BoxRewardDataTemp first = view.RandomBoxReward(), second = view.RandomBoxReward();
            Assert.Contains(first, weighted);
            Assert.Contains(second, weighted);
            Assert.NotSame(first, second);
            Assert.Equal(0, view.KeyNum);
            // With no keys left, a draw returns null.
            Assert.Null(view.RandomBoxReward());

            // keyNum is a double, so it is set with 3.0.
            InProcess.Field(typeof(ThreeKey), "keyNum").SetValue(view, 3.0);
            // Only one weighted row is left, so it must come next; after that the pool is empty,
            // the draw returns null with keys still left, and only one more key is spent (3 to 2).
            Assert.Same(weighted.Except(new[] { first, second }).Single(), view.RandomBoxReward());
            Assert.Null(view.RandomBoxReward());
            Assert.Equal(2, view.KeyNum);
        }
        finally
        {
            // Hides the chest view and clears the keys so later tests start without them.
            view.gameObject.SetActive(false);
            PlayerInfo.getInstance.Cost(ItemType.Key, 0, true);
        }
    }

    [Fact]
    public void ReviveCostStepsUpAndStaysOnTheLastPrice()
    {
        InProcess.Init();
        var restartCount = InProcess.Field(typeof(PlayerInfo), "restartCount");
        var prices = new List<string>();
        try
        {
            foreach (int count in new[] { 0, 1, 2, 5 })
            {
                restartCount.SetValue(PlayerInfo.getInstance, count);
                // The price is read once each for restart counts 0, 1, 2 and 5, after stopping the
                // view's task.
                Restart view = SingleBase<UIManager>.getInstance.Open<Restart>();
                ((TaskManager.TaskState)InProcess.Field(typeof(Restart), "task").GetValue(view)).Stop();
                prices.Add(view.transform.Find("BtnGold/Text (1)").GetComponent<Text>().text);
            }
        }
        finally
        {
            restartCount.SetValue(PlayerInfo.getInstance, 0);
            SingleBase<UIManager>.getInstance.GetView<Restart>().gameObject.SetActive(false);
        }
        // Prices go 200, 500 and then 1000, shown in gold format, and count 5 stays on the last
        // price.
        Assert.Equal(new[] { "200", "500", "1.00K", "1.00K" }, prices);
    }

    [Fact]
    public void InterstitialRangeSkipsItsLowEndKeepsItsHighEndAndTheLastMatchWins()
    {
        InProcess.Init();
        var saved = (GameConfig.IsInsertVideoOpen, GameConfig.InsertOpenNum, GameConfig.DicInsertVideoConfig);
        // With the game counter at 0, a range asking for 3 games holds the ad back; no match shows it.
        bool Shown(int level, params (int min, int max, int games)[] ranges)
        {
            // int[] keys compare by reference, so each call builds a new dictionary rather than
            // updating one.
            GameConfig.DicInsertVideoConfig = ranges.ToDictionary(r => new[] { r.min, r.max }, r => r.games);
            PlayerInfo.getInstance.CurrLevelId = level;
            // An ad counts as shown when its SDK line is printed.
            return InProcess.Printed(GameManager.Instance.ShowInsertVideo).Contains("[SDK] ad InsertVideo");
        }
        try
        {
            GameConfig.IsInsertVideoOpen = true;
            GameConfig.InsertOpenNum = 1;
            // With range (10,20,3), levels 10 and 21 match nothing and show the ad, while 11 and
            // 20 fall inside and hold it back.
            Assert.Equal(new[] { true, false, false, true },
                new[] { 10, 11, 20, 21 }.Select(level => Shown(level, (10, 20, 3))));
            // When two entries cover the same range, the one added last decides.
            Assert.True(Shown(5, (0, 9, 3), (0, 9, 0)));
            Assert.False(Shown(5, (0, 9, 0), (0, 9, 3)));
            GameConfig.InsertOpenNum = 6;
            // With no ranges, level 5 is below InsertOpenNum 6, so no ad is shown.
            Assert.False(Shown(5));
            GameConfig.InsertOpenNum = 1;
            GameConfig.IsInsertVideoOpen = false;
            // When interstitials are switched off, no ad is shown.
            Assert.False(Shown(5));
        }
        finally
        {
            (GameConfig.IsInsertVideoOpen, GameConfig.InsertOpenNum, GameConfig.DicInsertVideoConfig) = saved;
            PlayerInfo.getInstance.CurrLevelId = 1;
        }
    }

    [Fact]
    public void RemoteConfigOfThisVersionReadsInterstitialTriplesWithMinusOneAsNoBound()
    {
        InProcess.Init();
        var saved = (GameConfig.IsInsertVideoOpen, GameConfig.InsertOpenNum, GameConfig.DicInsertVideoConfig);
        // A preset entry that must be replaced, not merged, by the downloaded config.
        GameConfig.DicInsertVideoConfig = new Dictionary<int[], int> { { new[] { 0, 3 }, 5 } };
        // Only the "1.0" entry is expected to apply, which the test name ties to the running
        // version; the 0.9 values must not show up.
        HttpListener server = InProcess.Serve("{\"versionConfigs\":[" +
            "{\"version\":\"0.9\",\"data\":{\"IsInsertVideoOpen\":1,\"InsertOpenNum\":9,\"InsertConfig\":[]}}," +
            "{\"version\":\"1.0\",\"data\":{\"IsInsertVideoOpen\":0,\"InsertOpenNum\":4,\"InsertConfig\":[1,10,30,-1,-1,50,7]}}]}");
        GameApp app = GameApp.Instance;
        app.enabled = false;
        try
        {
            DownloadGameConfig.getInstance.DownloadConfig();
            string printed = InProcess.Printed(() =>
            {
                // Waits until the download has set InsertOpenNum, then one more frame so any later
                // output is captured too.
                InProcess.FramesUntil(() => GameConfig.InsertOpenNum == 4);
                InProcess.Frames(1);
            });
            Assert.DoesNotContain("Exception", printed);
            Assert.Equal((false, 4), (GameConfig.IsInsertVideoOpen, GameConfig.InsertOpenNum));
            // InsertConfig is read as triples, so the trailing 7 is dropped, and -1 as a bound
            // becomes int.MinValue or int.MaxValue.
            Assert.Equal(new[] { "1-10:30", int.MinValue + "-" + int.MaxValue + ":50" },
                GameConfig.DicInsertVideoConfig.Select(kv => kv.Key[0] + "-" + kv.Key[1] + ":" + kv.Value));
        }
        finally
        {
            // Clears the web base variable and closes the listener so later tests do not reach
            // this server.
            Environment.SetEnvironmentVariable("GAME_WEB_BASE", null);
            server.Close();
            UnityEngine.Object.Destroy(app.gameObject);
            (GameConfig.IsInsertVideoOpen, GameConfig.InsertOpenNum, GameConfig.DicInsertVideoConfig) = saved;
        }
    }

    /// <summary>
    /// Seconds from the local clock: ticks minus a fixed offset, divided by ten million ticks per
    /// second.
    /// </summary>
    static long DeviceClock() => (DateTime.Now.Ticks - 621355968000000000) / 10000000;

    [Fact]
    public void ServerTimeIsReadOnTheDeviceClockScaleAndABodyThatIsNoNumberLeavesTheDeviceClock()
    {
        InProcess.Init();
        var downloaded = typeof(GameTool).GetField("IsServerTimeDownload", BindingFlags.Static | BindingFlags.NonPublic);
        // The server answers first with a body that is not a number, then with the current Unix
        // time in milliseconds.
        HttpListener server = InProcess.Serve("0=noon", "0=" + DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
        var log = new System.IO.StringWriter();
        System.IO.TextWriter console = Console.Out;
        Console.SetOut(log);
        try
        {
            GameTool.GetServerTime();
            // A FormatException is logged, and GetTime stays within five seconds of the device
            // clock.
            InProcess.FramesUntil(() => log.ToString().Contains("FormatException"));
            Assert.Contains("FormatException", log.ToString());
            Assert.InRange(GameTool.GetTime(), DeviceClock() - 5, DeviceClock() + 5);

            // The number is accepted and the download flag is set, but GetTime must still match
            // the device clock, which shows the server value is read on the same scale.
            GameTool.GetServerTime();
            InProcess.FramesUntil(() => (bool)downloaded.GetValue(null));
            Assert.True((bool)downloaded.GetValue(null));
            Assert.InRange(GameTool.GetTime(), DeviceClock() - 5, DeviceClock() + 5);
        }
        finally
        {
            Console.SetOut(console);
            Environment.SetEnvironmentVariable("GAME_WEB_BASE", null);
            server.Close();
            // Resets the static download flag for later tests.
            downloaded.SetValue(null, false);
        }
    }

    [Fact]
    public void AResumeAfterAPauseRefreshesTheLastLoginTime()
    {
        InProcess.Init();
        GameApp app = GameApp.Instance;
        app.enabled = false;
        MethodInfo pause = typeof(GameApp).GetMethod("OnApplicationPause", BindingFlags.Instance | BindingFlags.NonPublic);
        try
        {
            GameApp.GetVersionTime();
            // Sets the saved last login time to 0 first, so any later value must come from the
            // resume.
            PlayerPrefsTools.SetData("LastLoginTimeKey", (double)0);
            // A pause leaves the time at 0, and the resume that follows sets it to the device
            // clock within the last five seconds.
            pause.Invoke(app, new object[] { true });
            Assert.Equal(0, GameApp.LastLoginTime);
            pause.Invoke(app, new object[] { false });
            Assert.InRange(GameApp.LastLoginTime, DeviceClock() - 5, DeviceClock());
        }
        finally
        {
            UnityEngine.Object.Destroy(app.gameObject);
        }
    }

    [Fact]
    public void QueuedRewardPopupsShowOneAfterAnotherAndTheLastYesClosesThem()
    {
        InProcess.Init();
        // Shadows the static Reward helper within this test.
        PopupBoxData Reward(string info) => new PopupBoxData
        {
            PopupBoxType = PopupBoxType.Yes, info = info, icon = PlayerInfo.getInstance.GetItemIcon(ItemType.Gold),
        };
        PopupBoxManager.Show(Reward("first"));
        PopupBoxManager.Show(Reward("second"));
        PopupBoxYesUI yes = SingleBase<UIManager>.getInstance.GetView<PopupBoxYesUI>();
        Text info = yes.transform.Find("lblInfo").GetComponent<Text>();
        Button button = yes.transform.Find("btnYes").GetComponent<Button>();
        Assert.Equal(("first", true), (info.text, yes.gameObject.activeInHierarchy));

        // Each yes waits two frames before showing the next queued popup.
        button.onClick.Invoke();
        InProcess.Frames(2);
        Assert.Equal(("second", true), (info.text, yes.gameObject.activeInHierarchy));

        button.onClick.Invoke();
        InProcess.Frames(2);
        // After the last yes, both the yes view and the popup root are hidden.
        Assert.False(yes.gameObject.activeSelf);
        Assert.False(SingleBase<UIManager>.getInstance.GetView<PopupBoxRoot>().gameObject.activeSelf);
    }
}
