// Filename: StorageRoom.cs
using System;
using System.Linq;
using UnityEngine;
using Assets.Scripts.Entities;
using Assets.Scripts.Utilities;

namespace Assets.Scripts.Rooms
{
    /// <summary>
    /// Singleton storage room. Tapping the cleaning supplies or the old hat collects them. Dropping
    /// the iron key on the toolbox opens it, which reveals a wrench that can then be collected.
    /// </summary>
    class StorageRoom : Room, FMultiTouchableInterface
    {
        /// <summary>
        /// Drawn only once the toolbox is open. It is added to middleLayer before the wrench and
        /// the toolbox, so the wrench appears between the back and front of the open box.
        /// </summary>
        private FSprite toolBoxBack;
        
        // Hotspots 
        
        private Hotspot cleaningSupplies;
        private Hotspot oldHat;
        private Hotspot toolBox;
        private Hotspot wrench;
        
        public StorageRoom() : base("storageRoom")
        {
            background = new FSprite("StorageRoomBackground.png");
            PlaceBackground();

            // Cleaning Supplies

            cleaningSupplies = new Hotspot("cleaningSupplies", "StorageRoom_CleaningSupplies.png", true, false, true);
            cleaningSupplies.x = RoomCenter.x + 221f * scaleFactor;
            cleaningSupplies.y = RoomCenter.y - 205f * scaleFactor;
            // Offset by half its size so the 150x150 box is centred on the hotspot position, from
            // -75 to +75 on each axis.
            cleaningSupplies.SetBoundingBox(-75f, -75f, 150f, 150f, false);

            middleLayer.AddChild(cleaningSupplies);
            hotspots.Add(cleaningSupplies);

            // Old Hat

            oldHat = new Hotspot("oldHat", "StorageRoom_OldHat.png", true, false, true);
            oldHat.x = RoomCenter.x;
            oldHat.y = RoomCenter.y + 139f * scaleFactor;
            oldHat.SetBoundingBox(-60f, -60f, 120f, 120f, false);

            middleLayer.AddChild(oldHat);
            hotspots.Add(oldHat);

            // Tool Box

            toolBoxBack = new FSprite("StorageRoom_ToolBoxOpenBack.png");
            toolBoxBack.scale *= scaleFactor;
            toolBoxBack.x = RoomCenter.x - 356f * scaleFactor;
            toolBoxBack.y = RoomCenter.y - 150f * scaleFactor;
            toolBoxBack.isVisible = false;

            middleLayer.AddChild(toolBoxBack);

            // Created hidden and added to hotspots before the toolbox. The toolbox is therefore
            // tested first on taps, but it stops taking taps once opened, so taps then reach the
            // wrench.
            wrench = new Hotspot("wrench", "StorageRoom_Wrench.png", true, false, true);
            wrench.x = RoomCenter.x - 378f * scaleFactor;
            wrench.y = RoomCenter.y - 153f * scaleFactor;
            wrench.SetBoundingBox(-40f, -15f, 80f, 50f, false);

            middleLayer.AddChild(wrench);
            // Kept hidden because the tap handler skips invisible hotspots, so the wrench cannot
            // be collected before the box opens.
            wrench.isVisible = false;

            hotspots.Add(wrench);

            toolBox = new Hotspot("toolBox", "StorageRoom_ToolBox.png", true, true, false);
            // Sits one unit above toolBoxBack. The back image, the wrench and the toolbox share
            // roughly one spot.
            toolBox.x = RoomCenter.x - 356f * scaleFactor;
            toolBox.y = RoomCenter.y - 149f * scaleFactor;
            toolBox.SetBoundingBox(-75f, -75f, 150f, 150f, false);
            middleLayer.AddChild(toolBox);

            hotspots.Add(toolBox);
        }

        private static StorageRoom instance = null;
        /// <summary>
        /// Lazily built on first access. Reset drops it so the next access rebuilds the room with a
        /// closed toolbox and a hidden wrench.
        /// </summary>
        public static StorageRoom Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new StorageRoom();
                }
                return instance;
            }
        }

        public static void Reset()
        {
            instance = null;
        }

        public override void HandleAddedToContainer(FContainer container)
        {
            base.HandleAddedToContainer(container);
        }

        /// <summary>
        /// Swaps the toolbox image to its open front. Clearing Reactive stops the key drop from
        /// matching again, and clearing Interactive lets taps pass through to the wrench now shown
        /// underneath.
        /// </summary>
        private void OpenToolBox()
        {
            SoundManager.Instance.PlaySFX("toolBoxOpen", 0.75f);

            toolBox.SetElement("StorageRoom_ToolBoxOpenFront.png");
            toolBox.Reactive = false;
            toolBox.Interactive = false;
            wrench.isVisible = true;
            toolBoxBack.isVisible = true;
        }

        public override void HandleMultiTouch(FTouch[] touches)
        {
            // Unlike the hallway, input is also ignored while the room is in window view.
            if (GameManager.Instance.InteractionEnabled && bRoomEnabled && !bInWindowView && !HintManager.Instance.Enabled)
            {
                foreach (FTouch touch in touches)
                {
                    if (touch.phase == TouchPhase.Began)
                    {
                        // Check if we got a hotspot

                        for (int i = hotspots.Count - 1; i >= 0; i--)
                        {
                            Hotspot hotspot = hotspots[i];

                            // The isVisible test keeps the hidden wrench from being tapped.
                            if (hotspot.Interactive && hotspot.isVisible)
                            {
                                Vector2 objectLocal = hotspot.GlobalToLocal(touch.position);

                                if (hotspot.BoundingBox.Contains(objectLocal))
                                {

                                    // Collectible item

                                    if (hotspot.Collectible)
                                    {
                                        RemoveHotspot(hotspot, true);

                                        Inventory.Instance.AddItem(hotspot.Name);
                                    }

                                    // Other hotspot

                                    else
                                    {
                                        // Non-collectible hotspots, such as the closed toolbox,
                                        // only log their name when tapped.
                                        Debug.Log(hotspot.Name);
                                    }
                                }
                            }
                        }
                    }
                    else if (touch.phase == TouchPhase.Ended)
                    {
                        // Check if the dragged item is over a receptive hotspot first.
                        // If not, just put it back in the inventory.

                        bool bHotspotFound = false;

                        if (Inventory.Instance.ItemBeingDragged != null)
                        {
                            for (int i = hotspots.Count - 1; i >= 0; i--)
                            {
                                Hotspot hotspot = hotspots[i];

                                if (!bHotspotFound)
                                {
                                    Vector2 objectLocal = hotspot.GlobalToLocal(touch.position);

                                    if (hotspot.Reactive)
                                    {
                                        // The only accepted drop is the iron key onto the toolbox.
                                        // The name checks come before the bounding box test.
                                        if ((hotspot.Name == "toolBox") && (Inventory.Instance.ItemBeingDragged.Name == "ironKey"))
                                        {
                                            if (hotspot.BoundingBox.Contains(objectLocal))
                                            {
                                                Inventory.Instance.RemoveItemBeingDraggedFromInventory();
                                                Inventory.Instance.CloseInventory();
                                                OpenToolBox();

                                                bHotspotFound = true;
                                            }
                                        }
                                    }
                                }
                            }

                            // Any other drop sends the dragged item back to the inventory.
                            if (!bHotspotFound)
                            {
                                Inventory.Instance.ResetItemBeingDragged();
                            }
                        }
                    }

                }
            }
        }
    }
}
