using Assets.Scripts.Entities;
using Assets.Scripts.Rooms;
using Xunit;

public class BirdTests
{
    [Fact]
    public void SeedInTheBathFeedsTheBirdsAndShowsTheHookThenTheTreatBringsTheToucanAndTheKey()
    {
        using (Scene scene = Playing.InShortHallway())
        {
            Inventory.Instance.AddItem("birdSeed");
            Inventory.Instance.AddItem("treat");
            scene.Enter(ShortHallway.Instance, "bird");
            scene.Wait(3f);
            Assert.False(Playing.Shows("BirdRoom_FishHook.png"));

            scene.DragItem("birdSeed", BirdRoom.Instance, "birdBath");
            Assert.True(Inventory.Instance.HasUsed("birdSeed"));
            scene.Wait(2f);
            Assert.True(Playing.ShowsFrameOf("parrot-peck-"));
            Assert.True(Playing.ShowsFrameOf("greenparrot-peck-"));
            Assert.True(Playing.Shows("BirdRoom_FishHook.png"));
            scene.Tap(BirdRoom.Instance, "fishHook");
            Assert.True(Playing.Holds("fishHook"));

            scene.Wait(2f);
            scene.DragItem("treat", BirdRoom.Instance, "foodTray");
            Assert.True(Inventory.Instance.HasUsed("treat"));
            scene.Wait(2f);
            Assert.True(Playing.ShowsFrameOf("toucan-eat-"));
            Assert.True(Playing.Shows("BirdRoom_IronKey.png"));
            scene.Tap(BirdRoom.Instance, "ironKey");
            Assert.True(Playing.Holds("ironKey"));
        }
    }
}
