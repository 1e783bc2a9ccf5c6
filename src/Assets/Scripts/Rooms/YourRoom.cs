// Filename: YourRoom.cs
using System;
using System.Linq;
using UnityEngine;
using Assets.Scripts.Entities;
using Assets.Scripts.Utilities;

namespace Assets.Scripts.Rooms
{
    /// <summary>
    /// Singleton room holding a collectible string and a puddle. Tapping the puddle opens a
    /// full-screen zoomed view, which the down arrow closes. Dropping the cleaning supplies on the
    /// puddle fades it out.
    /// </summary>
    class YourRoom : Room, FMultiTouchableInterface
    {
        // Puddle zoom sub-scene

        private FContainer puddleZoomedContainer;

        private FSprite blackBackground;
        private FSprite zoomedPuddle;

        private Hotspot pieceOfString;
        private Hotspot puddle;

        public YourRoom() : base("yourRoom")
        {
            background = new FSprite("YourRoomBackground.png");
            PlaceBackground();

            pieceOfString = new Hotspot("string", "YourRoom_String.png", true, false, true);
            pieceOfString.x = RoomCenter.x - 181f * scaleFactor;
            pieceOfString.y = RoomCenter.y - 25f * scaleFactor;
            pieceOfString.SetBoundingBox(-38f, -75f, 75f, 150f, false);

            middleLayer.AddChild(pieceOfString);
            hotspots.Add(pieceOfString);

            puddle = new Hotspot("puddle", "YourRoom_Puddle.png", true, true, false);
            puddle.x = RoomCenter.x - 10f * scaleFactor;
            puddle.y = RoomCenter.y - 210f * scaleFactor;
            puddle.SetBoundingBox(-110f, -75f, 250f, 150f, false);

            middleLayer.AddChild(puddle);
            hotspots.Add(puddle);

            // Zoomed Puddle

            puddleZoomedContainer = new FContainer();

            topLayer.AddChild(puddleZoomedContainer);

            puddleZoomedContainer.isVisible = false;

            blackBackground = new FSprite("BlackBackground.png");

            // The black sprite is added first so it sits behind the zoomed image.
            puddleZoomedContainer.AddChild(blackBackground);

            zoomedPuddle = new FSprite("YourRoom_ZoomedPuddle.png");
            PlaceAnotherBackground(zoomedPuddle);

            puddleZoomedContainer.AddChild(zoomedPuddle);

            // Move the exit-zoom down-arrow back to the front of the level

            downArrow.MoveToFront();
        }

        private static YourRoom instance = null;
        /// <summary>
        /// Lazily built on first access. Reset drops it so the next access rebuilds the room with
        /// the puddle and string restored.
        /// </summary>
        public static YourRoom Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new YourRoom();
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

        public override void HandleRemovedFromContainer()
        {
            base.HandleRemovedFromContainer();
        }

        /// <summary>
        /// Fades the puddle to transparent over 1 second. PuddleFaded then finishes the change.
        /// </summary>
        private void RemovePuddle()
        {
            Go.to(puddle, 1f, new TweenConfig()
                .floatProp("alpha", 0f)
                .onComplete(PuddleFaded));
        }

        /// <summary>
        /// Removes the puddle image and restores alpha 1 for the now image-less hotspot. Reactive
        /// is cleared so the cleaning supplies cannot be used on it again. Interactive stays true,
        /// so tapping its area still opens the zoomed view.
        /// </summary>
        void PuddleFaded(AbstractTween obj)
        {
            puddle.RemoveSprite(); 
            puddle.alpha = 1f;
            puddle.Reactive = false;
            puddle.Interactive = true;
        }

        /// <summary>
        /// Hiding the string also keeps it from being tapped through the overlay, since the tap
        /// handler checks visibility. Turning off the puddle's input stops taps in the zoomed view
        /// from reopening it.
        /// </summary>
        void ShowZoomedPuddle()
        {
            pieceOfString.isVisible = false;
            puddle.Interactive = false;
            puddleZoomedContainer.isVisible = true;
        }

        /// <summary>
        /// While the zoomed view is open, the down arrow only closes it and restores the string and
        /// the puddle's input. Otherwise it keeps the base room behaviour.
        /// </summary>
        protected override void DownArrowReleased(FButton obj)
        {
            if (!puddleZoomedContainer.isVisible)
            {
                base.DownArrowReleased(obj);
            }
            else
            {
                puddleZoomedContainer.isVisible = false;
                pieceOfString.isVisible = true;
                puddle.Interactive = true;
            }
        }

        public override void HandleMultiTouch(FTouch[] touches)
        {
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

                            // As in StorageRoom, a hidden hotspot takes no taps.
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
                                        // Every non-collectible hotspot that is tapped opens the
                                        // zoomed view. Of the hotspots added here, only the puddle
                                        // is non-collectible.
                                        Debug.Log(hotspot.Name);

                                        ShowZoomedPuddle();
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
                                        // The bounding box is tested before the names. All three
                                        // conditions must hold for the puddle to take the drop.
                                        if ((hotspot.BoundingBox.Contains(objectLocal)) && (hotspot.Name == "puddle") 
                                            && (Inventory.Instance.ItemBeingDragged.Name == "cleaningSupplies"))
                                        {
                                            Inventory.Instance.RemoveItemBeingDraggedFromInventory();
                                            Inventory.Instance.CloseInventory();
                                            RemovePuddle();

                                            bHotspotFound = true;
                                        }
                                    }
                                }
                            }

                            // Nothing took the drop, so the dragged item returns to the inventory.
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
