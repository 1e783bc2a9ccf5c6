/*
 * Walks the hint screen with bananas held. A bought hint is not given until
 * GoogleIABManager.answerPaid is set, and a paid hint turns ads off and hides the buy-one button.
 * Buying all hints shows the would-you-like-a-hint header along with a second hint, and past hints
 * page between the two. The finally block restores the paid answer and the all-hints and ads
 * flags.
 */
using Assets.Scripts.Entities;
using Assets.Scripts.Screens;
using Assets.Scripts.Utilities;
using Xunit;

public class HintTests
{
    [Fact]
    public void BuyingIsUnpaidUntilTheTestPaysThenHintsFitProgressAllHintsAskAndPastHintsPage()
    {
        using (Scene scene = Playing.InHallway())
        {
            HintManager.Instance.HintsGiven.Clear();
            try
            {
                Inventory.Instance.AddItem("bananas");
                scene.Press("HintButtonUp.png");
                Assert.True(HintManager.Instance.Enabled);

                scene.Press("BuyOneHintButtonUp.png");
                // With answerPaid false, after the press and the scene's usual frames, no hint has
                // been given, the button remains and ads stay on.
                scene.Frames(Scene.FramesAfterCommand);
                Assert.Empty(HintManager.Instance.HintsGiven);
                Assert.True(Playing.Shows("BuyOneHintButtonUp.png"));
                Assert.True(GameManager.Instance.AdsEnabled);

                GoogleIABManager.answerPaid = true;
                scene.Press("BuyOneHintButtonUp.png");
                // With bananas held, the first hint given is the string one, not the gorilla hint
                // that opens the search tests' list.
                Assert.Equal(new[] { "A string, a string a marvelous thing." }, HintManager.Instance.HintsGiven);
                Assert.True(Playing.ShowsText("A string, a string a marvelous thing."));
                Assert.False(Playing.Shows("BuyOneHintButtonUp.png"));
                Assert.False(GameManager.Instance.AdsEnabled);

                scene.Press("HintBackButtonUp.png");
                Assert.False(HintManager.Instance.Enabled);
                scene.Wait(0.5f);

                scene.Press("HintButtonUp.png");
                scene.Press("BuyAllHintsButtonUp.png");
                Assert.True(GameManager.Instance.CheckIfHasAllHints());
                Assert.True(Playing.Shows("YesButtonUp.png"));
                Assert.True(Playing.Shows("WouldYouLikeAHintHeader.png"));
                // The buy-all press alone, with no Yes pressed, already adds the second hint, so
                // two hints are recorded.
                Assert.Equal(2, HintManager.Instance.HintsGiven.Count);
                Assert.True(Playing.ShowsText("Slimy but satisfying."));

                scene.Press("PastHintsButtonUp.png");
                Assert.False(HintManager.Instance.Enabled);
                PastHintsScreen pastHints = Playing.Find<PastHintsScreen>();
                Assert.True(Playing.ShowsText("A string, a string a marvelous thing."));
                // The arrows page the past hints: right shows the second hint and left goes back
                // to the first; Back then removes the screen's container and gives touch back.
                scene.Press("RightArrowUp.png");
                Assert.True(Playing.ShowsText("Slimy but satisfying."));
                scene.Press("LeftArrowUp.png");
                Assert.True(Playing.ShowsText("A string, a string a marvelous thing."));
                scene.Press("BackButtonUp.png");
                Assert.Null(pastHints.container);
                Assert.True(GameManager.Instance.InteractionEnabled);
            }
            finally
            {
                GoogleIABManager.answerPaid = false;
                GameManager.Instance.SetHasAllHints(false);
                GameManager.Instance.SetAdsEnabled(true);
            }
        }
    }
}
