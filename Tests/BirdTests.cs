/*
 * Plays the bird room through from the short hallway: the seed brings out the hook, and the treat
 * brings out the iron key. Lovebird and Toucan are also driven directly, with their Update called
 * by hand after each frame.
 */
using System;
using System.Linq;
using Assets.Scripts.Entities;
using Assets.Scripts.Rooms;
using UnityEngine;
using Xunit;

public class BirdTests
{
    [Fact]
    public void SeedInTheBathFeedsTheBirdsAndShowsTheHookThenTheTreatBringsTheToucanAndTheKey()
    {
        using (Scene scene = Playing.InShortHallway())
        {
            // Both items are added at the start, so the seed and the treat can be dragged without
            // being found in other rooms first.
            Inventory.Instance.AddItem("birdSeed");
            Inventory.Instance.AddItem("treat");
            scene.Enter(ShortHallway.Instance, "bird");
            scene.Wait(3f);
            // The hook must be absent before the seed goes in, so the later assert proves that the
            // seed reveals it.
            Assert.False(Playing.Shows("BirdRoom_FishHook.png"));

            // DragItem drops the held item on the named hotspot, and HasUsed confirms that the
            // inventory counts it as used.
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

    [Fact]
    public void ABirdSwitchedAwayMidAnimationDropsWhatItHadQueuedAndAToucanThatEatsKeepsEating()
    {
        using (Scene scene = Playing.NewGame())
        {
            // The follower is in its random animation with idle queued when the leader's kiss
            // switches it; after the kiss it idles, and its next random ends in idle again.
            Lovebird leader = new Lovebird(Vector2.zero);
            Lovebird follower = new Lovebird(Vector2.zero);
            // SetLeader takes the leader by ref.
            follower.SetLeader(ref leader);
            follower.SwitchAnimation("random", "idle");
            follower.SwitchAnimation("kiss", "idle");
            Run(scene, follower.Update, 2f);
            follower.SwitchAnimation("random", "idle");
            Run(scene, follower.Update, 4f);
            // One child means a single sprite is shown, and its element name shows that it is an
            // idle frame.
            Assert.Equal(1, follower.GetChildCount());
            Assert.StartsWith("lovebird-idle-", Playing.Sprites(follower).Single().element.name);

            // Started on the idle toucan's call countdown, eating goes on past the longest wait.
            Toucan toucan = new Toucan();
            toucan.Update();
            toucan.SwitchAnimation("eat");
            // Sixteen seconds at 60 frames per second is 960 updates.
            Run(scene, toucan.Update, 16f);
            Assert.StartsWith("toucan-eat-", Playing.Sprites(toucan).Single().element.name);
        }
    }

    /// <summary>
    /// Advances the scene one frame and then calls update, repeating this seconds * 60 times, so
    /// the bird keeps step with the frame clock; at 4f this is 240 frames.
    /// </summary>
    private static void Run(Scene scene, Action update, float seconds)
    {
        // An int is compared with a float here, so a fractional count rounds up: 0.5f gives 30
        // frames, and 0.51f gives 31.
        for (int frame = 0; frame < seconds * 60; frame++)
        {
            scene.Frames(1);
            update();
        }
    }
}
