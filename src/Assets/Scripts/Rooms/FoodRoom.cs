/*
 * Builds the food room once, through a lazily created singleton: a background, four touch
 * hotspots, two worms driven by timers that restart themselves, three bass in the aquarium, and a
 * shelf and tank glass drawn above them. HandleMultiTouch routes input. A touch that begins on an
 * interactive collectible hotspot removes it and puts its name into the inventory. A drag that
 * ends with "hookStringAndWorms" over the fish tank swaps that item for "fish" and removes the
 * separate cannonFodderBass. Update must run every frame to drive the base room, the fish, both
 * worm timers and both worm animations.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Entities;
using UnityEngine;
using Assets.Scripts.Utilities;

namespace Assets.Scripts.Rooms {
    /**
     * Room dedicated to Flippy Chan's nutting and veggie needs
     */
    class FoodRoom : Room, FMultiTouchableInterface {

        // All the bass in the tank
        List<Bass> bassList;

        // Cannon fodder bass
        Bass cannonFodderBass;

        /// <summary>
        /// Worm sprites that each play one animation pass, through PlayOnceAndReset, whenever their
        /// own timer completes.
        /// </summary>
        AnimatedSprite topWorm;
        AnimatedSprite insideWorm;

        #region Hotspot Variables

        // The hotspots
        Hotspot bananas;
        Hotspot wormFarm;
        Hotspot birdSeed;
        Hotspot fishTank;

        #endregion

        #region Anim Object Variables

        FSprite shelf;
        FSprite fishTankGlass;

        /// <summary>
        /// Each timer is started for a single run, and its completion handler starts it again, so
        /// the worms keep moving at random intervals.
        /// </summary>
        Timer topWormTimer;
        Timer insideWormTimer;

        #endregion

        /**
         * Constructor for the Singleton
         */
        public FoodRoom() : base("food") {
            // Set and place the background
            background = new FSprite("FoodRoomBackground.png");
            PlaceBackground();

            // Bananas
            bananas = new Hotspot("bananas", "FoodRoom_BananaBunch.png", true, false, true);
            // Every position is an offset from RoomCenter multiplied by scaleFactor, so the layout
            // keeps its proportions. For example, with scaleFactor 0.5 the bananas sit 115.5 right
            // of and 92.5 above the centre.
            bananas.scale = 0.65f * scaleFactor;
            bananas.rotation = 301f;
            bananas.x = RoomCenter.x + 231 * scaleFactor;
            bananas.y = RoomCenter.y + 185f * scaleFactor;
            // Bounding boxes are in the hotspot's local space, because HandleMultiTouch converts
            // each touch with GlobalToLocal before calling Contains.
            bananas.SetBoundingBox(-110f, -90f, 220f, 180f);
            middleLayer.AddChild(bananas);
            // HandleMultiTouch only tests hotspots in this list, so adding a hotspot to
            // middleLayer alone would show it but never react to touches.
            hotspots.Add(bananas);
            // Worm farm
            wormFarm = new Hotspot("wormFarm", true, false, true);
            // The worm farm is created without an image name, so it serves as a touch region
            // placed over the background art.
            wormFarm.x = RoomCenter.x - 347 * scaleFactor;
            wormFarm.y = RoomCenter.y - 44f * scaleFactor;
            wormFarm.SetBoundingBox(-165f, -230f, 330f, 460f);
            middleLayer.AddChild(wormFarm);
            hotspots.Add(wormFarm);
            // Bird Seed
            birdSeed = new Hotspot("birdSeed", "FoodRoom_BirdSeed.png", true, false, true);
            birdSeed.x = RoomCenter.x + 200f * scaleFactor;
            birdSeed.y = RoomCenter.y - 220f * scaleFactor;
            birdSeed.SetBoundingBox(-120f, -100f, 240f, 200f);
            middleLayer.AddChild(birdSeed);
            hotspots.Add(birdSeed);
            // Fish tank
            fishTank = new Hotspot("fishTank", true, true, false);
            // The fish tank is the drop target that the Ended branch of HandleMultiTouch looks up
            // by the name "fishTank".
            fishTank.x = RoomCenter.x - 75f * scaleFactor;
            fishTank.y = RoomCenter.y - 62f * scaleFactor;
            fishTank.SetBoundingBox(-105f, -115f, 370f, 210f);
            middleLayer.AddChild(fishTank);
            hotspots.Add(fishTank);

            // Timers
            topWormTimer = new Timer();
            insideWormTimer = new Timer();
            // The first delays come from RXRandom.Range(5, 7) for the top worm and
            // RXRandom.Range(3, 6) for the inside worm, scaled by 1000. The completion handlers
            // restart the timers with these two ranges swapped.
            topWormTimer.Start((RXRandom.Range(5, 7) * 1000), 1);
            insideWormTimer.Start((RXRandom.Range(3, 6) * 1000), 1);
            topWormTimer.DispatchComplete += TopWormTimerComplete;
            insideWormTimer.DispatchComplete += InsideWormTimerComplete;

            // topWorm
            topWorm = new AnimatedSprite("idle", "topWorm-", 7, 10, false);
            // Multiplying keeps the sprite's own base scale and then adjusts it for the screen,
            // rather than overwriting it.
            topWorm.scale *= scaleFactor;
            topWorm.x = RoomCenter.x - 421 * scaleFactor;
            topWorm.y = RoomCenter.y + 131 * scaleFactor;
            middleLayer.AddChild(topWorm);

            insideWorm = new AnimatedSprite("idle", "insideWorm-", 7, 10, false);
            insideWorm.scale *= scaleFactor;
            insideWorm.x = RoomCenter.x - 450 * scaleFactor;
            insideWorm.y = RoomCenter.y - 89 * scaleFactor;
            middleLayer.AddChild(insideWorm);

            // Parts that appear over Flippy Chan
            shelf = new FSprite("shelf.png");
            shelf.scale *= scaleFactor;
            shelf.x = RoomCenter.x + 344 * scaleFactor;
            shelf.y = RoomCenter.y + 219 * scaleFactor;
            // Sprites in topLayer draw over everything in middleLayer, including the hotspots and
            // the fish.
            topLayer.AddChild(shelf);

            // Init and start the fish
            InitFish();

            // The glass is created after InitFish and placed in topLayer, so it covers all three
            // bass.
            fishTankGlass = new FSprite("fishTankGlass.png");
            fishTankGlass.scale = 0.5f * scaleFactor;
            fishTankGlass.x = RoomCenter.x + 2f * scaleFactor;
            fishTankGlass.y = RoomCenter.y - 61f * scaleFactor;
            topLayer.AddChild(fishTankGlass);

            nodeToMove = topWorm;
        }

        /**
         * Public factory for a singleton instance
         */
        private static FoodRoom instance = null;

        /// <summary>
        /// The first access runs the constructor. The same room, with its timers and fish, is then
        /// returned until Reset is called.
        /// </summary>
        public static FoodRoom Instance {
            get {
                if (instance == null) {
                    instance = new FoodRoom();
                }
                return instance;
            }
        }

        // Resets the factory
        public static void Reset() {
            // Clearing the field makes the next Instance access build an entirely new room. The
            // old room's sprites are not detached here.
            instance = null;
        }

        public override void HandleAddedToContainer(FContainer container) {
            base.HandleAddedToContainer(container);
        }

        private void InsideWormTimerComplete(Timer t, EventArgs e) {
            // Restarting the timer before playing the animation keeps the cycle running on every
            // completion.
            insideWormTimer.Start((RXRandom.Range(5, 7) * 1000), 1);
            insideWorm.PlayOnceAndReset();
            SoundManager.Instance.PlaySFX("wormMove", 0.75f);
        }

        private void TopWormTimerComplete(Timer t, EventArgs e) {
            topWormTimer.Start((RXRandom.Range(3, 6) * 1000), 1);
            topWorm.PlayOnceAndReset();
            SoundManager.Instance.PlaySFX("wormMove", 0.75f);
        }

        /// <summary>
        /// The constructor calls this before any Update, which matters because Update walks
        /// bassList without a null check.
        /// </summary>
        private void InitFish() {
            // Init and start fish
            bassList = new List<Bass>();

            // Add a bunch of new Bass objects to list
            Bass bass = new Bass(RoomCenter, 50, 201);
            bass.scale = 0.75f * scaleFactor;
            bass.x = RoomCenter.x + 80f * scaleFactor;
            bass.y = RoomCenter.y - 30f * scaleFactor;
		
            // The two listed bass are added before cannonFodderBass, so cannonFodderBass is drawn
            // above them within middleLayer.
            middleLayer.AddChild(bass);
            bassList.Add(bass);

            bass = new Bass(RoomCenter, 15, 76);
            bass.scale = 0.5f * scaleFactor;
            bass.x = RoomCenter.x - 25f * scaleFactor;
            bass.y = RoomCenter.y - 75f * scaleFactor;
		
            middleLayer.AddChild(bass);
            bassList.Add(bass);

            cannonFodderBass = new Bass(RoomCenter, 65, 151);
            cannonFodderBass.scale *= scaleFactor;
            cannonFodderBass.x = RoomCenter.x + 10f * scaleFactor;
            cannonFodderBass.y = RoomCenter.y - 50f * scaleFactor;
	    
            middleLayer.AddChild(cannonFodderBass);
        }

        // Called when hookStringAndWorm released over food room's aquarium
        private void RemoveFish() {
            // Nulling the field after detaching the sprite lets the null check in Update skip this
            // fish from now on.
            cannonFodderBass.RemoveFromContainer();
            cannonFodderBass = null;
        }

        public override void HandleMultiTouch(FTouch[] touches) {
            // Touches are ignored unless global interaction is on, the room is enabled, it is not
            // in window view and hints are not showing.
            if (GameManager.Instance.InteractionEnabled && bRoomEnabled && !bInWindowView && !HintManager.Instance.Enabled) {
                foreach (FTouch touch in touches) {
                    if (touch.phase == TouchPhase.Began) {
                        // Iterate through all hotspots
                        for (int i = hotspots.Count - 1; i >= 0; i--) {
                            Hotspot h = hotspots[i];

                            // Check to see if the hotspot is a valid interaction
                            if (h.Interactive) {
                                // Convert from screen to local
                                Vector2 point = h.GlobalToLocal(touch.position);

                                // Check to see if the point is in the bounding box
                                if (h.BoundingBox.Contains(point)) {
                                    // Collect is a takeable object
                                    if (h.Collectible) {
                                        // Take that object
                                        RemoveHotspot(h);
						
                                        // Add the object to the inventory
                                        Inventory.Instance.AddItem(h.Name);
                                    }
                                    else {
                                        // Interactive hotspots that are not collectible only log
                                        // their name.
                                        Debug.Log(h.Name);	
                                    }
                                }
                            }
                        }
                    }
                    else if (touch.phase == TouchPhase.Ended) {
                        // Once the tank has accepted the drop, the flag stops the remaining
                        // hotspots from being tested.
                        bool foundAquarium = false;
                        // Check to see worm released over aquarium
                        if (Inventory.Instance.ItemBeingDragged != null) {
                            foreach (Hotspot h in hotspots) {
                                if (!foundAquarium) {
                                    // Convert from screen to local
                                    Vector2 point = h.GlobalToLocal(touch.position);

                                    // Check to see if the hotspot is a valid interaction
                                    if (h.Reactive && h.Name == "fishTank" && Inventory.Instance.ItemBeingDragged.Name == "hookStringAndWorms") {
                                        // Check to see if the point is in the bounding box
                                        if (h.BoundingBox.Contains(point)) {
                                            // The dragged item is removed before "fish" is added.
                                            // The inventory is then closed and the tank's
                                            // removable bass is taken away.
                                            Inventory.Instance.RemoveItemBeingDraggedFromInventory();
                                            Inventory.Instance.AddItem("fish");
                                            Inventory.Instance.CloseInventory();
                                            RemoveFish();
                                            foundAquarium = true;
                                        }
                                    }
					
                                }
                            }
					
                            // A drop that lands anywhere other than the tank hands the dragged
                            // item back through ResetItemBeingDragged.
                            if (!foundAquarium) {
                                Inventory.Instance.ResetItemBeingDragged();
                            }
                        }
                    }
                }
            }
        }

        public override void Update() {
            base.Update();

            foreach (Bass theBass in bassList) {
                theBass.Update();
            }

            // cannonFodderBass becomes null after RemoveFish, so it is updated only while it still
            // exists.
            if (cannonFodderBass != null) {
                cannonFodderBass.Update();
            }

            // The worm timers are advanced only here, and each worm's animation frames are stepped
            // right after.
            insideWormTimer.Update();
            topWormTimer.Update();
            topWorm.Animate();
            insideWorm.Animate();
        }
    }
}
