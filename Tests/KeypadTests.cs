/*
 * Exercises the alarm and door keypads reached from the short hallway. Type taps one hotspot per
 * character, and Digits counts the labels a keypad shows for typed digits.
 * ShortHallwayWithAlarmOff enters the alarm code to start a scene with the alarm already off. The
 * tests check that the door takes no digits while the alarm is on, that an item dropped on the
 * keypad goes back to the bar, that delete removes the last digit, and what the door code leads to
 * with and without a full disguise.
 */
using System.Linq;
using Assets.Scripts.Entities;
using Assets.Scripts.Rooms;
using Assets.Scripts.Screens;
using UnityEngine;
using Xunit;

public class KeypadTests
{
    /// <summary>
    /// Each character is used as a hotspot name, so keys may hold only characters that the keypad
    /// has a hotspot for.
    /// </summary>
    private static void Type(Scene scene, Room keypad, string keys)
    {
        foreach (char key in keys)
        {
            scene.Tap(keypad, key.ToString());
        }
    }

    /// <summary>
    /// Each typed digit shows as one label under the keypad, so the label count is the number of
    /// digits entered.
    /// </summary>
    private static int Digits(Room keypad)
    {
        return Playing.Nodes<FLabel>(keypad).Count();
    }

    private static Scene ShortHallwayWithAlarmOff()
    {
        Scene scene = Playing.InShortHallway();
        scene.Enter(ShortHallway.Instance, "alarm");
        Type(scene, Alarm.Instance, "3733366");
        scene.Tap(Alarm.Instance, "enter");
        // Leaving the alarm puts the returned scene in the short hallway; the caller owns the
        // scene and disposes it.
        scene.Leave();
        return scene;
    }

    [Fact]
    public void AlarmCodeTurnsTheAlarmOffButAWrongOneDoesNotAndDeleteTakesTheLastDigit()
    {
        using (Scene scene = Playing.InShortHallway())
        {
            scene.Enter(ShortHallway.Instance, "door");
            Type(scene, Door.Instance, "12");
            // While the alarm is on, the door keypad ignores key taps and shows no digits.
            Assert.Equal(0, Digits(Door.Instance));
            scene.Leave();

            scene.Enter(ShortHallway.Instance, "alarm");
            Alarm alarm = Alarm.Instance;
            Inventory.Instance.AddItem("bananas");
            // Nothing on the alarm keypad takes the bananas, so they return to their slot.
            scene.DragItem("bananas", new Vector2(0f, 100f));
            Assert.Null(Inventory.Instance.ItemBeingDragged);
            Assert.Equal(Playing.Item("bananas").InventoryPosition, Playing.Item("bananas").Position);

            Type(scene, alarm, "12");
            Assert.Equal(2, Digits(alarm));
            scene.Tap(alarm, "delete");
            // Delete removes only the last digit: "12" becomes a single label "1".
            Assert.Equal(new[] { "1" }, Playing.Nodes<FLabel>(alarm).Select(label => label.text));
            scene.Tap(alarm, "delete");

            // The wrong last digit keeps the alarm on; the seven deletes that follow clear every
            // digit typed.
            Type(scene, alarm, "3733367");
            scene.Tap(alarm, "enter");
            Assert.True(alarm.AlarmOn);
            for (int i = 0; i < 7; i++)
            {
                scene.Tap(alarm, "delete");
            }

            Type(scene, alarm, "3733366");
            scene.Tap(alarm, "enter");
            Assert.False(alarm.AlarmOn);
            Assert.True(Playing.Shows("Alarm_GreenLight.png"));

            scene.Leave();
            // Back in the hallway, two green light sprites are now on screen.
            Assert.Equal(2, Playing.Sprites(ShortHallway.Instance).Count(sprite => sprite.element.name == "Alarm_GreenLight.png" && Playing.OnScreen(sprite)));
            scene.Enter(ShortHallway.Instance, "door");
            Assert.True(Playing.Shows("Alarm_Dashes.png"));
            // With the alarm off, the door keypad takes digits.
            Type(scene, Door.Instance, "12");
            Assert.Equal(2, Digits(Door.Instance));
        }
    }

    [Fact]
    public void DoorCodeUnlocksAndWithoutADisguiseTheHallwaySaysSoWhileWithOneTheGameIsComplete()
    {
        using (Scene scene = ShortHallwayWithAlarmOff())
        {
            scene.Enter(ShortHallway.Instance, "door");
            Type(scene, Door.Instance, "5557316594");
            scene.Tap(Door.Instance, "enter");
            Assert.True(Door.Instance.DoorUnlocked);
            scene.Wait(2f);
            Assert.NotNull(ShortHallway.Instance.container);
            // Without a disguise the door unlocks but the hallway stays. ShowsText strips
            // newlines, which is why the words run together.
            Assert.True(Playing.ShowsText("I Should Grab AComplete Disguise"));

            // A coat and the old hat make a complete disguise here, so entering the door again
            // ends the game.
            Inventory.Instance.AddItem("coat");
            Inventory.Instance.AddItem("oldHat");
            scene.Wait(3f);
            scene.Enter(ShortHallway.Instance, "door");
            scene.Wait(1.5f);
            Assert.NotNull(Playing.Find<GameCompleteScreen>());
            Assert.True(Playing.Shows("EndScreen.png"));
        }
    }
}
