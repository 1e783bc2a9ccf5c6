/*
 * Drives the game through the Playing helpers to check the inventory bar: taking an item in your
 * room, opening and closing the bar, dropping an item where nothing takes it, double-tapping an
 * item and combining two items. Each test starts a new game in the long hallway inside a using
 * block, so the scene is disposed when the test ends.
 */
using Assets.Scripts.Entities;
using Assets.Scripts.Managers;
using Assets.Scripts.Rooms;
using UnityEngine;
using Xunit;

public class InventoryTests
{
    [Fact]
    public void TappingACollectibleTakesItIntoTheBarAndShowsItCollected()
    {
        using (Scene scene = Playing.InHallway())
        {
            scene.Enter(LongHallway.Instance, "your");
            scene.Tap(YourRoom.Instance, "string");

            Assert.True(Playing.Holds("string"));
            Assert.True(Inventory.Instance.HasGotten("string"));
            // Once taken, the hotspot is gone from the room, so the same item can't be picked up
            // twice.
            Assert.Null(YourRoom.Instance.GetHotspotByName("string"));
            Assert.True(Playing.Shows("Collected_String.png"));
            Assert.Equal("string", Playing.Find<ItemCollectedManager>().ItemBeingShown);
        }
    }

    [Fact]
    public void BarOpensAndClosesDropsReturnCombinationsCombineAndDoubleTapsShowAgain()
    {
        using (Scene scene = Playing.InHallway())
        {
            scene.Enter(LongHallway.Instance, "your");
            scene.Tap(YourRoom.Instance, "string");
            // fishHook is added straight to the inventory, so the combination can be tried without
            // playing through to it.
            Inventory.Instance.AddItem("fishHook");
            scene.Wait(4f);

            scene.Press("InventoryButtonClosed.png");
            scene.Wait(1f);
            Assert.True(Inventory.Instance.InventoryOpen);
            scene.Press("InventoryButtonClosed.png");
            scene.Wait(1f);
            Assert.False(Inventory.Instance.InventoryOpen);

            InventoryItem pieceOfString = Playing.Item("string");
            Vector2 slot = pieceOfString.InventoryPosition;
            // A drop on a stage point with no target puts the item back at its slot and leaves no
            // item being dragged.
            scene.DragItem("string", new Vector2(0f, 200f));
            Assert.Equal(slot, pieceOfString.Position);
            Assert.Null(Inventory.Instance.ItemBeingDragged);

            // The item's local origin is converted to stage coordinates, which is what Tap takes.
            Vector2 at = pieceOfString.LocalToGlobal(Vector2.zero);
            // Two taps in a row on an item in the bar bring its collected display back.
            scene.Tap(at.x, at.y);
            scene.Tap(at.x, at.y);
            Assert.Equal("string", Playing.Find<ItemCollectedManager>().ItemBeingShown);

            scene.Wait(4f);
            // Combine opens the bar if it is closed and drops string onto fishHook; both are
            // replaced by a single hookAndString item.
            scene.Combine("string", "fishHook");
            Assert.True(Playing.Holds("hookAndString"));
            Assert.False(Playing.Holds("string"));
            Assert.False(Playing.Holds("fishHook"));
        }
    }
}
