/*
 * Plays the level map and normal levels from the start screen, as a user would. Play.Run takes a
 * script of waits, clicks, drags, taps and show commands. Play.Preset seeds saved progress, and
 * Play.Show picks the dump of the n-th show command. A second Run on the same Play starts the game
 * again with what the first one saved; that is how progress across restarts is checked.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The level map and normal levels, played through the start as a user types them.</summary>
public class LevelJobTests
{
    const string Open = "click picLoadingMask";

    [Fact]
    public void LevelMapShowsPagesOfLevelsWithTheirLockStateAndDragsBetweenPages()
    {
        using (var play = new Play())
        {
            // Dragging the scroll view by -100 turns to the next page and +100 turns back. The map
            // holds four levels a page, so the second page starts at level 5.
            var output = play.Run("wait 1", Open, "show", "drag Scroll View -100", "show", "drag Scroll View 100", "show");
            var first = Play.Show(output, 1);
            Assert.Contains("Item1/lblLevel: 1", first);
            Assert.Contains("Item2/GroupLock/lbl: Locked", first);
            Assert.DoesNotContain("Item1/GroupLock", first);
            Assert.Contains("Item1/GroupUnlock/picBG", first);
            Assert.DoesNotContain("Item2/GroupUnlock/picBG", first);
            Assert.Contains("Item1/lblLevel: 5", Play.Show(output, 2));
            Assert.Contains("Item1/lblLevel: 1", Play.Show(output, 3));
        }
    }

    [Fact]
    public void TheMapOpensOnThePageOfTheCurrentLevel()
    {
        using (var play = new Play())
        {
            // Level 6 lies on the second page (levels 5 to 8), so the map opens there with Item2
            // unlocked.
            play.Preset("{\"CurrLevel\":6,\"LevelState_6\":1}");
            var map = Play.Show(play.Run("wait 1", Open, "show"), 1);
            Assert.Contains("Item1/lblLevel: 5", map);
            Assert.Contains("Item2/GroupUnlock/picBG", map);
        }
    }

    [Fact]
    public void PlayingALevelPicksUpGoldAndTheKeyOnTheBattleOverlay()
    {
        using (var play = new Play())
        {
            // btnGuide starts level 1 from the new-user guide; four taps fly the player far enough
            // to pick up a coin and the key.
            var output = play.Run(Play.Join("wait 1", Open, "click btnGuide", "wait 2", "show", Play.Taps(4), "show"));
            var start = Play.Show(output, 1);
            Assert.Contains("[BattleUI]", start);
            Assert.Contains("lblGoldValue: 0", start);
            Assert.Contains("maps [1_start(Clone), 1_map1(Clone), 1_end(Clone)]", start);
            var flying = Play.Show(output, 2);
            Assert.Contains("lblGoldValue: 1", flying);
            Assert.Contains("PicKey1/PicKeyHave/lbl: Key", flying);
            Assert.Contains("[SDK] event PickKey 1", output);
            // Reads the second coordinate of the player and of the camera from the dump; invariant
            // parsing matches the dot decimals printed. The camera must be level with the player
            // or up to 1.5 ahead.
            var world = Regex.Match(flying, @"player \(\S+ (\S+)\) camera \(\S+ (\S+)\)");
            float player = float.Parse(world.Groups[1].Value, CultureInfo.InvariantCulture);
            Assert.True(player > 3);
            Assert.InRange(float.Parse(world.Groups[2].Value, CultureInfo.InvariantCulture), player, player + 1.5f);
        }
    }

    [Fact]
    public void FinishingALevelShowsTheResultAndUnlocksTheNextLevelAndTheVideoPaysTheBonusOnce()
    {
        using (var play = new Play())
        {
            // Six taps finish level 1. btnReward plays a video that adds 100 on top of the 2 gold
            // from the level, and the button is gone afterward.
            var output = play.Run(Play.Join("wait 1", Open, "click btnGuide", "wait 2", Play.Taps(6), "wait 3", "show", "click btnReward", "show", "click btnBack", "wait 1"));
            var result = Play.Show(output, 1);
            Assert.Contains("[GameResult]", result);
            Assert.Contains("GroupNormalComplete/lbl: Complete!", result);
            Assert.Contains("lblLevelProgress: 100", result);
            Assert.Contains("lblAddGold: +2", result);
            Assert.Contains("btnReward/lblRewardValue: +100", result);
            Assert.Contains("button btnNext", result);
            Assert.DoesNotContain("button btnAgain", result);
            Assert.DoesNotContain("button btnReward", Play.Show(output, 2));
            // After a restart the map shows 2 + 100 = 102 gold, with level 2 unlocked and level 3
            // still locked.
            var map = Play.Show(play.Run("wait 1", Open, "show"), 1);
            Assert.Contains("lblGold: 102", map);
            Assert.Contains("Item2/GroupUnlock/picBG", map);
            Assert.Contains("Item3/GroupLock/lbl: Locked", map);
        }
    }

    [Fact]
    public void NextStartsTheFollowingLevelAndProgressIsThereAfterARestart()
    {
        using (var play = new Play())
        {
            // btnNext goes straight into level 2, whose map pieces differ from level 1's.
            var output = play.Run(Play.Join("wait 1", Open, "click btnGuide", "wait 2", Play.Taps(6), "wait 3", "click btnNext", "wait 2", "show"));
            Assert.Contains("[SDK] event enterlevel 2", output);
            Assert.Contains("maps [1_start(Clone), 1_map2(Clone), 1_map3(Clone)]", Play.Show(output, 1));
            var again = Play.Show(play.Run("wait 1", Open, "show"), 1);
            Assert.Contains("lblGold: 2", again);
            Assert.Contains("Item2/GroupUnlock/picBG", again);
            Assert.DoesNotContain("picGuideMask", again);
        }
    }

    [Fact]
    public void ALevelEndingOnAWallRevivesInTheCannonLeftLastThenFailsAndOffersAgain()
    {
        using (var play = new Play())
        {
            // Level 10 is Item2 on the third page (levels 9 to 12), where the map opens.
            play.Preset("{\"CurrLevel\":10,\"LevelState_10\":1,\"NewUserGuide\":0}");
            // The second tap, 0.05 s after the first, ends the flight on a wall. BtnAD revives by
            // video at the cannon left last; one more tap dies again, and BtnClose gives up.
            var output = play.Run(Play.Join("wait 1", Open, "click Item2/picBG", "wait 2", Play.Taps(5), "tap", "wait 0.05", "tap", "wait 2",
                "click BtnAD", "wait 1", "show", Play.Taps(1), "wait 2", "click BtnClose", "wait 1", "show", "click btnAgain", "wait 2", "show"));
            Assert.Contains("[SDK] event DieLevel 10", output);
            Assert.Contains("player (0.00, 6.30)", Play.Show(output, 1));
            var result = Play.Show(output, 2);
            Assert.Contains("GroupNormalFail", result);
            Assert.Contains("button btnAgain", result);
            Assert.DoesNotContain("button btnNext", result);
            Assert.Contains("[SDK] event FaildRetry 10", output);
            Assert.Contains("[BattleUI]", Play.Show(output, 3));
        }
    }

    [Fact]
    public void ThreeKeysOpenTheChestsWhichPayOnCloseThenTheResult()
    {
        using (var play = new Play())
        {
            // Two saved keys plus the one picked up in level 3 make three, which opens the chest
            // screen after the level.
            play.Preset("{\"CurrLevel\":3,\"LevelState_2\":2,\"LevelState_3\":1,\"Item_Key\":\"2\",\"NewUserGuide\":0}");
            // Three keys open three chests. The fourth click does nothing until ButtonKeyAD grants
            // more, and two videos cover chests 4 to 9.
            var output = play.Run(Play.Join("wait 1", Open, "click Item3/picBG", "wait 2", Play.Taps(7), "wait 3", "show",
                "click BoxItem1/Normal", "click BoxItem2/Normal", "click BoxItem3/Normal", "click BoxItem4/Normal", "wait 1", "show",
                "click ButtonKeyAD", "click BoxItem4/Normal", "click BoxItem5/Normal", "click BoxItem6/Normal", "wait 1",
                "click ButtonKeyAD", "click BoxItem7/Normal", "click BoxItem8/Normal", "click BoxItem9/Normal", "wait 1", "show",
                "click TextClose", "wait 1", "show"));
            var chests = Play.Show(output, 1);
            Assert.Contains("[ThreeKey]", chests);
            Assert.Contains("Pickey3/PickeyUse", chests);
            var spent = Play.Show(output, 2);
            Assert.DoesNotContain("BoxItem4/Open", spent);
            Assert.Contains("button BoxItem4/Normal", spent);
            Assert.Contains("button ButtonKeyAD", spent);
            var all = Play.Show(output, 3);
            Assert.Contains("button TextClose", all);
            Assert.DoesNotContain("button ButtonKeyAD", all);
            // Every one of the nine chests must show its opened reward.
            for (int i = 1; i <= 9; i++) Assert.Contains("BoxItem" + i + "/Open/Text", all);
            Assert.Contains("[GameResult]", Play.Show(output, 4));
            // All keys end up spent, and a skin is unlocked along the way.
            Assert.Contains("\"Item_Key\":\"0\"", play.Prefs());
            Assert.Contains("[SDK] event skinunlock", output);
        }
    }
}
