/*
 * Walks a route through the rooms and checks which room is on the stage after each move: a room's
 * container is set while it is shown and null once it is left. Doors lead into rooms and the down
 * arrow leads back. The long hallway's up arrow leads to the short hallway, and the penguin window
 * opens a window view that the down arrow closes.
 */
using Assets.Scripts.Entities;
using Assets.Scripts.Rooms;
using Xunit;

public class MovingTests
{
    [Fact]
    public void DoorsArrowsAndWindowsLeadWhereTheyShould()
    {
        using (Scene scene = Playing.InHallway())
        {
            scene.Enter(LongHallway.Instance, "your");
            Assert.NotNull(YourRoom.Instance.container);
            Assert.Null(LongHallway.Instance.container);

            scene.Leave();
            Assert.NotNull(LongHallway.Instance.container);

            scene.Press("UpArrow_Up.png");
            scene.Wait(1f);
            Assert.NotNull(ShortHallway.Instance.container);

            scene.Enter(ShortHallway.Instance, "storage");
            Assert.NotNull(StorageRoom.Instance.container);
            scene.Leave();
            Assert.NotNull(ShortHallway.Instance.container);

            scene.Enter(ShortHallway.Instance, "penguinWindow");
            Assert.NotNull(WindowView.Instance.container);
            // The window view marks the penguin room as seen through it, and leaving clears the
            // mark.
            Assert.True(PenguinRoom.Instance.InWindowView);
            Assert.True(Playing.Shows("penguinWindowSticker.png"));

            scene.Leave();
            Assert.NotNull(ShortHallway.Instance.container);
            Assert.Null(WindowView.Instance.container);
            Assert.False(PenguinRoom.Instance.InWindowView);

            // Down from the short hallway returns to the long hallway.
            scene.Leave();
            Assert.NotNull(LongHallway.Instance.container);
        }
    }
}
