/*
 * Plays the gorilla room. A tap makes the gorilla slam and shake the scene, and the charger cannot
 * be taken until bananas on the plate set the gorilla eating. Leaving then shows a comic, and on
 * return the iPad opens IpadGame.
 */
using Assets.Scripts.Entities;
using Assets.Scripts.Rooms;
using Assets.Scripts.Utilities;
using Xunit;

public class GorillaTests
{
    [Fact]
    public void GorillaSlamsThenBananasBringItDownToEatFreeingTheChargerAndTheIpad()
    {
        using (Scene scene = Playing.InHallway())
        {
            Inventory.Instance.AddItem("bananas");
            scene.Enter(LongHallway.Instance, "gorilla");

            FContainer currentScene = (FContainer)Futile.stage.GetChildAt(0);
            scene.Tap(GorillaRoom.Instance, "gorilla");
            Assert.True(Playing.ShowsFrameOf("gorilla-slam-"));
            // The shake is checked on every one of 60 frames and the results are ORed together,
            // because a single check could land on a frame where the scene is at (0, 0).
            bool shook = false;
            for (int frame = 0; frame < 60; frame++)
            {
                scene.Frames(1);
                shook |= currentScene.x != 0f || currentScene.y != 0f;
            }
            Assert.True(shook);

            scene.Tap(GorillaRoom.Instance, "charger");
            // While the gorilla is out and slamming, a tap on the charger takes nothing.
            Assert.False(Inventory.Instance.HasGotten("charger"));

            scene.Wait(2f);
            scene.DragItem("bananas", GorillaRoom.Instance, "plate");
            Assert.True(Inventory.Instance.HasUsed("bananas"));
            scene.Wait(3f);
            Assert.True(Playing.ShowsFrameOf("gorilla-eat-"));
            // Touch is enabled again once the gorilla is eating, so the following tap on the
            // charger counts.
            Assert.True(GameManager.Instance.InteractionEnabled);

            scene.Tap(GorillaRoom.Instance, "charger");
            Assert.True(Playing.Holds("charger"));

            scene.Leave();
            Assert.NotNull(Playing.Find<Comic>());
            Assert.True(Playing.Shows("GorillaRoom_Comic.png"));
            // A tap at the centre dismisses the comic, so that the hallway can be used again.
            scene.Tap(0f, 0f);

            scene.Enter(LongHallway.Instance, "gorilla");
            scene.Tap(GorillaRoom.Instance, "iPad");
            Assert.NotNull(Playing.Find<IpadGame>());
        }
    }
}
