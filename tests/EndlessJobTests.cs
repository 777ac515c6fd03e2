/*
 * Plays endless mode through the game's own start screen. Each test feeds Play.Run a script of
 * waits, clicks, taps and show commands, then reads the screen dumps with Play.Show. The index
 * given to Play.Show counts the show commands in the script.
 */
using Xunit;

/// <summary>Endless mode, death and revive, played through the start.</summary>
public class EndlessJobTests
{
    /// <summary>
    /// Waits out loading, closes the loading mask and opens the endless menu through Button3.
    /// </summary>
    static readonly string[] ToEndless = { "wait 1", "click picLoadingMask", "click Button3/picBg" };

    [Fact]
    public void AnEndlessRunScoresEachCannonEndsOnAWallAndKeepsTheBestScore()
    {
        using (var play = Play.AfterGuide())
        {
            // Three taps reach the first score; eight more taps and eight seconds end the run at
            // 18. The best score is then read on the menu, and again after a fresh Run on the same
            // prefs.
            var output = play.Run(Play.Join(ToEndless, "show", "click btnPlay", "wait 2", Play.Taps(3), "show", Play.Taps(8),
                "wait 8", "show", "click btnBack", "wait 1", "click Button3/picBg", "show"));
            Assert.Contains("Endless/lblBestValue: 0", Play.Show(output, 1));
            Assert.Contains("GroupScore/lblScoreValue: 1", Play.Show(output, 2));
            var result = Play.Show(output, 3);
            Assert.Contains("[GameResult]", result);
            Assert.Contains("GroupEndlessInfo/lblScore: 18", result);
            Assert.Contains("button btnAgain", result);
            Assert.Contains("Endless/lblBestValue: 18", Play.Show(output, 4));
            Assert.Contains("Endless/lblBestValue: 18", Play.Show(play.Run(ToEndless[0], ToEndless[1], ToEndless[2], "show"), 1));
        }
    }

    [Fact]
    public void DeathOpensTheReviveCountdownAndTooLittleGoldShowsATipThatClosesItself()
    {
        using (var play = Play.AfterGuide())
        {
            // Eleven taps end in a death. AfterGuide leaves too little gold for the 200 price, so
            // BtnGold only shows a tip, which is gone a second later while the countdown stays.
            var output = play.Run(Play.Join(ToEndless, "click btnPlay", "wait 2", Play.Taps(11), "wait 2", "show", "click BtnGold", "show", "wait 1", "show"));
            Assert.Contains("[Vibrate]", output);
            var countdown = Play.Show(output, 1);
            Assert.Contains("[Restart]", countdown);
            Assert.Contains("BtnGold/Text (1): 200", countdown);
            Assert.Contains("TextNum: 4", countdown);
            Assert.Contains("PopupBoxTipUI(Clone)/lblText: Not enough gold", Play.Show(output, 2));
            var later = Play.Show(output, 3);
            Assert.DoesNotContain("Not enough gold", later);
            Assert.Contains("[Restart]", later);
        }
    }

    [Fact]
    public void ReviveForGoldThenByVideoThenTheCountdownRunsOutToTheResult()
    {
        using (var play = new Play())
        {
            // 1000 gold pays the first revive at 200. The next price of 500 is paid by video
            // instead, and the third shows 1.00K. The countdown then runs out, leaving 1000 − 200
            // = 800 saved.
            play.Preset("{\"Item_Gold\":\"1000\",\"NewUserGuide\":0}");
            var output = play.Run(Play.Join(ToEndless, "click btnPlay", "wait 2", Play.Taps(11), "wait 2", "click BtnGold", "wait 1", "show",
                Play.Taps(1), "wait 2", "show", "click BtnAD", "wait 1", Play.Taps(1), "wait 2", "show", "wait 6", "show"));
            var revived = Play.Show(output, 1);
            Assert.Contains("[BattleUI]", revived);
            Assert.DoesNotContain("[Restart]", revived);
            Assert.Contains("[SDK] event Endless_ReStart", output);
            Assert.Contains("BtnGold/Text (1): 500", Play.Show(output, 2));
            Assert.Contains("[SDK] ad ReStartGame watched", output);
            Assert.Contains("BtnGold/Text (1): 1.00K", Play.Show(output, 3));
            Assert.Contains("[GameResult]", Play.Show(output, 4));
            Assert.Contains("\"Item_Gold\":\"800\"", play.Prefs());
        }
    }

    [Fact]
    public void ClosingTheCountdownEndsTheGameAtOnce()
    {
        using (var play = Play.AfterGuide())
        {
            // BtnClose ends the game at once, without waiting for the countdown.
            var output = play.Run(Play.Join(ToEndless, "click btnPlay", "wait 2", Play.Taps(11), "wait 2", "click BtnClose", "wait 1", "show"));
            Assert.Contains("[GameResult]", Play.Show(output, 1));
            Assert.Contains("[SDK] event endLessFail", output);
        }
    }
}
