/*
 * Starts the host as a separate process and checks, through three show snapshots, that the loading
 * screen leads to the main screen and that clicking the loading mask reveals the level map.
 */
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartUpTests
{
    [Fact]
    public void LoadingBarOpensTheMainScreenOnTheLevelMapWithTheGoldCount()
    {
        using (var play = new Play())
        {
            var output = play.Run("show", "wait 2", "show", "click picLoadingMask", "show");
            // shows[1] holds the first show's output, because the text before the first "> show"
            // is shows[0].
            var shows = output.Split("> show");
            Assert.Contains("[LoadSceneUI]", shows[1]);
            Assert.DoesNotContain("[LoadSceneUI]", shows[2]);
            Assert.Contains("[Main]", shows[2]);
            Assert.Contains("lblGold: 0", shows[2]);
            Assert.Contains("button picLoadingMask", shows[2]);
            Assert.DoesNotContain("button picLoadingMask", shows[3]);
            Assert.Contains("Item1/GroupUnlock/picBG", shows[3]);
        }
    }
}
