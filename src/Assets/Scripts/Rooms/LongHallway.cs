/*
 * Builds a hallway screen with four door hotspots and four window hotspots laid over a background,
 * and replaces the down arrow with an up arrow that leads back to the short hallway. A touch that
 * begins on a hotspot collects it if it is collectible, opens the window view for a window, or
 * enters the room for a door. Doors and windows stay locked until the delay timer completes, and
 * that timer only advances when Update ticks it. A touch that ends while an item is dragged
 * consumes the item only on a "plate" hotspot with "bananas"; in every other case the drag is
 * reset.
 */
using UnityEngine;

using Assets.Scripts.Entities;
using Assets.Scripts.Utilities;

namespace Assets.Scripts.Rooms
{
	class LongHallway : Room, FMultiTouchableInterface
	{

        private Hotspot yourRoomDoor;
        private Hotspot foodRoomDoor;
        private Hotspot gorillaRoomDoor;
        private Hotspot kitchenDoor;

        private Hotspot gorillaWindow;
        private Hotspot birdWindow;
        private Hotspot foodWindow;
        private Hotspot kitchenWindow;

        /// <summary>
        /// Gates door and window entry: when it completes it sets bCanEnterDoors. It moves only
        /// when Update calls its own Update.
        /// </summary>
        private Timer roomEnabledDelay;

        /// <summary>
        /// False until the delay completes, so a touch that lands right after the hallway opens is
        /// not taken as a door or window tap.
        /// </summary>
        private bool bCanEnterDoors;
        /// <summary>
        /// Starts true, so the "YourRoom" comic opens the first time this instance is added to a
        /// container. A new instance after Reset shows it again.
        /// </summary>
        private bool bShowComic;

        #region Setup/Teardown & Properties
        #region Singleton
        // Private static instance of the singleton
        private static LongHallway instance = null;

        /// <summary>
        /// Returns a reference to the Instance, lazily creating a new one if it hasn't been instantiated yet.
        /// </summary>
        public static LongHallway Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LongHallway();
                }
                return instance;
            }
        }

        /// <summary>
        /// Reinitializes the singleton instance.
        /// </summary>
        public static void Reset()
        {
            instance = null;
        }
        #endregion

        public LongHallway() : base("longHallway")
		{
			background = new FSprite ("LongHallwayBackground.png");
			PlaceBackground ();

			InitDoors();
            InitWindows();

            bShowComic = true;

            // This hallway has no way down. The base room's down arrow is dropped and an up arrow
            // is added in its place.
            downArrow.RemoveFromContainer();

            upArrow = new FButton("UpArrow_Up.png", "UpArrow_Down.png");
			upArrow.scale *= scaleFactor;
			// Puts the arrow just past the background's right edge (center plus half the width,
			// plus 10 scaled units) and level with its bottom edge (center minus half the height).
			upArrow.x = background.x + background.width / 2 + (10f * scaleFactor);
			upArrow.y = background.y - background.height / 2;
			topLayer.AddChild (upArrow);

            bCanEnterDoors = false;
            roomEnabledDelay = new Timer();
            // Subscribing after Start is enough because completion is only dispatched from
            // roomEnabledDelay.Update(), which runs later from this room's Update.
            roomEnabledDelay.Start(250, 1);
            roomEnabledDelay.DispatchComplete += RoomDelayComplete;
            
		}
        private void RoomDelayComplete(Timer t, System.EventArgs e)
        {
            bCanEnterDoors = true;
        }

        private void InitDoors()
        {
            yourRoomDoor = new Hotspot("your", true, false, false);
            // Unlike the other three doors, this one is positioned from RoomCenter rather than
            // from the background's position.
            yourRoomDoor.x = RoomCenter.x - (470f * scaleFactor);
            yourRoomDoor.y = RoomCenter.y - (301 * scaleFactor);
            yourRoomDoor.SetBoundingBox(0f, 0f, 130f, 475f);
            AddChild(yourRoomDoor);
            hotspots.Add(yourRoomDoor);

            foodRoomDoor = new Hotspot("food", true, false, false);
            foodRoomDoor.x = background.x + (845f * scaleFactor);
            foodRoomDoor.y = background.y - (695 * scaleFactor);
            foodRoomDoor.SetBoundingBox(0f, 0f, 150f, 510f);
            AddChild(foodRoomDoor);
            hotspots.Add(foodRoomDoor);

            gorillaRoomDoor = new Hotspot("gorilla", true, false, false);
            gorillaRoomDoor.x = background.x + (280f * scaleFactor);
            gorillaRoomDoor.y = background.y - (515 * scaleFactor);
            gorillaRoomDoor.SetBoundingBox(0f, 0f, 65f, 272f);
            AddChild(gorillaRoomDoor);
            hotspots.Add(gorillaRoomDoor);

            kitchenDoor = new Hotspot("kitchen", true, false, false);
            kitchenDoor.x = background.x + (685f * scaleFactor);
            kitchenDoor.y = background.y - (515 * scaleFactor);
            kitchenDoor.SetBoundingBox(0f, 0f, 65f, 270f);
            AddChild(kitchenDoor);
            hotspots.Add(kitchenDoor);
        }

        private void InitWindows()
        {
            // Windows use the shorter Hotspot constructor. The touch handler tells them apart from
            // doors through hs.IsWindow.
            gorillaWindow = new Hotspot("gorillaWindow", true);
            gorillaWindow.x = background.x + (180 * scaleFactor);
            gorillaWindow.y = background.y - (435 * scaleFactor);
            gorillaWindow.SetBoundingBox(0f, 0f, 92f, 170f);
            AddChild(gorillaWindow);
            hotspots.Add(gorillaWindow);

            birdWindow = new Hotspot("birdWindow", true);
            birdWindow.x = background.x + (350 * scaleFactor);
            birdWindow.y = background.y - (390 * scaleFactor);
            birdWindow.SetBoundingBox(0f, 0f, 40f, 98f);
            AddChild(birdWindow);
            hotspots.Add(birdWindow);

            foodWindow = new Hotspot("foodWindow", true);
            foodWindow.x = background.x + (755 * scaleFactor);
            foodWindow.y = background.y - (420 * scaleFactor);
            foodWindow.SetBoundingBox(0f, 0f, 85f, 150f);
            AddChild(foodWindow);
            hotspots.Add(foodWindow);

            kitchenWindow = new Hotspot("kitchenWindow", true);
            kitchenWindow.x = background.x + (630 * scaleFactor);
            kitchenWindow.y = background.y - (365 * scaleFactor);
            kitchenWindow.SetBoundingBox(0f, 0f, 40f, 75f);
            AddChild(kitchenWindow);
            hotspots.Add(kitchenWindow);
        }
        #endregion

        #region Presentation
        public override void HandleAddedToContainer(FContainer container)
		{
			base.HandleAddedToContainer (container);
			// Records this hallway as the one to come back to, so a later return leads here rather
			// than to another hallway.
			GameManager.Instance.HallwayToReturnTo = "long";
			
			// Subscribed each time the room is shown and unsubscribed when it is hidden, so the
			// handler is never attached twice.
			upArrow.SignalRelease	+= UpArrowReleased;

            if (bShowComic)
            {
                GameManager.Instance.OpenComic("YourRoom");
                bShowComic = false;
            }
        }

		public override void HandleRemovedFromContainer () {
			base.HandleRemovedFromContainer ();
			upArrow.SignalRelease -= UpArrowReleased;
		}
		#endregion

		#region Callbacks
		private void UpArrowReleased (FButton obj)
		{
            if (GameManager.Instance.InteractionEnabled)
            {
                // Detaches before navigating, so a second release during the transition cannot
                // trigger BackToShortHallwayGeneric again.
                upArrow.SignalRelease -= UpArrowReleased;
                GameManager.Instance.BackToShortHallwayGeneric();
                SoundManager.Instance.PlaySFX("arrowClick", 0.5f);
            }
		}

		public override void HandleMultiTouch (FTouch[] touches) 
		{
			// All taps are ignored during a global interaction lock, while the inventory is
			// moving, while hints are shown, or while the room is disabled.
			if (GameManager.Instance.InteractionEnabled && !Inventory.Instance.Moving && !HintManager.Instance.Enabled && bRoomEnabled) 
			{
				foreach (FTouch t in touches) {
                    if (t.phase == TouchPhase.Began)
                    {
                        // Walks from the last index down, so the most recently added hotspot is
                        // tested first and removing the current entry leaves the unvisited indices
                        // unchanged. There is no break, so every overlapping hotspot under the
                        // touch reacts.
                        for (int i = hotspots.Count - 1; i >= 0; i--)
                        {
                            Hotspot hs = hotspots[i];
                            if (hs.Interactive)
                            {
                                Vector2 location = hs.GlobalToLocal(t.position);
                                if (hs.BoundingBox.Contains(location))
                                {
                                    if (hs.Collectible)
                                    {
                                        RemoveHotspot(hs);
                                        Inventory.Instance.AddItem(hs.Name);
                                    }
                                    else
                                    {
                                        Debug.Log(hs.Name);

                                        // Doors and windows do nothing while an item is being
                                        // dragged or before the entry delay has completed.
                                        if (Inventory.Instance.ItemBeingDragged == null && bCanEnterDoors)
                                        {
                                            if (hs.IsWindow)
                                            {
                                                // The view is opened first and then given the
                                                // hotspot name, for example "birdWindow", to choose
                                                // which room image to show.
                                                GameManager.Instance.ToWindowView();
                                                WindowView.Instance.SetRoomImage(hs.Name);
                                            }
                                            else
                                            {
                                                // The door's hotspot name (for example "kitchen")
                                                // tells the game manager which room to open.
                                                GameManager.Instance.EnterDoor(hs.Name);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else if (t.phase == TouchPhase.Ended)
                    {
                        // Only the first match counts. Once the item is used, the remaining
                        // hotspots are skipped.
                        bool bItemUsed = false;
                        if (Inventory.Instance.ItemBeingDragged != null)
                        {
                            foreach (Hotspot hs in hotspots)
                            {
                                if (!bItemUsed)
                                {
                                    Vector2 location = hs.GlobalToLocal(t.position);
                                    // The only drop this hallway accepts is "bananas" on a
                                    // reactive hotspot named "plate". The bounding box is checked
                                    // only after the name test passes.
                                    if (hs.Reactive && hs.Name == "plate" && Inventory.Instance.ItemBeingDragged.Name == "bananas")
                                    {
                                        if (hs.BoundingBox.Contains(location))
                                        {
                                            Inventory.Instance.RemoveItemBeingDraggedFromInventory();
                                            Inventory.Instance.CloseInventory();
                                            bItemUsed = true;
                                        }
                                    }
                                }
                            }

                            if (!bItemUsed)
                            {
                                // If no hotspot took the item, it goes back to its resting place.
                                Inventory.Instance.ResetItemBeingDragged();
                            }
                        }
                    }
				}
			}
		}
		#endregion

        #region Update
        public override void Update()
        {
            base.Update();

            // The entry delay only makes progress here. Without this call, bCanEnterDoors would
            // stay false.
            roomEnabledDelay.Update();
        }
        #endregion
    }
}
