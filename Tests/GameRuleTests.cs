/*
 * Checks rules reached through GameManager: restoring an all-hints purchase, counting doors for
 * ads, hidden or blocked buttons, a room seen only through a window, screen shake, and the
 * wrapping of overlay text. Where a test changes shared static state, such as held purchases, ad
 * flags or events, it puts that state back in a finally block.
 */
using System;
using System.Linq;
using Assets.Scripts.Entities;
using Assets.Scripts.Rooms;
using Assets.Scripts.Utilities;
using UnityEngine;
using Xunit;

public class GameRuleTests
{
    [Fact]
    public void RestoringAHeldPurchaseOfAllHintsRemovesAdsAndKeepsTheHints()
    {
        using (Scene scene = Playing.InHallway())
        {
            try
            {
                // heldPurchases is a static list, so adding ALL_HINTS to it is what
                // RestorePurchases then finds.
                GoogleIABManager.heldPurchases.Add(GameManager.ALL_HINTS);
                GameManager.Instance.RestorePurchases();
                // Ads are still on right after the call; the asserts two frames later show that
                // the restore takes effect over frames, not at once.
                Assert.True(GameManager.Instance.AdsEnabled);
                scene.Frames(2);
                Assert.False(GameManager.Instance.AdsEnabled);
                Assert.True(GameManager.Instance.CheckIfHasAllHints());

                int asked = 0;
                Action<int, int> count = (isAdAvailable, hasError) => asked++;
                FuseAPI.AdAvailabilityResponse += count;
                // With ads off, ShowAd never asks for availability, so the count stays at 0.
                GameManager.Instance.ShowAd();
                FuseAPI.AdAvailabilityResponse -= count;
                Assert.Equal(0, asked);
            }
            finally
            {
                // Clearing the purchase and setting ads on and all hints off returns the shared
                // flags to their starting values.
                GoogleIABManager.heldPurchases.Clear();
                GameManager.Instance.SetAdsEnabled(true);
                GameManager.Instance.SetHasAllHints(false);
            }
        }
    }

    [Fact]
    public void AnAvailableAdIsShownAndTheDoorCountStartsAgainAfterIt()
    {
        using (Scene scene = Playing.InHallway())
        {
            int shown = 0;
            Action closed = () => shown++;
            FuseAPI.AdWillClose += closed;
            // With adAvailable true, every third door shows an ad.
            FuseAPI.adAvailable = true;
            try
            {
                for (int door = 1; door <= 6; door++)
                {
                    GameManager.Instance.DoorEntered();
                    // door / 3 is integer division: doors 1 and 2 give 0 ads shown, door 3 gives
                    // 1, doors 4 and 5 stay at 1, and door 6 gives 2, so the count starts again
                    // after each ad.
                    Assert.Equal(door / 3, shown);
                }
            }
            finally
            {
                FuseAPI.adAvailable = false;
                FuseAPI.AdWillClose -= closed;
            }
        }
    }

    [Fact]
    public void HiddenOrBlockedButtonsDoNothing()
    {
        using (Scene scene = Playing.NewGame())
        {
            scene.Wait(6f);
            // A tap at stage point (-452, 324) on the title, six seconds in, must not enable
            // hints.
            scene.Tap(-452f, 324f);
            Assert.False(HintManager.Instance.Enabled);

            scene.Press("StartButtonUp.png");
            scene.Wait(1f);
            // A press one second after start, before any room is entered, leaves hints off; the
            // same press inside your room turns them on.
            scene.Press("HintButtonUp.png");
            Assert.False(HintManager.Instance.Enabled);

            scene.Enter(LongHallway.Instance, "your");
            scene.Press("HintButtonUp.png");
            Assert.True(HintManager.Instance.Enabled);
            // While the hint manager is open, a tap at (0, -349) must not take the player out of
            // your room, so the room's container is still there a second later.
            scene.Tap(0f, -349f);
            scene.Wait(1f);
            Assert.NotNull(YourRoom.Instance.container);
            scene.Press("HintBackButtonUp.png");
            scene.Wait(0.5f);

            // After the hints close, the bar is opened and taps land at (0, -249) and then at (0,
            // -349); the room must still be loaded a second later.
            scene.OpenBar();
            scene.Tap(0f, -349f + 100f);
            scene.Tap(0f, -349f);
            scene.Wait(1f);
            Assert.NotNull(YourRoom.Instance.container);
        }
    }

    [Fact]
    public void ARoomSeenThroughItsWindowTakesNoTouch()
    {
        using (Scene scene = Playing.InHallway())
        {
            scene.Enter(LongHallway.Instance, "foodWindow");
            Assert.True(FoodRoom.Instance.InWindowView);
            // At gives the hotspot's stage point, and a tap there must not collect the bananas
            // while the food room is only in window view.
            Vector2 bananas = Playing.At(FoodRoom.Instance.GetHotspotByName("bananas"));
            scene.Tap(bananas.x, bananas.y);
            Assert.False(Inventory.Instance.HasGotten("bananas"));
        }
    }

    [Fact]
    public void AShakeEndsWithTheSceneBackInPlace()
    {
        using (Scene scene = Playing.InHallway())
        {
            FContainer currentScene = (FContainer)Futile.stage.GetChildAt(0);
            GameManager.Instance.ShakeScreen(3);
            scene.Frames(10);
            // Ten frames after the shake starts, the current scene must be off its origin; a
            // second later, it must be back at exactly (0, 0).
            Assert.True(currentScene.x != 0f || currentScene.y != 0f);
            scene.Wait(1f);
            Assert.Equal(0f, currentScene.x);
            Assert.Equal(0f, currentScene.y);
        }
    }

    [Fact]
    public void AnOverlayTooWideForTheScreenBreaksAtTheFirstSpaceAfterItsMiddle()
    {
        using (Scene scene = Playing.InHallway())
        {
            Inventory.Instance.AddItem("coat");
            Assert.True(Playing.ShowsText("This coat should help me make a clean getaway"));
            // The text is 45 characters, so its middle is index 22, and the first space after that
            // is at index 24. The newline goes in before that space, so the second line starts
            // with it. ShowsText still finds the unbroken text.
            Assert.Contains(Playing.Nodes<FLabel>(Futile.stage), label => label.text == "This coat should help me\n make a clean getaway");
            scene.Wait(4f);
            Assert.False(Playing.ShowsText("This coat should help me make a clean getaway"));
        }
    }
}
