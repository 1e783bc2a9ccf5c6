/*
 * Builds the penguin room and runs a short puzzle chain through it. Dropping the "fish" item on
 * the pond starts two chained tweens that arc the fish in; when they finish, a splash plays, the
 * fish sprite is discarded and every penguin dives. Once the fish is thrown and the first penguin
 * is in the water, tapping the thermostat opens a close-up view; otherwise the interactive penguin
 * attacks. In the close-up, the switch melts the room and reveals a cell phone battery. Collecting
 * the battery makes the "PenguinRoom" comic open when the room is later removed from its
 * container. Update advances the animations only while the room is enabled.
 */
using UnityEngine;
using System.Collections.Generic;

using Assets.Scripts.Entities;
using Assets.Scripts.Utilities;

namespace Assets.Scripts.Rooms
{
	class PenguinRoom : Room, FMultiTouchableInterface
	{
        /// <summary>
        /// Set as soon as the fish is thrown. The thermostat view also needs penguins[0].InWater,
        /// so it stays closed until the dive has actually started.
        /// </summary>
        private bool bFishThrown;
        /// <summary>
        /// Left false at construction and set true only when the battery is collected. The comic
        /// therefore opens once, on the first removal after that.
        /// </summary>
        private bool bShowComic;

        // Sprites
        private AnimatedSprite fishSplash;
        /// <summary>
        /// Holds the thermostat close-up sprites while the view is open. It sits in topLayer, above
        /// the room.
        /// </summary>
        private FContainer thermostatContainer;
        private FSprite thermostatBackground;
        private FSprite thermostat;
        private FSprite icicles;
        private FSprite fish;
        
        private Hotspot thermostatHotspot;
        private Hotspot thermostatSwitchHotspot;
        private Hotspot pond;
        private Hotspot cellPhoneBattery;

        private List<Penguin> penguins;
        private List<BabyPenguin> babyPenguins;

        #region Setup/Teardown & Properties
        #region Singleton
        // Private static instance of the singleton
        private static PenguinRoom instance = null;

        /// <summary>
        /// Returns a reference to the Instance, lazily creating a new one if it hasn't been instantiated yet.
        /// </summary>
        public static PenguinRoom Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PenguinRoom();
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

        public PenguinRoom() : base("penguin")
		{
            InitBackground();

            thermostatContainer = new FContainer();
            topLayer.AddChild(thermostatContainer);

            thermostatHotspot = new Hotspot("thermostat", true, false, false);
            thermostatHotspot.x = background.x + (223f * scaleFactor);
            thermostatHotspot.y = background.y - (410f * scaleFactor);
            thermostatHotspot.SetBoundingBox(-30, 30f, 60f, 60f);
            AddChild(thermostatHotspot);
            hotspots.Add(thermostatHotspot);

            pond = new Hotspot("pond", true, true, false);
            pond.x = (RoomCenter.x) * scaleFactor;
            pond.y = RoomCenter.y - (300f * scaleFactor);
            pond.SetBoundingBox(-120f, 20f, 240f, 160f);
            AddChild(pond);
            hotspots.Add(pond);

            // Starts non-interactive. It becomes tappable only while the thermostat close-up is
            // open, and is removed after its first use.
            thermostatSwitchHotspot = new Hotspot("thermostatSwitch", false, false, false);
            thermostatSwitchHotspot.x = RoomCenter.x - (118f * scaleFactor);
            thermostatSwitchHotspot.y = RoomCenter.y - (158f * scaleFactor);
            thermostatSwitchHotspot.SetBoundingBox(-25, -25f, 50f, 50f);
            AddChild(thermostatSwitchHotspot);
            hotspots.Add(thermostatSwitchHotspot);

            // Hidden until MeltRoom. The touch handler checks isVisible, so it cannot be collected
            // before the room melts.
            cellPhoneBattery = new Hotspot("cellPhoneBattery", "PenguinRoom_CellPhoneBattery.png", true, false, true);
            cellPhoneBattery.x = RoomCenter.x + (182f * scaleFactor);
            cellPhoneBattery.y = RoomCenter.y - (61 * scaleFactor);
            cellPhoneBattery.isVisible = false;

            cellPhoneBattery.SetBoundingBox(-25, -25f, 50f, 50f);
            middleLayer.AddChild(cellPhoneBattery);
            hotspots.Add(cellPhoneBattery);

            fish = new FSprite("PenguinRoom_Fish.png");
            fish.scale *= 1.5f * scaleFactor;
            fish.x = background.x + (background.width / 2);
            // Starts fully below the bottom of the screen (minus half the screen height, minus its
            // own height), out of sight until ThrowFish tweens it in.
            fish.y = -(Futile.screen.halfHeight) - fish.height;
            middleLayer.AddChild(fish);

            fishSplash = new AnimatedSprite("fishSplash", "fishSplash-", 7, 10, true);
            fishSplash.isVisible = false;
            fishSplash.x = RoomCenter.x + (19 * scaleFactor);
            fishSplash.y = RoomCenter.y - (109f * scaleFactor);
            topLayer.AddChild(fishSplash);

			// The close-up sprites are built now but only added to thermostatContainer by
			// ShowThermostatView. Added in the order background, thermostat, icicles, the icicles
			// draw on top.
			thermostatBackground = new FSprite("thermostatBackground.png");
            PlaceAnotherBackground(thermostatBackground);

            thermostat = new FSprite("thermostatOff.png");
            thermostat.scale *= scaleFactor;
            thermostat.x = RoomCenter.x - (50f * scaleFactor);
            thermostat.y = RoomCenter.y - (125f * scaleFactor);

            icicles = new FSprite("topIcicles.png");
            icicles.scale *= scaleFactor;
            icicles.x = RoomCenter.x;
            // Aligns the icicles' top edge with the top of the background.
            icicles.y = RoomCenter.y + (background.height / 2) - (icicles.height / 2);

            InitPenguins();
        }

        private void InitBackground()
        {
            background = new FSprite("PenguinRoom.png");
            PlaceBackground();
        }

        private void InitPenguins()
        {
            penguins = new List<Penguin>();
            
            // The list order matters: penguins[0] is checked for InWater before the thermostat
            // view opens, and penguins[1] is the only penguin added to hotspots and made
            // interactive.
            Penguin p = new Penguin(1);
            p.scaleX *= -1f;
            p.DivePosition = new Vector2(RoomCenter.x - (45f * scaleFactor), RoomCenter.y - (94f * scaleFactor));
            p.x = RoomCenter.x - (222f * scaleFactor);
            p.y = RoomCenter.y - (70f * scaleFactor);
            middleLayer.AddChild(p);
            penguins.Add(p);

            p = new Penguin(2);
            p.Interactive = true;
            p.scaleX *= -1f;
            p.DivePosition = new Vector2(RoomCenter.x - (162f * scaleFactor), RoomCenter.y - (148f * scaleFactor));
            p.x = RoomCenter.x - (285f * scaleFactor);
            p.y = RoomCenter.y - (105f * scaleFactor);
            middleLayer.AddChild(p);
            penguins.Add(p);
            hotspots.Add(p);

            p = new Penguin(3);
            p.scale = 0.75f * scaleFactor;
            p.DivePosition = new Vector2(RoomCenter.x + (94f * scaleFactor), RoomCenter.y - (118f * scaleFactor));
            p.x = RoomCenter.x + (193f * scaleFactor);
            p.y = RoomCenter.y + (48f * scaleFactor);
            middleLayer.AddChild(p);
            penguins.Add(p);

            babyPenguins = new List<BabyPenguin>();
            BabyPenguin b = new BabyPenguin();
            b.scale *= scaleFactor;

            // babyPenguins[0] is the one that MeltRoom moves.
            b.x = RoomCenter.x - (438 * scaleFactor);
            b.y = RoomCenter.y - (168f * scaleFactor);

            middleLayer.AddChild(b);
            babyPenguins.Add(b);

            b = new BabyPenguin();
            b.scale = 0.3f * scaleFactor;
            b.scaleX *= -1f;
            b.x = RoomCenter.x + (150 * scaleFactor);
            b.y = RoomCenter.y - (122f * scaleFactor);

            middleLayer.AddChild(b);
            babyPenguins.Add(b);
        }
        #endregion

        #region Presentation
        public override void HandleAddedToContainer(FContainer container)
		{
			base.HandleAddedToContainer (container);
        }

		public override void HandleRemovedFromContainer () 
        {
			base.HandleRemovedFromContainer ();

            // Runs only after the battery has been collected, so the comic appears as the player
            // leaves the room.
            if (bShowComic)
            {
                GameManager.Instance.OpenComic("PenguinRoom");
                bShowComic = false;
            }
		}
        #endregion

        #region Penguin Actions
        private void ThrowFish()
        {
            // Disables the pond and the attacking penguin so the throw cannot be started again or
            // interrupted by a tap.
            pond.Reactive = false;
            pond.Interactive = false;

            penguins[1].Interactive = false;

            bFishThrown = true;

            // First half of the arc. Over 0.25 s the fish rises to 50 scaled units left of the
            // pond and 225 above it, growing to 1.25×. BringTheFishDown then brings it to the
            // pond's x, 100 units above it, at normal scale, so the whole throw takes 0.5 s.
            Go.to(fish, 0.25f, new TweenConfig().floatProp("x", pond.x - (50f * scaleFactor)).floatProp("y", pond.y + (225f * scaleFactor)).floatProp("scale", 1.25f * scaleFactor).onComplete(BringTheFishDown));
        }

        private void BringTheFishDown(AbstractTween obj)
        {
            Go.to(fish, 0.25f, new TweenConfig().floatProp("x", pond.x).floatProp("y", pond.y + (100f * scaleFactor)).floatProp("scale", scaleFactor).onComplete(DivePenguins));
        }

        private void DivePenguins(AbstractTween obj)
        {
            // The splash hides itself by removing itself from its container when it raises
            // SwitchAnimationSignal.
            fishSplash.PlayAndStop(true);
            fishSplash.SwitchAnimationSignal += FishSplashComplete;
            fishSplash.isVisible = true;
            fish.RemoveFromContainer();
            // The fish sprite is discarded after landing. ThrowFish relies on fish, so it is
            // reached only once: the pond is made non-reactive and removed from hotspots.
            fish = null;

            foreach (Penguin p in penguins)
            {
                p.Dive();
            }
            SoundManager.Instance.PlaySFX("fishThrow", 0.5f);
        }

        private void FishSplashComplete(System.EventArgs e)
        {
            fishSplash.RemoveFromContainer();
        }

        private void ShowThermostatView()
        {
            thermostatContainer.AddChild(thermostatBackground);
            thermostatContainer.AddChild(thermostat);
            thermostatContainer.AddChild(icicles);

            // Hiding the thermostat hotspot makes the touch handler skip it while the close-up is
            // open, and the switch becomes tappable instead.
            thermostatHotspot.isVisible = false;
            thermostatSwitchHotspot.Interactive = true;

            // Takes over the down arrow. Its usual room handler is detached and its release now
            // returns to the room. The arrow is brought in front of the close-up sprites so it
            // stays visible.
            RemoveArrowSignal();
            downArrow.MoveToFront();
            downArrow.SignalRelease += BackToRoom;
        }

        private void BackToRoom(FButton obj)
        {
            thermostatBackground.RemoveFromContainer();
            thermostat.RemoveFromContainer();
            icicles.RemoveFromContainer();

            downArrow.SignalRelease -= BackToRoom;

            thermostatHotspot.isVisible = true;
            thermostatSwitchHotspot.Interactive = false;
            // Reverses ShowThermostatView step for step and gives the down arrow its usual room
            // handler back.
            AddArrowSignal();
        }

        private void MeltRoom ()
        {
            SoundManager.Instance.PlaySFX("thermostat", 0.5f);
            thermostat.SetElementByName("thermostatOn.png");
            background.SetElementByName("PenguinRoomMelted.png");
            cellPhoneBattery.isVisible = true;
            // Sets an absolute y rather than an offset, so the baby penguin lands at the same spot
            // whatever its starting position.
            babyPenguins[0].y = -212f * scaleFactor;
            // Over one second the icicles move up 45 scaled units and shrink to 0.75× scale.
            Go.to(icicles, 1f, new TweenConfig().floatProp("y", icicles.y + (45f * scaleFactor)).floatProp("scale", 0.75f * scaleFactor));
        }
        #endregion

        #region Callbacks
        public override void HandleMultiTouch (FTouch[] touches) 
		{
			// Besides the usual locks, taps are ignored while the window view is open.
			if (GameManager.Instance.InteractionEnabled && bRoomEnabled && !bInWindowView && !HintManager.Instance.Enabled) 
			{
				foreach (FTouch t in touches) {
                    if (t.phase == TouchPhase.Began)
                    {
                        // Reverse walk: removing the current hotspot, as the battery and switch
                        // branches do, leaves the unvisited indices unchanged.
                        for (int i = hotspots.Count - 1; i >= 0; i--)
                        {
                            Hotspot hs = hotspots[i];
                            
                            if (hs.Interactive && hs.isVisible)
                            {
                                Vector2 location = hs.GlobalToLocal(t.position);
                                if (hs.BoundingBox.Contains(location))
                                {
                                    if (hs.Collectible)
                                    {
                                        RemoveHotspot(hs);
                                        Inventory.Instance.AddItem(hs.Name);

                                        if (hs.Name == "cellPhoneBattery")
                                        {
                                            bShowComic = true;
                                        }
                                    }
                                    else
                                    {
                                        Debug.Log(hs.Name);

                                        if (hs.Name == "thermostat")
                                        {
                                            // Three cases. After the fish is thrown and the first
                                            // penguin is in the water, the close-up opens. Before
                                            // the throw, penguins[1] is still interactive and
                                            // attacks as a warning. Between the throw and the
                                            // dive, the tap does nothing.
                                            if (bFishThrown && penguins[0].InWater)
                                            {
                                                ShowThermostatView();
                                            }
                                            else if (penguins[1].Interactive)
                                            {
                                                SoundManager.Instance.PlaySFX("penguinCall1", 0.75f);
                                                penguins[1].SwitchAnimation("attack", "idle");
                                            }
                                        }
                                        else if (hs.Name == "penguin")
                                        {
                                            SoundManager.Instance.PlaySFX("penguinCall1", 0.75f);
                                            penguins[1].SwitchAnimation("attack", "idle");
                                        }
                                        else if (hs.Name == "thermostatSwitch")
                                        {
                                            // The switch is removed right after use, so the melt
                                            // happens only once.
                                            MeltRoom();
                                            RemoveHotspot(hs);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else if (t.phase == TouchPhase.Ended)
                    {
                        bool bItemUsed = false;
                        if (Inventory.Instance.ItemBeingDragged != null)
                        {
                            // Walks backwards because a matching pond is removed inside the loop.
                            for (int i = hotspots.Count - 1; i >= 0; i--)
                            {
                                if (!bItemUsed)
                                {
                                    Hotspot hs = hotspots[i];
                                    Vector2 location = hs.GlobalToLocal(t.position);
                                    // The pond accepts only the "fish" item, and only while it is
                                    // reactive and visible. The bounding box is checked after
                                    // these tests pass.
                                    if (hs.Reactive && hs.isVisible && hs.Name == "pond" && Inventory.Instance.ItemBeingDragged.Name == "fish")
                                    {
                                        if (hs.BoundingBox.Contains(location))
                                        {
                                            Inventory.Instance.RemoveItemBeingDraggedFromInventory();
                                            Inventory.Instance.CloseInventory();
                                            ThrowFish();
                                            RemoveHotspot(hs);
                                            bItemUsed = true;
                                        }
                                    }
                                }
                            }

                            if (!bItemUsed)
                            {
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
            // When the room is disabled, nothing here runs, so the splash and penguin animations
            // pause along with the base room update.
            if (bRoomEnabled)
            {
                base.Update();

                // Called every frame even while the splash is hidden or removed.
                fishSplash.Animate();

                foreach (Penguin p in penguins)
                {
                    p.Update();
                }

                foreach (BabyPenguin bp in babyPenguins)
                {
                    bp.Update();
                }
            }
        }
        #endregion
    }
}
