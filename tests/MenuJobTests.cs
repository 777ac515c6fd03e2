/*
 * Drives the menus through the start screen with scripted Play runs: the character shop, the coin
 * page, settings, the map chest, the new-user guide, language and first-time analytics events. Two
 * tests cover the remote config. One starts the WebServer program as a separate process on a free
 * port, and the other runs with no server at all. Level1 plays level 1 from the map to its end and
 * back, so repeating it adds games and gold.
 */
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The shop, settings, box reward, guide, language, interstitials and remote config, through the start.</summary>
public class MenuJobTests
{
    static readonly string[] Opened = { "wait 1", "click picLoadingMask" };
    /// <summary>
    /// Finishes level 1 in six taps and returns to the map; each pass earns 2 gold.
    /// </summary>
    static readonly string[] Level1 = Play.Join("click Item1/picBG", "wait 2", Play.Taps(6), "wait 3", "click btnBack", "wait 2");

    [Fact]
    public void TheCharacterPageBuysWithGoldUnlocksByVideosAndEquips()
    {
        using (var play = Play.AfterGuide())
        {
            // With AfterGuide's gold the 300 price fails with a tip. The first video counts 1/2,
            // and the second unlocks the Star character, which is then equipped.
            var output = play.Run(Play.Join(Opened, "click Button1/picBg", "wait 1", "show", "click btnGold", "show",
                "click btnVideo", "show", "click btnVideo", "wait 2", "click btnEquip", "wait 1", "show"));
            var page = Play.Show(output, 1);
            Assert.Contains("Title: Rookie", page);
            Assert.Contains("btnEquiped/lbl: Equipped", page);
            Assert.Contains("btnGold/Text: 300", page);
            Assert.Contains("lblVideoNum: 0/2", page);
            Assert.Contains("lblText: Not enough gold", Play.Show(output, 2));
            Assert.Contains("lblVideoNum: 1/2", Play.Show(output, 3));
            Assert.Contains("[SDK] event skinunlock 3", output);
            var equipped = Play.Show(output, 4);
            Assert.Contains("Title: Star\n  GroupInfo/Scroll View/Viewport/Content/ShopGroupItem(Clone)/Des: Score +50%\n  GroupInfo/Scroll View/Viewport/Content/ShopGroupItem(Clone)/btnEquiped", equipped);
            Assert.Contains("btnEquip/lbl: Equip", equipped);

            // Inserts 1000 gold at the front of the saved prefs; a new Run then buys at 300,
            // leaving 1000 − 300 = 700 and character 3 current.
            play.Preset(play.Prefs().Replace("{", "{\"Item_Gold\":\"1000\","));
            var bought = play.Run(Play.Join(Opened, "click Button1/picBg", "wait 1", "click btnGold", "wait 2", "show"));
            Assert.DoesNotContain("btnGold/Text: 300", Play.Show(bought, 1));
            Assert.Contains("\"Item_Gold\":\"700\"", play.Prefs());
            Assert.Contains("\"CurrActorID\":3", play.Prefs());
        }
    }

    [Fact]
    public void TheCoinPageGivesGoldByVideoTheAddButtonOpensItAndCloseReturnsToTheMap()
    {
        using (var play = Play.AfterGuide())
        {
            // BtnFree pays the 200 shown on the page by video; Close goes back to the map with
            // that gold.
            var output = play.Run(Play.Join(Opened, "click btnAdd", "wait 1", "show", "click BtnFree", "click Close", "wait 1", "show"));
            var coins = Play.Show(output, 1);
            Assert.Contains("[Shop]", coins);
            Assert.Contains("CoinBOX/CoinInfo: 200", coins);
            var map = Play.Show(output, 2);
            Assert.DoesNotContain("[Shop]", map);
            Assert.Contains("lblGold: 200", map);
            Assert.Contains("Item1/GroupUnlock/picBG", map);
        }
    }

    [Fact]
    public void SoundAndMusicSettingsAreKeptAcrossRestarts()
    {
        using (var play = Play.AfterGuide())
        {
            // Both toggles are switched off, and a new Run reads them back as off from the saved
            // prefs.
            var output = play.Run(Play.Join(Opened, "click Setting", "show", "click BtnSound", "click BtnMusic", "show", "click PicClose", "wait 1", "show"));
            Assert.Contains("BtnSound/Open/lbl: On", Play.Show(output, 1));
            var off = Play.Show(output, 2);
            Assert.Contains("BtnSound/Close/lbl: Off", off);
            Assert.Contains("BtnMusic/Close/lbl: Off", off);
            Assert.DoesNotContain("[Setting]", Play.Show(output, 3));
            var again = Play.Show(play.Run(Play.Join(Opened, "click Setting", "show")), 1);
            Assert.Contains("BtnSound/Close/lbl: Off", again);
            Assert.Contains("BtnMusic/Close/lbl: Off", again);
        }
    }

    [Fact]
    public void AfterSomeGamesTheMapShowsTheChestWhoseVideoPaysGoldAndInterstitialsFollowTheDefaultFrequency()
    {
        using (var play = Play.AfterGuide())
        {
            // The chest button is missing after three games and present after the fourth. Four
            // games give 4 × 2 = 8 gold, so after the chest video the map shows 8 plus the random
            // 200 to 500 the chest paid.
            var output = play.Run(Play.Join(Opened, Level1, Level1, Level1, "show", Level1, "show",
                "click Map/Box", "wait 1", "show", "click BtnAD", "wait 1", "show"));
            Assert.DoesNotContain("button Map/Box", Play.Show(output, 1));
            Assert.Contains("button Map/Box", Play.Show(output, 2));
            var box = Play.Show(output, 3);
            int gold = int.Parse(Regex.Match(box, @"PicGold/Text: \+(\d+)").Groups[1].Value);
            Assert.InRange(gold, 200, 500);
            var after = Play.Show(output, 4);
            Assert.Contains("lblGold: " + (8 + gold), after);
            Assert.DoesNotContain("button Map/Box", after);
            // No interstitial shows in these games; five more games in a new Run bring one.
            Assert.DoesNotContain("InsertVideo", output);
            Assert.Contains("[SDK] ad InsertVideo watched", play.Run(Play.Join(Opened, Level1, Level1, Level1, Level1, Level1)));
        }
    }

    [Fact]
    public void TheRemoteConfigFromTheServerSetsTheInterstitialFrequencyAndTheServerTime()
    {
        // Port 0 picks a free port, which is released for the server process to bind.
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        var server = Process.Start(new ProcessStartInfo("dotnet", Path.Combine(System.AppContext.BaseDirectory, "WebServer.dll") + " " + port)
        {
            RedirectStandardOutput = true,
        });
        try
        {
            // Blocks until the server prints its listening line, so the game's requests do not
            // arrive before it is up.
            server.StandardOutput.ReadLine();
            using (var play = Play.AfterGuide())
            {
                // Points only this game process at the server. Its config carries InsertConfig,
                // and with it an interstitial shows within one level.
                play.Env["GAME_WEB_BASE"] = "http://127.0.0.1:" + port;
                var output = play.Run(Play.Join(Opened, Level1));
                Assert.Contains("\"InsertConfig\"", output);
                Assert.DoesNotContain("Cannot connect", output);
                Assert.Contains("[SDK] ad InsertVideo watched", output);
            }
        }
        finally
        {
            // Kill runs in finally, so a failed assert does not leave the server process running.
            server.Kill();
        }
    }

    [Fact]
    public void WithoutTheServerStartUpLogsTheRequestErrorAndGoesOn()
    {
        using (var play = Play.AfterGuide())
        {
            // With no server at GAME_WEB_BASE, the request error is logged and start-up continues;
            // no interstitial shows in one level.
            var output = play.Run(Play.Join(Opened, Level1));
            Assert.Contains("[Log] Cannot connect", output);
            Assert.Contains("设置版本时间", output);
            Assert.DoesNotContain("InsertVideo", output);
        }
    }

    [Fact]
    public void TheNewUserGuideStartsLevelOneAndClosesOnTheFirstTap()
    {
        using (var play = new Play())
        {
            // A fresh Play shows the guide mask with btnGuide, which starts level 1. The first tap
            // closes the mask, and it stays closed after a restart.
            var output = play.Run(Play.Join(Opened, "show", "click btnGuide", "wait 2", "show", Play.Taps(1), "show"));
            Assert.Contains("picGuideMask/btnGuide", Play.Show(output, 1));
            Assert.Contains("[SDK] event enterlevel 1", output);
            Assert.Contains("picGuideMask/lbl: Tap to fly", Play.Show(output, 2));
            Assert.DoesNotContain("picGuideMask", Play.Show(output, 3));
            Assert.DoesNotContain("picGuideMask", Play.Show(play.Run(Play.Join(Opened, "show")), 1));
        }
    }

    [Fact]
    public void TextsFollowTheSystemLanguage()
    {
        using (var play = Play.AfterGuide())
        {
            // The game takes its system language from this variable; with Chinese, the tip and
            // page text lose their English forms.
            play.Env["GAME_SYSTEM_LANGUAGE"] = "Chinese";
            var output = play.Run(Play.Join(Opened, "click Button1/picBg", "wait 1", "click btnGold", "show"));
            var shop = Play.Show(output, 1);
            Assert.Contains("lblText: 金币不足", shop);
            Assert.DoesNotContain("Not enough gold", shop);
            Assert.DoesNotContain("Characters", shop);
        }
    }

    [Fact]
    public void FirstTimeEventsAreLoggedOnceAcrossRestarts()
    {
        using (var play = Play.AfterGuide())
        {
            // The first run logs the first-time variant of the event; the second logs the plain
            // event and nothing with _First.
            Assert.Contains("[SDK] event enterlevel_First_Level 1", play.Run(Play.Join(Opened, Level1)));
            var again = play.Run(Play.Join(Opened, Level1));
            Assert.Contains("[SDK] event enterlevel 1", again);
            Assert.DoesNotContain("_First", again);
        }
    }
}
