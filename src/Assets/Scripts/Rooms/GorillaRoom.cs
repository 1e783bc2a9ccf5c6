/*
 * Builds the gorilla room once, through a lazily created singleton: an animated waterfall, grass
 * overlays, the gorilla, a plate, a charger, an iPad touch area, and a treat that only appears
 * after ShowTreat. HandleMultiTouch runs the puzzle. Dropping "bananas" on the plate starts a
 * two-step tween that lifts a banana sprite from below the screen onto the plate, then turns off
 * interaction and makes the gorilla swing. While bGorillaEating is set, the charger can be
 * collected and touching the iPad opens the iPad view. Taking the charger arms a comic, which
 * opens when the room leaves its container after a down-arrow release.
 */
using Assets.Scripts.Entities;
using UnityEngine;
using Assets.Scripts.Utilities;
using System;


namespace Assets.Scripts.Rooms {
    class GorillaRoom : Room, FMultiTouchableInterface {

        // Gorilla room specific nodes
        AnimatedSprite waterfall;
        /// <summary>
        /// The bananas are a plain sprite rather than a hotspot; they are only ever moved by the
        /// tweens in ThrowBananas and BringTheBananasDown.
        /// </summary>
        FSprite bananas;
        FSprite grassLeft;
        FSprite grassRight;

        // Entities
        Gorilla gorilla;
        Hotspot plate;
        Hotspot charger;
        Hotspot iPad;
        Hotspot treat;

        /// <summary>
        /// Set only by ShowTreat and read from outside through GotTreat.
        /// </summary>
        bool bGotTreat;
        /// <summary>
        /// Set in ThrowBananas and never cleared in this class. It decides whether the charger can
        /// be taken and what a touch on the iPad does.
        /// </summary>
        bool bGorillaEating;
        /// <summary>
        /// A two-step latch: taking the charger sets bShowComic, a down-arrow release turns it into
        /// bDownArrowWasPressed, and HandleRemovedFromContainer then opens the comic.
        /// </summary>
        bool bShowComic;
        bool bDownArrowWasPressed;

        /**
         * Constructor for the Singleton
         */
        public GorillaRoom() : base ("gorilla") {
            // Set and place the background
            background = new FSprite("gorillaBackground.png");
            PlaceBackground();

            waterfall = new AnimatedSprite("animatedBackground", "gorillaAnimatedBackground-", 4, 10, true);
            waterfall.scale *= scaleFactor;
            bottomLayer.AddChild(waterfall);
            waterfall.x = RoomCenter.x + 198f * scaleFactor;
            waterfall.y = RoomCenter.y + 99f * scaleFactor;

            // Add grass
            grassLeft = new FSprite("gorillaGrassLeft.png");
            grassLeft.scale *= scaleFactor;
            // A width/2 offset on a centre-anchored sprite puts the grass's left edge at
            // background.x. The y term puts its bottom edge at background.y minus the background
            // height.
            grassLeft.x = background.x + grassLeft.width / 2f;
            grassLeft.y = background.y - background.height + grassLeft.height / 2f;
            grassRight = new FSprite("gorillaGrassRight.png");
            grassRight.scale *= scaleFactor;
            grassRight.x = background.x + background.width - grassRight.width / 2f;
            grassRight.y = background.y - background.height + grassRight.height / 2f;

            // Entities
            // Plate
            plate = new Hotspot("plate", "plate.png", false, true, false);
            plate.x = RoomCenter.x + 172f * scaleFactor;
            plate.y = RoomCenter.y - 242f * scaleFactor;
            plate.SetBoundingBox(-120f, -35f, 225f, 130f);

            gorilla = new Gorilla();
            // For example, with a background 768 high, y = background.y - 384 + 38.4 =
            // background.y - 345.6.
            gorilla.x = background.x + background.width / 4;
            gorilla.y = background.y - background.height / 2 + background.height / 20;
            // The plate's position is stored as a Vector2 value at construction time, so moving
            // the plate later would not change what the gorilla holds.
            gorilla.PlatePosition = new Vector2(plate.x, plate.y);

            // Charger
            charger = new Hotspot("charger", "GorillaRoom_Charger.png", true, false, true);
            charger.x = RoomCenter.x - 330f * scaleFactor;
            charger.y = RoomCenter.y - 10f * scaleFactor;
            charger.scale = 0.5f * scaleFactor;
            charger.SetBoundingBox(-65F, -85F, 125F, 150F);

            // The iPad has no image. Its x follows the background, and its y is a fixed 0 rather
            // than an offset from RoomCenter.
            iPad = new Hotspot("iPad", true, false, false);
            iPad.x = background.x;
            iPad.y = 0f;
            iPad.SetBoundingBox(0f, 20f, 70f, 75f);

            treat = new Hotspot("treat", "GorillaRoom_Treat.png", true, false, true);
            treat.scale = 0.65f * scaleFactor;
            // The x offset is the treat's width plus 3, scaled. For example, Width 40 with
            // scaleFactor 1 gives background.x + 43.
            treat.x = background.x + (treat.Width + 3f) * scaleFactor;
            treat.y = (-45f * scaleFactor);
            treat.SetBoundingBox(-30f, -40f, 50f, 80f);

            // Bananas
            bananas = new FSprite("GorillaRoom_BananaBunch.png");
            bananas.scale *= 1.5f * scaleFactor;
            bananas.x = RoomCenter.x;
            // This starts the bananas below the bottom edge of the screen, so they stay hidden
            // until ThrowBananas tweens them up.
            bananas.y = -Futile.screen.halfHeight - bananas.height * scaleFactor;

            // The grass goes in topLayer so it draws over the gorilla and the plate.
            topLayer.AddChild(grassLeft);
            topLayer.AddChild(grassRight);

            // Entities
            bottomLayer.AddChild(charger);
            bottomLayer.AddChild(gorilla);
            bottomLayer.AddChild(iPad);
            middleLayer.AddChild(plate);
            middleLayer.AddChild(bananas);

            // Hotspots
            hotspots.Add(gorilla);
            // The treat is not listed here; it is added to both middleLayer and hotspots only when
            // ShowTreat runs.
            hotspots.Add(plate);
            hotspots.Add(charger);
            hotspots.Add(iPad);
        }

        /**
         * Public factory for singleton instance
         */
        static GorillaRoom instance = null;

        /// <summary>
        /// The first access runs the constructor. The same room, with its gorilla and puzzle flags,
        /// is then returned until Reset is called.
        /// </summary>
        public static GorillaRoom Instance {
            get {
                if (instance == null) {
                    instance = new GorillaRoom();
                }
                return instance;
            }
        }
	
        // Resets the factory
        public static void Reset() {
            // Clearing the field makes the next Instance access build a new room with every flag
            // back at false.
            instance = null;
        }

        public bool GotTreat {
            get {
                return bGotTreat;
            }
        }

        /// <summary>
        /// The comic opens after the base removal logic has run. Clearing the flag keeps it from
        /// opening again on a later removal.
        /// </summary>
        public override void HandleRemovedFromContainer() {
            base.HandleRemovedFromContainer();
            if(bDownArrowWasPressed) {
                GameManager.Instance.OpenComic("GorillaRoom");
                bDownArrowWasPressed = false;
            }
        }

        /// <summary>
        /// A down-arrow release only arms the comic if the charger has already been taken.
        /// Otherwise it just does the base behaviour.
        /// </summary>
        protected override void DownArrowReleased(FButton obj) {
            base.DownArrowReleased(obj);
            if(bShowComic) {
                bDownArrowWasPressed = true;
                bShowComic = false;
            }
        }

        /// <summary>
        /// Clearing plate.Reactive stops later drops on the plate from matching in
        /// HandleMultiTouch. The iPad settings made here are reversed at once by ActivateiPad.
        /// </summary>
        private void ThrowBananas() {
            plate.Reactive = false;
            iPad.Interactive = false;
            iPad.Reactive = true;

            bGorillaEating = true;

            // In the first tween, lasting 0.25 units, the bananas rise to 50 left of and 225 above
            // the plate (scaled). Its completion chains into BringTheBananasDown.
            Go.to(bananas, 0.25f, new TweenConfig()
                  .floatProp("x", plate.x - 50f * scaleFactor)
                  .floatProp("y", plate.y + 225f * scaleFactor)
                  .floatProp("scale", 1.25f * scaleFactor)
                  .onComplete(BringTheBananasDown));
        }

        private void BringTheBananasDown(AbstractTween obj) {
            // The target here is the plate's constructor position, RoomCenter plus (172, -182)
            // scaled, which is 60 above its y of -242.
            Go.to(bananas, 0.25f, new TweenConfig()
                  .floatProp("x", RoomCenter.x + 172f * scaleFactor)
                  .floatProp("y", RoomCenter.y - 182f * scaleFactor)
                  .floatProp("scale", scaleFactor)
                  .onComplete(BananasLanded));
        }

        /// <summary>
        /// Global interaction is turned off before the gorilla swings, and this class never turns
        /// it back on.
        /// </summary>
        private void BananasLanded(AbstractTween obj) {
            GameManager.Instance.InteractionEnabled = false;
            gorilla.Swing();
        }

        /// <summary>
        /// After a successful drop, the net state is that the iPad is Interactive and not Reactive,
        /// so touches on it take the Began branch.
        /// </summary>
        private void ActivateiPad() {
            iPad.Reactive = false;
            iPad.Interactive = true;
        }

        public void ShowTreat() {
            bGotTreat = true;

            middleLayer.AddChild(treat);
            hotspots.Add(treat);
        }

        public override void HandleMultiTouch(FTouch[] touches) {
            if (GameManager.Instance.InteractionEnabled && bRoomEnabled && !this.bInWindowView && !HintManager.Instance.Enabled) {
                // Control if taking an object
                bool bRemove = false;
                foreach (FTouch touch in touches) {
                    if (touch.phase == TouchPhase.Began) {
                        // Iterate through all hotspots
                        for (int i = hotspots.Count - 1; i >= 0; i--) {
                            Hotspot h = hotspots[i];

                            // Check to see if the hotspot is a valid interaction
                            if (h.Interactive) {
                                // Convert from screen to local
                                Vector2 localPoint = h.GlobalToLocal(touch.position);

                                // Check to see if the point is in the bounding box
                                if (h.BoundingBox.Contains(localPoint)) {
                                    // Collect is a takeable object
                                    if (h.Collectible) {
                                        // Check to see if the object is reactive
                                        if (h.Name == "charger" && !bGorillaEating) {
                                            bRemove = false;
                                        }
                                        else {
                                            bRemove = true;
                                        }

                                        if (bRemove) {
                                            // Take that object
                                            RemoveHotspot(h);

                                            // Add the object to the inventory
                                            Inventory.Instance.AddItem(h.Name);
						
                                            // Show the comic
                                            if (h.Name == "charger") {
                                                bShowComic = true;
                                            }
                                        }
                                    }
                                    else if (h.Name == "gorilla" || (h.Name == "iPad" && !bGorillaEating) ) {
                                        if (gorilla.Interactive) {
                                            gorilla.SwitchAnimation("slam", "idle");
                                        }
                                    }
                                    else if (bGorillaEating && h.Name == "iPad") {
                                        GameManager.Instance.ToiPad();
                                    }
                                }
                            }
                        }
                    }
                    else if (touch.phase == TouchPhase.Ended) {
                        // Set after the first accepted drop so the remaining hotspots are skipped.
                        bool foundPlate = false;
                        if (Inventory.Instance.ItemBeingDragged != null) {
                            // Iterate through all hotspots
                            for (int i = hotspots.Count-1; i >= 0; i--) {
                                Hotspot h = hotspots[i];
					
                                if (!foundPlate) {
                                    Vector2 localPoint = h.GlobalToLocal(touch.position);
						
                                    if (h.Reactive) {
                                        // Check to see if the point is in the bounding box
                                        if (h.BoundingBox.Contains(localPoint) && h.Name == "plate" && Inventory.Instance.ItemBeingDragged.Name == "bananas") {
                                            Inventory.Instance.RemoveItemBeingDraggedFromInventory();
                                            Inventory.Instance.CloseInventory();
                                            ThrowBananas();
                                            // ThrowBananas runs first and starts the tween chain.
                                            // ActivateiPad then sets the iPad's final interactive
                                            // state right away, without waiting for the tweens.
                                            ActivateiPad();
                                            foundPlate = true;
                                        }
                                    }
                                }
                            }
					
                            // A drop that lands anywhere other than the plate hands the dragged
                            // item back through ResetItemBeingDragged.
                            if (!foundPlate) {
                                Inventory.Instance.ResetItemBeingDragged();
                            }
                        }
                    }
                }
            }
        }
	
        // Update loop
        public override void Update() {
            // While the room is disabled nothing advances, not even the base room, the gorilla or
            // the waterfall animation.
            if (bRoomEnabled) {
                base.Update();
                gorilla.Update();
                waterfall.Animate();
            }
        }
    }
}
