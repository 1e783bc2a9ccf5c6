/*
 * After EndDemo, a DemoEndScreen is on stage within two seconds. Its crying penguin shows a frame
 * other than penguin-cry-1, and its thanks text appears twenty seconds later.
 */
using Assets.Scripts.Screens;
using Xunit;

public class DemoEndTests
{
    [Fact]
    public void EndDemoFadesOutAndPlaysTheDemoEndThroughToItsThanks()
    {
        using (Scene scene = Playing.InHallway())
        {
            GameManager.Instance.EndDemo();
            scene.Wait(2f);
            Assert.NotNull(Playing.Find<DemoEndScreen>());
            scene.Wait(2f);
            Assert.True(Playing.ShowsFrameOf("penguin-cry-"));
            Assert.False(Playing.Shows("penguin-cry-1.png"));

            scene.Wait(20f);
            Assert.True(Playing.ShowsText("Thanks for your support!Look out for the full game soon!"));
        }
    }
}
