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
            Action<int, int> count = (isAdAvailable, hasError) => asked++;
            FuseAPI.AdAvailabilityResponse += count;
            try
            {
                scene.Enter(LongHallway.Instance, "your");
                scene.Leave();
                scene.Enter(LongHallway.Instance, "food");
                scene.Leave();
                Assert.Equal(0, asked);

                scene.Enter(LongHallway.Instance, "gorilla");
                Assert.Equal(1, asked);
                Assert.NotNull(GorillaRoom.Instance.container);
                Assert.True(GameManager.Instance.InteractionEnabled);
            }
            finally
            {
                FuseAPI.AdAvailabilityResponse -= count;
            }
        }
    }
}
