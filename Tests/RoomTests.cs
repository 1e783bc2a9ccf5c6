/*
 * Plays the puzzles inside single rooms: the puddle zoom and its cleaning in your room, taking
 * food and catching a fish with the baited hook, the storage toolbox and iron key, the kitchen's
 * cupboard, charger and locker views, and the penguin room from the attack to the melt. Items a
 * puzzle needs are added straight to the inventory so each test begins at its puzzle. Room state
 * is read from the sprites on screen and from hotspot visibility.
 */
using Assets.Scripts.Entities;
using Assets.Scripts.Rooms;
using System.Linq;
using UnityEngine;
using Xunit;

public class RoomTests
{
    [Fact]
    public void YourRoomPuddleZoomsBeforeAndAfterCleaningAndTheArrowClosesTheZoom()
    {
        using (Scene scene = Playing.InHallway())
        {
            Inventory.Instance.AddItem("cleaningSupplies");
            scene.Enter(LongHallway.Instance, "your");
            scene.Tap(YourRoom.Instance, "puddle");
            Assert.True(Playing.Shows("YourRoom_ZoomedPuddle.png"));
            // The down arrow closes only the zoom here; the final container check shows the room
            // is still up.
            scene.Press("DownArrow_Up.png");
            Assert.False(Playing.Shows("YourRoom_ZoomedPuddle.png"));

            // Dropping on the puddle hotspot's centre uses the supplies up; after 1.5 seconds the
            // puddle sprite is gone.
            scene.DragItem("cleaningSupplies", YourRoom.Instance, "puddle");
            Assert.True(Inventory.Instance.HasUsed("cleaningSupplies"));
            scene.Wait(1.5f);
            Assert.False(Playing.Shows("YourRoom_Puddle.png"));

            // The puddle hotspot still opens the zoom after cleaning.
            scene.Tap(YourRoom.Instance, "puddle");
            Assert.True(Playing.Shows("YourRoom_ZoomedPuddle.png"));

            scene.Press("DownArrow_Up.png");
            Assert.False(Playing.Shows("YourRoom_ZoomedPuddle.png"));
            Assert.NotNull(YourRoom.Instance.container);
        }
    }

    [Fact]
    public void FoodRoomItemsAreTakenAndTheBaitedHookCatchesTheFish()
    {
        using (Scene scene = Playing.InHallway())
        {
            scene.Enter(LongHallway.Instance, "food");
            scene.Tap(FoodRoom.Instance, "bananas");
            scene.Tap(FoodRoom.Instance, "birdSeed");
            scene.Tap(FoodRoom.Instance, "wormFarm");
            Assert.True(Playing.Holds("bananas") && Playing.Holds("birdSeed") && Playing.Holds("wormFarm"));

            Inventory.Instance.AddItem("hookAndString");
            scene.Wait(8f);
            scene.Combine("wormFarm", "hookAndString");
            Assert.True(Playing.Holds("hookStringAndWorms"));

            // The bass are counted first so the catch is checked as one fewer, whatever the tank
            // held.
            int fish = Playing.Nodes<Bass>(FoodRoom.Instance).Count();
            // The baited hook dropped on the tank gives a fish item and removes one bass from the
            // room.
            scene.DragItem("hookStringAndWorms", FoodRoom.Instance, "fishTank");
            Assert.True(Playing.Holds("fish"));
            Assert.Equal(fish - 1, Playing.Nodes<Bass>(FoodRoom.Instance).Count());
        }
    }

    [Fact]
    public void IronKeyOpensTheToolboxShowingTheWrenchAndSuppliesAndHatAreTaken()
    {
        using (Scene scene = Playing.InShortHallway())
        {
            Inventory.Instance.AddItem("ironKey");
            scene.Enter(ShortHallway.Instance, "storage");
            // The wrench is hidden until the toolbox is opened.
            Assert.False(Playing.Shows("StorageRoom_Wrench.png"));

            // The key is used up on the toolbox, which then shows its open front and the wrench.
            scene.DragItem("ironKey", StorageRoom.Instance, "toolBox");
            Assert.True(Inventory.Instance.HasUsed("ironKey"));
            Assert.True(Playing.Shows("StorageRoom_ToolBoxOpenFront.png"));
            Assert.True(Playing.Shows("StorageRoom_Wrench.png"));
            scene.Tap(StorageRoom.Instance, "wrench");
            scene.Tap(StorageRoom.Instance, "cleaningSupplies");
            scene.Tap(StorageRoom.Instance, "oldHat");

            Assert.True(Playing.Holds("wrench") && Playing.Holds("cleaningSupplies"));
            // The hat isn't checked with Holds but through HasHat and the line it makes the player
            // say.
            Assert.True(Inventory.Instance.HasHat);
            Assert.True(Playing.ShowsText("I knew I'd look good in this hat"));
        }
    }

    [Fact]
    public void KitchenViewsPipeChargerPhoneLockerAndToDoList()
    {
        using (Scene scene = Playing.InHallway())
        {
            Inventory.Instance.AddItem("wrench");
            Inventory.Instance.AddItem("charger");
            Inventory.Instance.AddItem("cellPhone");
            scene.Enter(LongHallway.Instance, "kitchen");
            Kitchen kitchen = Kitchen.Instance;

            scene.Press("LeftArrowUp.png");
            scene.Wait(1f);
            // The left view shows the cupboard and has no further left arrow.
            Assert.True(kitchen.GetHotspotByName("cupboard").isVisible);
            Assert.False(Playing.Shows("LeftArrowUp.png"));
            scene.Tap(kitchen, "cupboard");
            // The wrench on the pipe fixes the cupboard and brings out the metal key.
            scene.DragItem("wrench", kitchen, "pipe");
            Assert.True(Playing.Shows("Kitchen_Cupboard_Fixed.png"));
            Assert.True(Playing.Shows("Kitchen_MetalKey.png"));
            scene.Tap(kitchen, "metalKey");
            Assert.True(Playing.Holds("metalKey"));

            scene.Wait(1f);
            scene.Press("RightArrowUp.png");
            scene.Wait(1f);
            // Right from the left view returns to the centre view, where the outlet is shown.
            Assert.True(kitchen.GetHotspotByName("outlet").isVisible);
            scene.DragItem("charger", kitchen, "outlet");
            Assert.True(Playing.Shows("Kitchen_ChargerWithoutPhone.png"));
            // Once the charger is in the outlet, the phone goes onto the charger, and the charging
            // phone is then tapped under its own hotspot name.
            scene.DragItem("cellPhone", kitchen, "chargerWithoutPhone");
            Assert.True(Playing.Shows("Kitchen_ChargerWithPhone.png"));
            scene.Tap(kitchen, "chargingPhone");
            Assert.True(Playing.Shows("CellPhoneView.png"));
            scene.Wait(1f);
            scene.Press("DownArrow_Up.png");
            Assert.False(Playing.Shows("CellPhoneView.png"));

            scene.Press("RightArrowUp.png");
            scene.Wait(1f);
            // Right again shows the view with the to-do list and the lockers; the metal key opens
            // lockerOne, showing the phone without battery and the coat.
            Assert.True(kitchen.GetHotspotByName("toDo").isVisible);
            scene.DragItem("metalKey", kitchen, "lockerOne");
            Assert.True(Playing.Shows("Kitchen_Locker.png"));
            Assert.True(Playing.Shows("Kitchen_CellPhoneWithoutBattery.png"));
            Assert.True(Playing.Shows("Kitchen_Coat.png"));

            scene.Wait(1f);
            scene.Tap(kitchen, "toDo");
            Assert.True(Playing.Shows("ToDoListView.png"));
            scene.Press("DownArrow_Up.png");
            Assert.False(Playing.Shows("ToDoListView.png"));
            // The down arrow closes only the to-do view, and the kitchen stays on the stage.
            Assert.NotNull(kitchen.container);
        }
    }

    [Fact]
    public void PenguinAttacksThenTheFishMakesThemDiveAndTheThermostatMeltsTheRoom()
    {
        using (Scene scene = Playing.InShortHallway())
        {
            Inventory.Instance.AddItem("fish");
            scene.Enter(ShortHallway.Instance, "penguin");
            PenguinRoom room = PenguinRoom.Instance;

            scene.Tap(room, "thermostat");
            // Before the penguins are fed, the thermostat tap sets off an attack instead of
            // opening the thermostat view; ShowsFrameOf matches any element starting with that
            // prefix.
            Assert.True(Playing.ShowsFrameOf("penguin2-attack-"));
            Assert.False(Playing.Shows("thermostatBackground.png"));
            scene.Wait(2f);

            scene.DragItem("fish", room, "pond");
            Assert.True(Inventory.Instance.HasUsed("fish"));
            scene.Wait(3f);
            // The fish in the pond sends every penguin into the water after three seconds.
            Assert.True(Playing.Nodes<Penguin>(room).All(penguin => penguin.InWater));

            // With the penguins in the water the thermostat view opens, and its switch turns it on
            // and melts the room.
            scene.Tap(room, "thermostat");
            Assert.True(Playing.Shows("thermostatBackground.png"));
            scene.Tap(room, "thermostatSwitch");
            Assert.True(Playing.Shows("thermostatOn.png"));
            Assert.True(Playing.Shows("PenguinRoomMelted.png"));
            scene.Press("DownArrow_Up.png");
            Assert.False(Playing.Shows("thermostatBackground.png"));

            // After the melt the battery can be taken, and leaving shows the penguin room comic.
            scene.Tap(room, "cellPhoneBattery");
            Assert.True(Playing.Holds("cellPhoneBattery"));
            scene.Leave();
            Assert.True(Playing.Shows("PenguinRoom_Comic.png"));
        }
    }
}
