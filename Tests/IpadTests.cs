/*
 * Plays the iPad minigame from end to end: exit back to the gorilla room, start, a win, a loss
 * into game over and retry, then ten wins from level 1 for the treat. PlayLevel reads the ball
 * positions and taps the half that holds more balls to answer right, or the other half to answer
 * wrong. It then checks that the next button appears only after a right answer.
 */
using System.Linq;
using Assets.Scripts.Rooms;
using Xunit;

public class IpadTests
{
    [Fact]
    public void ExitStartLevelsGameOverRetryAndTheTreatPastLevelTen()
    {
        using (Scene scene = Playing.InHallway())
        {
            // ToiPad is called directly, and frames are run so the screen exists before its
            // buttons are looked up.
            GameManager.Instance.ToiPad();
            scene.Frames(Scene.FramesAfterCommand);
            scene.Press("ExitButtonUp.png");
            Assert.NotNull(GorillaRoom.Instance.container);
            Assert.Null(Playing.Find<IpadGame>());

            GameManager.Instance.ToiPad();
            scene.Frames(Scene.FramesAfterCommand);
            scene.Press("StartButtonUp.png");
            scene.Wait(2f);
            Assert.Equal("Minigame_1", SoundManager.Instance.MusicPath);
            Assert.True(Playing.ShowsText("Level 1"));

            PlayLevel(scene, true);
            scene.Press("NextButtonUp.png");
            Assert.True(Playing.ShowsText("Level 2"));

            PlayLevel(scene, false);
            scene.Wait(2.5f);
            Assert.True(Playing.ShowsText("Game Over!"));
            scene.Wait(2.5f);
            scene.Press("RetryButtonUp.png");
            Assert.True(Playing.ShowsText("Level 1"));

            // After the retry the count starts again at level 1; the tenth Next shows the treat
            // message and returns to the gorilla room, which now has a treat hotspot.
            for (int level = 1; level <= 10; level++)
            {
                PlayLevel(scene, true);
                scene.Press("NextButtonUp.png");
            }
            Assert.True(Playing.ShowsText("You get a treat!"));
            scene.Wait(2.5f);
            Assert.NotNull(GorillaRoom.Instance.container);
            Assert.True(GorillaRoom.Instance.GotTreat);
            Assert.NotNull(GorillaRoom.Instance.GetHotspotByName("treat"));
        }
    }

    /// <summary>
    /// Waits for the balls, then taps the half with more of them, or the other half.
    /// </summary>
    private static void PlayLevel(Scene scene, bool right)
    {
        scene.Wait(2.5f);
        IpadGameBall[] balls = Playing.Nodes<IpadGameBall>(Playing.Find<IpadGame>()).ToArray();
        Assert.NotEmpty(balls);
        // Balls with x below zero count as left; a tie counts as left not having more. With 3 of 5
        // balls on the left, 3 > 2, so leftHasMore is true.
        int left = balls.Count(ball => ball.x < 0f);
        bool leftHasMore = left > balls.Length - left;
        // A right answer taps the side with more balls, a wrong one the other side: with
        // leftHasMore true, right true taps x -300 and right false taps 300.
        scene.Tap(leftHasMore == right ? -300f : 300f, 0f);
        scene.Frames(Scene.FramesAfterCommand);
        Assert.Equal(right, Playing.Shows("NextButtonUp.png"));
    }
}
