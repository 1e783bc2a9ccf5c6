/*
 * Reaches the game-complete screen by holding the coat and the old hat and then unlocking the
 * exit. It then checks the credits that follow: left alone, they scroll and return to the title
 * with a new game, and taps can skip them.
 */
using System.Linq;
using Assets.Scripts.Entities;
using Assets.Scripts.Rooms;
using Assets.Scripts.Screens;
using Xunit;

public class EndTests
{
    /// <summary>
    /// Returns the scene without disposing it; each caller owns the scene and disposes it through
    /// using.
    /// </summary>
    private static Scene GameComplete()
    {
        Scene scene = Playing.InHallway();
        Inventory.Instance.AddItem("coat");
        Inventory.Instance.AddItem("oldHat");
        GameManager.Instance.UnlockExit();
        scene.Wait(2f);
        Assert.NotNull(Playing.Find<GameCompleteScreen>());
        return scene;
    }

    [Fact]
    public void CreditsScrollAndFadeBackToTheTitleWithAFreshGame()
    {
        using (Scene scene = GameComplete())
        {
            // The old hallway is kept so that, after the credits, a different LongHallway.Instance
            // proves the game was rebuilt.
            LongHallway oldHallway = LongHallway.Instance;
            scene.Tap(0f, 0f);
            scene.Wait(1f);
            Assert.NotNull(Playing.Find<CreditsScreen>());
            Assert.Equal("Pensive_8bit", SoundManager.Instance.MusicPath);

            scene.Wait(26f);
            // After 26 seconds of scrolling, the closing label sits at y 0.
            Assert.Equal(0f, Playing.Nodes<FLabel>(Playing.Find<CreditsScreen>()).First(label => label.text == "Thanks for playing!").y);
            scene.Wait(6f);
            Assert.Null(Playing.Find<CreditsScreen>());
            Assert.NotNull(Playing.Find<TitleScreen>());
            Assert.False(Inventory.Instance.HasCoat);
            Assert.NotSame(oldHallway, LongHallway.Instance);
        }
    }

    [Fact]
    public void ATapOnTheCreditsShowsTapToSkipAndASecondTapSkips()
    {
        using (Scene scene = GameComplete())
        {
            scene.Tap(0f, 0f);
            scene.Wait(1f);
            Assert.False(Playing.ShowsText("Tap to skip"));
            // There are three taps in all: the first leaves the game-complete screen, the second
            // brings up the skip prompt on the credits, and the third skips them.
            scene.Tap(0f, 0f);
            Assert.True(Playing.ShowsText("Tap to skip"));
            Assert.NotNull(Playing.Find<CreditsScreen>());

            scene.Tap(0f, 0f);
            scene.Wait(1f);
            Assert.Null(Playing.Find<CreditsScreen>());
            Assert.NotNull(Playing.Find<TitleScreen>());
        }
    }
}
