/*
 * Checks rules inside rooms. The kitchen has one open-locker sprite that moves to the tapped
 * locker but not while one is open, and leaving resets the kitchen to its centre view. In the iPad
 * minigame the balls move, stay on their own half within a band of x values, and a trip to
 * settings and back counts as no answer.
 */
using System.Linq;
using Assets.Scripts.Entities;
using Assets.Scripts.Rooms;
using Xunit;

public class RoomRuleTests
{
    [Fact]
    public void KitchenOpensOneLockerAtATimeAndLeavingItReturnsToTheCentre()
    {
        using (Scene scene = Playing.InHallway())
        {
            scene.Enter(LongHallway.Instance, "kitchen");
            Kitchen kitchen = Kitchen.Instance;
            scene.Press("RightArrowUp.png");
            scene.Wait(1f);

            // One locker sprite is shared by all lockers; its x shows which locker is open.
            FSprite openLocker = Playing.Sprites(kitchen).First(sprite => sprite.element.name == "Kitchen_Locker.png");
            scene.Tap(kitchen, "lockerTwo");
            Assert.True(Playing.OnScreen(openLocker));
            float lockerTwo = openLocker.x;
            scene.Tap(kitchen, "lockerFour");
            // lockerFour's open position is 260 to the right of lockerTwo's, compared to three
            // decimal places.
            Assert.Equal(lockerTwo + 260f, openLocker.x, 3);
            scene.Tap(kitchen, "lockerOne");
            // A tap on lockerOne while lockerFour is open leaves the sprite where it was.
            Assert.Equal(lockerTwo + 260f, openLocker.x, 3);

            scene.Leave();
            scene.Enter(LongHallway.Instance, "kitchen");
            Assert.True(kitchen.GetHotspotByName("outlet").isVisible);
            Assert.False(kitchen.GetHotspotByName("toDo").isVisible);
            Assert.False(Playing.OnScreen(openLocker));
            Assert.True(Playing.Shows("RightArrowUp.png") && Playing.Shows("LeftArrowUp.png"));
        }
    }

    [Fact]
    public void IpadBallsMoveAndStayOnTheirHalfAndATapOnTheSettingsButtonIsNotAnAnswer()
    {
        using (Scene scene = Playing.InHallway())
        {
            GameManager.Instance.ToiPad();
            scene.Frames(Scene.FramesAfterCommand);
            scene.Press("StartButtonUp.png");
            scene.Wait(4.5f);

            IpadGameBall[] balls = Playing.Nodes<IpadGameBall>(Playing.Find<IpadGame>()).ToArray();
            bool[] onLeft = balls.Select(ball => ball.x < 0f).ToArray();
            float[] before = balls.Select(ball => ball.x).ToArray();
            scene.Wait(5f);
            // After five seconds every ball's x differs from what it was.
            Assert.All(balls, ball => Assert.NotEqual(before[System.Array.IndexOf(balls, ball)], ball.x));
            Assert.Equal(onLeft, balls.Select(ball => ball.x < 0f).ToArray());
            // Every ball stays between 32 and 480 from the centre line.
            Assert.All(balls, ball => Assert.InRange(System.Math.Abs(ball.x), 32f, 480f));

            scene.Press("SettingsButtonUp.png");
            scene.Press("BackButtonUp.png");
            // Settings and back during a level show neither the next button, game over nor the
            // tick, so the tap is not taken as an answer.
            Assert.False(Playing.Shows("NextButtonUp.png"));
            Assert.False(Playing.ShowsText("Game Over!"));
            Assert.False(Playing.Shows("iPadTick.png"));
        }
    }
}
