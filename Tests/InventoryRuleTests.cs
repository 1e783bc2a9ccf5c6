/*
 * Checks inventory rules: pairs that combine into a new item, items that do not combine, the order
 * and spacing of slots, the quick second tap that shows an item, the queue of pickup overlays, and
 * how the bar behaves while moving or while hints are open.
 */
using System.Linq;
using Assets.Scripts.Entities;
using Assets.Scripts.Managers;
using Assets.Scripts.Utilities;
using UnityEngine;
using Xunit;

public class InventoryRuleTests
{
    /// <summary>
    /// Each row is one pairing. Every combination except the full hook, string and worm is listed
    /// with both items as the dragged one.
    /// </summary>
    [Theory]
    [InlineData("string", "fishHook", "hookAndString")]
    [InlineData("string", "wormAndHook", "hookStringAndWorms")]
    [InlineData("fishHook", "string", "hookAndString")]
    [InlineData("fishHook", "wormFarm", "wormAndHook")]
    [InlineData("wormFarm", "hookAndString", "hookStringAndWorms")]
    [InlineData("wormFarm", "fishHook", "wormAndHook")]
    [InlineData("hookAndString", "wormFarm", "hookStringAndWorms")]
    [InlineData("wormAndHook", "string", "hookStringAndWorms")]
    [InlineData("cellPhoneWithoutBattery", "cellPhoneBattery", "cellPhone")]
    [InlineData("cellPhoneBattery", "cellPhoneWithoutBattery", "cellPhone")]
    public void EachCombinationUsesBothItemsForTheNewOne(string dragged, string target, string made)
    {
        using (Scene scene = Playing.InHallway())
        {
            // Bananas go in first as a fixed neighbour. The made item must then sit 105 to the
            // right of the bananas, in the second slot.
            Inventory.Instance.AddItem("bananas");
            Inventory.Instance.AddItem(target);
            Inventory.Instance.AddItem(dragged);
            scene.Combine(dragged, target);

            // Only the bananas and the made item remain, in that order, so both of the combined
            // items have left the bar.
            Assert.Equal(new[] { "bananas", made }, Playing.Nodes<InventoryItem>(Inventory.Instance).Select(item => item.Name));
            Assert.True(Inventory.Instance.HasUsed(dragged) && Inventory.Instance.HasUsed(target));
            // The dragged item is still recorded as gotten after being used up.
            Assert.True(Inventory.Instance.HasGotten(dragged));
            Assert.Equal(Playing.Item("bananas").Position.x + 105f, Playing.Item(made).Position.x, 3);
        }
    }

    [Fact]
    public void ItemsThatDoNotCombineGoBackAndItemsLineUpInTheOrderTaken()
    {
        using (Scene scene = Playing.InHallway())
        {
            // Wrench is added twice, yet only three items appear below, so the second add of the
            // same item adds no slot.
            Inventory.Instance.AddItem("wrench");
            Inventory.Instance.AddItem("fishHook");
            Inventory.Instance.AddItem("wrench");
            Inventory.Instance.AddItem("charger");
            // Wrench and hook do not combine, so the dragged wrench returns to its own first slot.
            scene.Combine("wrench", "fishHook");

            InventoryItem[] items = Playing.Nodes<InventoryItem>(Inventory.Instance).OrderBy(item => item.Position.x).ToArray();
            Assert.Equal(new[] { "wrench", "fishHook", "charger" }, items.Select(item => item.Name));
            // Slots start at -447 and are 105 apart, giving -447, -342 and -237, and every item
            // rests at its own InventoryPosition.
            Assert.Equal(new[] { -447f, -342f, -237f }, items.Select(item => item.Position.x));
            Assert.All(items, item => Assert.Equal(item.InventoryPosition, item.Position));
        }
    }

    [Fact]
    public void ASecondTapShowsTheItemOnlyWhenItIsTheSameItemWithinHalfASecond()
    {
        using (Scene scene = Playing.InHallway())
        {
            Inventory.Instance.AddItem("wrench");
            Inventory.Instance.AddItem("charger");
            // Each pickup overlay lasts about 1.8 seconds (as the next test shows), so two of them
            // finish within these four seconds.
            scene.Wait(4f);
            scene.OpenBar();
            ItemCollectedManager collected = Playing.Find<ItemCollectedManager>();
            // LocalToGlobal of each item's origin gives its stage point for Tap.
            Vector2 wrench = Playing.Item("wrench").LocalToGlobal(Vector2.zero);
            Vector2 charger = Playing.Item("charger").LocalToGlobal(Vector2.zero);

            scene.Tap(wrench.x, wrench.y);
            // Tap runs two frames, about 0.03 seconds, so back-to-back taps fall well within half
            // a second; tapping a different item, however, shows nothing.
            scene.Tap(charger.x, charger.y);
            Assert.Equal(string.Empty, collected.ItemBeingShown);

            scene.Wait(1f);
            scene.Tap(wrench.x, wrench.y);
            scene.Wait(0.6f);
            // This tap comes 0.6 seconds after the last wrench tap, past the half-second limit, so
            // nothing is shown; the tap right after it is quick enough and shows the wrench.
            scene.Tap(wrench.x, wrench.y);
            Assert.Equal(string.Empty, collected.ItemBeingShown);

            scene.Tap(wrench.x, wrench.y);
            Assert.Equal("wrench", collected.ItemBeingShown);
        }
    }

    [Fact]
    public void PickupsArrivingWhileOneShowsAreShownInTurn()
    {
        using (Scene scene = Playing.InHallway())
        {
            ItemCollectedManager collected = Playing.Find<ItemCollectedManager>();
            Inventory.Instance.AddItem("wrench");
            Inventory.Instance.AddItem("charger");
            Inventory.Instance.AddItem("treat");
            // The first pickup shows at once, and each later one waits for the one before it.
            Assert.Equal("wrench", collected.ItemBeingShown);

            scene.Wait(1.8f);
            Assert.Equal("charger", collected.ItemBeingShown);
            Assert.True(Playing.Shows("Collected_Charger.png"));
            scene.Wait(1.8f);
            Assert.Equal("treat", collected.ItemBeingShown);
            scene.Wait(1.8f);
            Assert.Equal(string.Empty, collected.ItemBeingShown);
            // After the third overlay, nothing is being shown and the manager's alpha is 0.
            Assert.Equal(0f, collected.alpha);
        }
    }

    [Fact]
    public void TheBarStaysPutWhileMovingAndClosesAndStaysShutForHints()
    {
        using (Scene scene = Playing.InHallway())
        {
            // Closing straight after opening, while the bar is still moving, is ignored, so the
            // bar ends up open.
            Inventory.Instance.OpenInventory();
            Inventory.Instance.CloseInventory();
            scene.Wait(1f);
            Assert.True(Inventory.Instance.InventoryOpen);

            // With hints enabled, the bar closes within a second and OpenInventory cannot reopen
            // it. The finally block closes the hint manager even if an assert fails.
            HintManager.Instance.Enable();
            try
            {
                scene.Wait(1f);
                Assert.False(Inventory.Instance.InventoryOpen);
                Inventory.Instance.OpenInventory();
                scene.Wait(1f);
                Assert.False(Inventory.Instance.InventoryOpen);
            }
            finally
            {
                GameManager.Instance.CloseHintManager();
            }
        }
    }
}
