/*
 * Checks how ads follow door entries. The first two rooms entered from the hallway ask for no ad,
 * and the third asks once. Because no ad is shown, the game carries on in the gorilla room with
 * touch still enabled.
 */
using System;
using Assets.Scripts.Rooms;
using Xunit;

public class AdTests
{
    [Fact]
    public void EveryThirdDoorAsksForAnAdAndNoneShownLeavesTheGameWhereItWas()
    {
        using (Scene scene = Playing.InHallway())
        {
            int asked = 0;
            int shown = 0;
            // Both handlers go on static FuseAPI events, so the finally block removes them;
            // otherwise they would keep counting after this scene is disposed.
            Action<int, int> count = (isAdAvailable, hasError) => asked++;
            Action closed = () => shown++;
            FuseAPI.AdAvailabilityResponse += count;
            FuseAPI.AdWillClose += closed;
            try
            {
                scene.Enter(LongHallway.Instance, "your");
                scene.Leave();
                scene.Enter(LongHallway.Instance, "food");
                scene.Leave();
                Assert.Equal(0, asked);

                scene.Enter(LongHallway.Instance, "gorilla");
                Assert.Equal(1, asked);
                Assert.Equal(0, shown);
                Assert.NotNull(GorillaRoom.Instance.container);
                Assert.True(GameManager.Instance.InteractionEnabled);
            }
            finally
            {
                FuseAPI.AdAvailabilityResponse -= count;
                FuseAPI.AdWillClose -= closed;
            }
        }
    }
}
