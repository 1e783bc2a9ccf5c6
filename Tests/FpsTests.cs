/*
 * Updates an FPS counter by hand over 31 frames of the scene's 60-per-second clock, then checks
 * the text it shows and the rate it writes.
 */
using Assets.Scripts.Utilities;
using Xunit;

public class FpsTests
{
    [Fact]
    public void AnFpsCounterUpdatedOverFramesShowsTheRateAndSetsHelperFps()
    {
        using (Scene scene = Playing.NewGame())
        {
            FPS counter = new FPS();
            Futile.stage.AddChild(counter);
            // The helper's rate is zeroed first, so the range check proves that the counter wrote
            // it.
            Helper.Instance.FPS = 0;
            for (int frame = 0; frame < 31; frame++)
            {
                scene.Frames(1);
                counter.Update();
            }
            Assert.True(Playing.ShowsText("60.00 FPS"));
            Assert.InRange(Helper.Instance.FPS, 59, 60);
        }
    }
}
