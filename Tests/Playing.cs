using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Entities;
using Assets.Scripts.Rooms;
using Assets.Scripts.Utilities;
using UnityEngine;
using Xunit;

// The game keeps its singletons in statics, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game through the start's own scene, with touches at stage points, keys and frames.
/// </summary>
static class Playing
{
    /// <summary>
    /// A fresh game the way the game makes one: its own Reset calls, then a new scene.
    /// </summary>
    public static Scene NewGame(int width = 1024, int height = 768)
    {
        Alarm.Reset();
        Door.Reset();
        YourRoom.Reset();
        GorillaRoom.Reset();
        BirdRoom.Reset();
        PenguinRoom.Reset();
        StorageRoom.Reset();
        Kitchen.Reset();
        FoodRoom.Reset();
        ShortHallway.Reset();
        LongHallway.Reset();
        Inventory.Reset();
        // The hint screen and the window view outlive a game: one left open would keep the new game
        // from taking touches, or from showing its window.
        if (GameManager.Instance != null)
        {
            if (HintManager.Instance.Enabled)
            {
                HintManager.Instance.Disable();
            }
            WindowView.Instance.RemoveFromContainer();
        }
        return new Scene(width, height);
    }

    /// <summary>
    /// A fresh game past the logo, the title and the opening comic, in the long hallway.
    /// </summary>
    public static Scene InHallway()
    {
        Scene scene = NewGame();
        scene.Wait(6f);
        scene.Press("StartButtonUp.png");
        scene.Wait(1f);
        scene.Tap(0f, 0f);
        scene.Wait(0.5f);
        return scene;
    }

    /// <summary>
    /// A fresh game in the short hallway, up the long hallway's arrow.
    /// </summary>
    public static Scene InShortHallway()
    {
        Scene scene = InHallway();
        scene.Press("UpArrow_Up.png");
        scene.Wait(1f);
        return scene;
    }

    public static void Press(this Scene scene, string upElement)
    {
        Vector2 at = Button(upElement).LocalToGlobal(Vector2.zero);
        scene.Tap(at.x, at.y);
        scene.Frames(Scene.FramesAfterCommand);
    }

    public static Vector2 At(Hotspot hotspot)
    {
        Rect box = hotspot.BoundingBox;
        return hotspot.LocalToGlobal(new Vector2(box.x + box.width / 2f, box.y + box.height / 2f));
    }

    public static void Tap(this Scene scene, Room room, string hotspot)
    {
        Vector2 at = At(room.GetHotspotByName(hotspot));
        scene.Tap(at.x, at.y);
        scene.Frames(Scene.FramesAfterCommand);
    }

    /// <summary>
    /// Opens the bottom bar if needed and drags the item onto a stage point.
    /// </summary>
    public static void DragItem(this Scene scene, string item, Vector2 to)
    {
        scene.OpenBar();
        Vector2 from = Item(item).LocalToGlobal(Vector2.zero);
        scene.Drag(from.x, from.y, to.x, to.y);
        scene.Frames(Scene.FramesAfterCommand);
    }

    public static void DragItem(this Scene scene, string item, Room room, string hotspot)
    {
        scene.DragItem(item, At(room.GetHotspotByName(hotspot)));
    }

    /// <summary>
    /// Drops one item on another in the open bar.
    /// </summary>
    public static void Combine(this Scene scene, string item, string otherItem)
    {
        scene.OpenBar();
        scene.DragItem(item, Item(otherItem).LocalToGlobal(Vector2.zero));
    }

    public static void OpenBar(this Scene scene)
    {
        if (!Inventory.Instance.InventoryOpen)
        {
            scene.Press("InventoryButtonClosed.png");
            scene.Wait(1f);
        }
    }

    /// <summary>
    /// Walks through a hallway door or window and waits out the fade.
    /// </summary>
    public static void Enter(this Scene scene, Room hallway, string hotspot)
    {
        scene.Tap(hallway, hotspot);
        scene.Wait(1f);
    }

    public static void Leave(this Scene scene)
    {
        if (Inventory.Instance.InventoryOpen)
        {
            scene.Press("InventoryButtonClosed.png");
            scene.Wait(1f);
        }
        scene.Press("DownArrow_Up.png");
        scene.Wait(1f);
    }

    public static InventoryItem Item(string name)
    {
        return Nodes<InventoryItem>(Inventory.Instance).First(item => item.Name == name);
    }

    public static bool Holds(string name)
    {
        return Nodes<InventoryItem>(Inventory.Instance).Any(item => item.Name == name);
    }

    /// <summary>
    /// The topmost button on screen showing that element.
    /// </summary>
    public static FButton Button(string upElement)
    {
        return Nodes<FButton>(Futile.stage).Last(button => OnScreen(button) && Sprites(button).Any(sprite => sprite.element.name == upElement));
    }

    public static bool Shows(string element)
    {
        return Nodes<FSprite>(Futile.stage).Any(sprite => OnScreen(sprite) && sprite.element.name == element);
    }

    /// <summary>
    /// Whether a frame of the animation whose frames start so is on screen.
    /// </summary>
    public static bool ShowsFrameOf(string animation)
    {
        return Nodes<FSprite>(Futile.stage).Any(sprite => OnScreen(sprite) && sprite.element.name.StartsWith(animation));
    }

    public static bool ShowsText(string text)
    {
        return Nodes<FLabel>(Futile.stage).Any(label => OnScreen(label) && label.text.Replace("\n", "") == text);
    }

    /// <summary>
    /// Visible and not fully transparent, with every container above it.
    /// </summary>
    public static bool OnScreen(FNode node)
    {
        return node.isVisible && node.alpha > 0f && (node.container == null || OnScreen(node.container));
    }

    public static T Find<T>() where T : FNode
    {
        return Nodes<T>(Futile.stage).FirstOrDefault();
    }

    public static IEnumerable<FSprite> Sprites(FNode node)
    {
        return Nodes<FSprite>(node);
    }

    /// <summary>
    /// The node and everything under it, in draw order.
    /// </summary>
    public static IEnumerable<T> Nodes<T>(FNode node) where T : FNode
    {
        if (node is T)
        {
            yield return (T)node;
        }
        FContainer container = node as FContainer;
        for (int i = 0; container != null && i < container.GetChildCount(); i++)
        {
            foreach (T child in Nodes<T>(container.GetChildAt(i)))
            {
                yield return child;
            }
        }
    }
}
