/*
 * Runs a bird-room puzzle scene as a lazily created singleton. The constructor lays out the
 * background, hotspots, sprites and birds across the middle and top layers, and starts a
 * self-restarting timer that plays a random bird call every few seconds. HandleMultiTouch routes
 * touches: a touch that begins on a collectible hotspot moves it to the inventory, and a touch
 * that ends while an item is dragged can feed the birds. Bird seed dropped on the bird bath starts
 * a chain of GoKit tween callbacks that lands the seed, flies the birds down, reveals the fish
 * hook and opens the food tray for a treat. The treat starts a second chain that brings the toucan
 * down and adds the iron key, and Update animates the birds and timer only while the room is
 * enabled.
 */
using System;
using UnityEngine;
using Assets.Scripts.Utilities;
using Assets.Scripts.Entities;

namespace Assets.Scripts.Rooms
{
    /// <summary>
    /// Room that owns every bird, prop and hotspot of the scene; its puzzle state lives only in
    /// which hotspots are in the hotspots list and their Reactive flags, not in separate fields.
    /// </summary>
    class BirdRoom : Room, FMultiTouchableInterface
    {

        #region Private Properties

        /// <summary>
        /// Backing field for the lazily built singleton; Reset sets it back to null so the next
        /// Instance access builds a fresh room with all birds and hotspots in their starting
        /// places.
        /// </summary>
        private static BirdRoom instance = null;

        #endregion

        #region Public Properties

        public static BirdRoom Instance
        {
            get
            {
                // The room is built on first access rather than at startup, so its sprites and
                // timer exist only once something asks for the room.
                if (instance == null)
                {
                    instance = new BirdRoom();
                }
                return instance;
            }
        }

        #endregion

        #region Constructor

        private FSprite birdTrayOverlay;
        private FSprite birdTreeOverlay;

        private Toucan toucan;
        private Parrot parrot;
        private Parrot greenParrot;
        private Lovebird loveBirdOne;
        private Lovebird loveBirdTwo;
        private Lovebird blueLoveBird;

        private FSprite birdSeed;
        private FSprite treat;

        private Hotspot birdBath;
        private Hotspot foodTray;
        private Hotspot fishHook;
        private Hotspot ironKey;

        /// <summary>
        /// The three fly-down configs are built once with absolute targets, since the third
        /// floatProp argument false means not relative, and are reused with a new onComplete
        /// callback each time they run.
        /// </summary>
        private TweenConfig toucanFlyDownTween;
        private TweenConfig parrotFlyDownTween;
        private TweenConfig greenParrotFlyDownTween;

        /// <summary>
        /// One-shot timer that BirdCallTimerComplete restarts itself, so calls keep repeating; it
        /// only advances from Update while the room is enabled.
        /// </summary>
        private Timer birdCallTimer;

        public BirdRoom()
            : base("bird")
        {
            background = new FSprite("BirdRoomBackground.png");

            PlaceBackground();

            // Example: with scaleFactor 1 the toucan ends at RoomCenter plus (67, 40), the spot
            // beside the tray where it eats the treat.
            toucanFlyDownTween = new TweenConfig()
                .floatProp("x", RoomCenter.x + 67 * scaleFactor, false)
                .floatProp("y", RoomCenter.y + 40 * scaleFactor, false);

            parrotFlyDownTween = new TweenConfig()
                .floatProp("x", RoomCenter.x + 42 * scaleFactor, false)
                .floatProp("y", RoomCenter.y + 11 * scaleFactor, false);

            greenParrotFlyDownTween = new TweenConfig()
                .floatProp("x", RoomCenter.x - 71 * scaleFactor, false)
                .floatProp("y", RoomCenter.y - 8 * scaleFactor, false);

            // The bird bath is the drop target for bird seed; its box spans local x from -110 to
            // 90 and y from -65 to 35 around the room center.
            birdBath = new Hotspot("birdBath", true, true, false);
            birdBath.x = RoomCenter.x;
            birdBath.y = RoomCenter.y;
            birdBath.SetBoundingBox(-110, -65, 200, 100);
            AddChild(birdBath);
            hotspots.Add(birdBath);

            // The food tray shares the room center with the bird bath, so both boxes overlap; the
            // handler tells them apart by hotspot name and the dragged item's name.
            foodTray = new Hotspot("foodTray", true, false, false);
            foodTray.x = RoomCenter.x;
            foodTray.y = RoomCenter.y;
            foodTray.SetBoundingBox(-50, -50, 100, 100);
            AddChild(foodTray);
            hotspots.Add(foodTray);

            // The fish hook is drawn but hidden and kept out of hotspots, so it cannot be touched
            // until ActivateFishHook shows it and registers it.
            fishHook = new Hotspot("fishHook", "BirdRoom_FishHook.png", true, false, true);
            fishHook.x = RoomCenter.x - 211 * scaleFactor;
            fishHook.y = RoomCenter.y + 21 * scaleFactor;
            fishHook.SetBoundingBox(-25, -50, 50, 100);

            fishHook.isVisible = false;

            middleLayer.AddChild(fishHook);

            // The iron key is added to no layer and no hotspot list here; ActivateIronKey does
            // both once the toucan flies down.
            ironKey = new Hotspot("ironKey", "BirdRoom_IronKey.png", true, false, true);
            ironKey.x = RoomCenter.x + 249 * scaleFactor;
            ironKey.y = RoomCenter.y + 202 * scaleFactor;
            ironKey.SetBoundingBox(-25, -25, 50, 50);

            birdSeed = new FSprite("BirdRoom_BirdSeed.png");
            birdSeed.scale *= scaleFactor;
            birdSeed.x = background.x + background.width / 2f;
            // Starts just below the bottom edge of the screen, out of view, so the throw tween
            // appears to come up from off screen.
            birdSeed.y = -Futile.screen.halfHeight - birdSeed.height;
            middleLayer.AddChild(birdSeed);

            treat = new FSprite("BirdRoom_Treat.png");
            treat.scale = 1.5f * scaleFactor;
            treat.x = background.x + background.width / 2f;
            // The treat's height already includes its 1.5 times scaleFactor size, so the larger
            // sprite is still fully below the screen; InitBirds adds it to the top layer.
            treat.y = -Futile.screen.halfHeight - treat.height;

            // Must run before the topLayer.AddChild calls below, which would otherwise add null
            // birds.
            InitBirds();

            birdTreeOverlay = new FSprite("BirdRoom_ParrotTreeOverlay.png");
            birdTreeOverlay.scale *= scaleFactor;
            birdTreeOverlay.x = RoomCenter.x - 250 * scaleFactor;
            birdTreeOverlay.y = RoomCenter.y + 15 * scaleFactor;
            topLayer.AddChild(birdTreeOverlay);

            birdTrayOverlay = new FSprite("BirdRoom_BirdTrayOverlay.png");
            birdTrayOverlay.scale *= scaleFactor;
            birdTrayOverlay.x = RoomCenter.x - 12 * scaleFactor;
            birdTrayOverlay.y = RoomCenter.y - 169 * scaleFactor;
            // Top-layer add order sets draw order: the treat and tree overlay first, then the
            // toucan, then the tray overlay over the toucan, then the lovebirds over everything.
            topLayer.AddChild(toucan);
            topLayer.AddChild(birdTrayOverlay);
            topLayer.AddChild(loveBirdOne);
            topLayer.AddChild(loveBirdTwo);
            topLayer.AddChild(blueLoveBird);

            birdCallTimer = new Timer();

            // Delay before the first bird call; a draw of 6 becomes 6000 and is passed to Start
            // with a repeat count of 1.
            var randomTime = (RXRandom.Range(4, 9)) * 1000;

            birdCallTimer.Start(randomTime, 1);
            birdCallTimer.DispatchComplete += BirdCallTimerComplete;
        }

        /// <summary>
        /// Dropping the singleton lets a new game rebuild the room with fresh hotspots, birds and
        /// timer.
        /// </summary>
        public static void Reset()
        {
            instance = null;
        }
        #endregion

        #region Public Methods

        public override void HandleAddedToContainer(FContainer container)
        {
            base.HandleAddedToContainer(container);
        }

        void BirdCallTimerComplete(Timer t, EventArgs e)
        {
            // The handler detaches itself before restarting and re-attaches after, so the timer
            // always holds a single subscription and each completion plays one call.
            birdCallTimer.DispatchComplete -= BirdCallTimerComplete;

            // The number is appended to the sound name, so a draw of 2 plays birdCall2.
            var random = RXRandom.Range(1, 3);

            SoundManager.Instance.PlaySFX("birdCall" + random, 0.5f);

            var randomTime = (RXRandom.Range(4, 9)) * 1000;

            birdCallTimer.Start(randomTime, 1);
            birdCallTimer.DispatchComplete += BirdCallTimerComplete;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Creates the five small birds and the toucan and positions them relative to the room
        /// center; only the two parrots and the treat are added to layers here, and the constructor
        /// adds the rest.
        /// </summary>
        private void InitBirds()
        {

            parrot = new Parrot(false);
            parrot.x = RoomCenter.x - 75 * scaleFactor;
            parrot.y = RoomCenter.y + 67 * scaleFactor;
            middleLayer.AddChild(parrot);

            greenParrot = new Parrot(true);
            greenParrot.x = RoomCenter.x - 213 * scaleFactor;
            greenParrot.y = RoomCenter.y + 18 * scaleFactor;
            middleLayer.AddChild(greenParrot);

            loveBirdOne = new Lovebird(RoomCenter, false);
            loveBirdOne.x = RoomCenter.x - 215 * scaleFactor;
            loveBirdOne.y = RoomCenter.y - 285 * scaleFactor;

            loveBirdTwo = new Lovebird(RoomCenter, false);
            loveBirdTwo.x = RoomCenter.x - 199 * scaleFactor;
            loveBirdTwo.y = RoomCenter.y - 297 * scaleFactor;
            // loveBirdTwo is tied to loveBirdOne through SetLeader, so loveBirdOne must already
            // exist at this point.
            loveBirdTwo.SetLeader(ref loveBirdOne);

            loveBirdTwo.SetRandomFlyPositions();

            blueLoveBird = new Lovebird(RoomCenter, true);
            blueLoveBird.x = RoomCenter.x - 420 * scaleFactor;
            blueLoveBird.y = RoomCenter.y + 15 * scaleFactor;
            // Negating scaleX mirrors the blue lovebird horizontally to face the other way.
            blueLoveBird.scaleX *= -1;

            topLayer.AddChild(treat);

            toucan = new Toucan();
            toucan.x = RoomCenter.x + 219 * scaleFactor;
            toucan.y = RoomCenter.y + 294 * scaleFactor;
        }
        
        /// <summary>
        /// First stage of the seed throw: clearing Reactive on the bird bath stops a second drop
        /// from being accepted while the animation runs.
        /// </summary>
        private void ThrowBirdseed()
        {
            birdBath.Reactive = false;

            // Tweens the seed up and past the bath, 50 left and 225 above it at a quarter larger
            // size, so the second stage can drop it back for an arc.
            Go.to(birdSeed,
                  .25f,
                  new TweenConfig()
                  .floatProp("x", birdBath.x - 50 * scaleFactor)
                  .floatProp("y", birdBath.y + 225 * scaleFactor)
                  .floatProp("scale", 1.25f * scaleFactor)
                  .onComplete(BringTheBirdFoodDown)
                 );
        }

        /// <summary>
        /// Second stage: lands the seed at its resting spot at normal scale, then hands off to
        /// FlyBirdsToBirdBath.
        /// </summary>
        private void BringTheBirdFoodDown(AbstractTween obj)
        {
            Go.to(birdSeed,
                  .25f,
                  new TweenConfig()
                  .floatProp("x", RoomCenter.x - 13 * scaleFactor)
                  .floatProp("y", RoomCenter.y - 12 * scaleFactor)
                  .floatProp("scale", 1 * scaleFactor)
                  .onComplete(FlyBirdsToBirdBath)
                 );
        }

        /// <summary>
        /// Runs once the seed has landed: the birds switch to flight, the parrots tween down and
        /// the food tray opens for the next step.
        /// </summary>
        private void FlyBirdsToBirdBath(AbstractTween obj)
        {
            parrot.SwitchAnimation("fly");
            greenParrot.SwitchAnimation("fly");
            loveBirdOne.GoToTheFood();
            loveBirdTwo.GoToTheFood();
            blueLoveBird.GoToTheFood();

            // The green parrot gets twice the duration, so the two parrots land at different
            // times; each landing callback switches that parrot to its eat animation.
            Go.to(parrot, .5f, parrotFlyDownTween.onComplete(ParrotLanded));
            Go.to(greenParrot, 1f, greenParrotFlyDownTween.onComplete(GreenParrotLanded));
            // The fish hook becomes collectible only from this point, after the birds leave their
            // perch.
            ActivateFishHook();
            // The Ended-touch handler checks Reactive before it accepts a treat, so setting it
            // here gates the treat step behind the bird seed step.
            foodTray.Reactive = true;
        }

        private void LoveBirdsLanded(AbstractTween obj)
        {
            loveBirdOne.Eat();
            loveBirdTwo.Eat();
        }

        private void BlueLoveBirdLanded(AbstractTween tween)
        {
            blueLoveBird.Eat();
            blueLoveBird.scaleX *= -1;
        }

        private void GreenParrotLanded(AbstractTween obj)
        {
            greenParrot.SwitchAnimation("eat");
        }

        private void ParrotLanded(AbstractTween obj)
        {
            parrot.SwitchAnimation("eat");
            // Flips the parrot horizontally after it lands.
            parrot.scaleX *= -1;
        }

        /// <summary>
        /// Same two-stage throw as the seed, but for the treat on the food tray; clearing Reactive
        /// blocks a second drop during the animation.
        /// </summary>
        private void ThrowTreat()
        {
            foodTray.Reactive = false;

            Go.to(treat,
                  .25f,
                  new TweenConfig()
                  .floatProp("x", foodTray.x - 50 * scaleFactor)
                  .floatProp("y", foodTray.y + 225 * scaleFactor)
                  .floatProp("scale", 1.25f * scaleFactor)
                  .onComplete(BringTheTreatDown)
                 );
        }

        private void BringTheTreatDown(AbstractTween obj)
        {
            // Lands the treat at 0.8 scale and turns it to a rotation of 287 as it falls, then
            // brings the toucan down.
            Go.to(treat,
                  .25f,
                  new TweenConfig()
                  .floatProp("x", RoomCenter.x - 44 * scaleFactor)
                  .floatProp("y", RoomCenter.y - 16 * scaleFactor)
                  .floatProp("scale", .8f * scaleFactor)
                  .floatProp("rotation", 287)
                  .onComplete(FlyBigBirdDown)
                 );
        }

        private void FlyBigBirdDown(AbstractTween obj)
        {
            toucan.SwitchAnimation("fly");

            // The iron key is added as the toucan starts flying, without waiting for it to land.
            Go.to(toucan, 1f, toucanFlyDownTween.onComplete(ToucanLandedToEat));
            ActivateIronKey();
        }

        private void ToucanLandedToEat(AbstractTween obj)
        {
            toucan.SwitchAnimation("eat");

            loveBirdOne.SwitchAnimation("fly");
            blueLoveBird.SwitchAnimation("fly");
        }

        /// <summary>
        /// Showing the hook and adding it to hotspots together makes it both visible and touchable.
        /// </summary>
        private void ActivateFishHook()
        {
            fishHook.isVisible = true;
            hotspots.Add(fishHook);
        }

        /// <summary>
        /// The key is parented here for the first time, so it appears only now.
        /// </summary>
        private void ActivateIronKey()
        {
            middleLayer.AddChild(ironKey);
            hotspots.Add(ironKey);
        }

        #endregion

        #region Multi Touch Handler

        public override void HandleMultiTouch(FTouch[] touches)
        {
            // Input is ignored while interaction is disabled, the room is disabled, the window
            // view is open or the hint overlay is up.
            if (GameManager.Instance.InteractionEnabled && bRoomEnabled && !bInWindowView && !HintManager.Instance.Enabled)
            {
                Hotspot hotspot;

                foreach (FTouch touch in touches)
                {
                    if (touch.phase == TouchPhase.Began)
                    {
                        // Walks hotspots from last added to first; there is no break, so every
                        // interactive hotspot under the touch is handled, and walking backward
                        // keeps indices still to be visited unchanged if the current entry is
                        // removed.
                        for (int i = hotspots.Count - 1; i >= 0; i--)
                        {
                            hotspot = hotspots[i];

                            if (hotspot.Interactive)
                            {
                                Vector2 localPoint = hotspot.GlobalToLocal(touch.position);

                                if (hotspot.BoundingBox.Contains(localPoint))
                                {
                                    // Collectibles are taken straight into the inventory under the
                                    // hotspot's name; other hotspots are only logged.
                                    if (hotspot.Collectible)
                                    {
                                        RemoveHotspot(hotspot);

                                        Inventory.Instance.AddItem(hotspot.Name);
                                    }
                                    else
                                    {
                                        Debug.Log(hotspot.Name);
                                    }
                                }
                            }
                        }
                    }
                    else if (touch.phase == TouchPhase.Ended)
                    {
                        // Stays true after the first successful drop, so one release uses the
                        // dragged item at most once.
                        bool itemUsed = false;

                        if (Inventory.Instance.ItemBeingDragged != null)
                        {
                            for (int i = hotspots.Count - 1; i >= 0; i--)
                            {
                                hotspot = hotspots[i];

                                if (itemUsed == false)
                                {
                                    Vector2 localPoint = hotspot.GlobalToLocal(touch.position);

                                    if (hotspot.Reactive)
                                    {
                                        if (hotspot.Name == "birdBath")
                                        {
                                            if (Inventory.Instance.ItemBeingDragged.Name == "birdSeed")
                                            {
                                                // The position test comes last, so a release only
                                                // counts when both the hotspot name and the dragged
                                                // item's name match.
                                                if (hotspot.BoundingBox.Contains(localPoint))
                                                {

                                                    Inventory.Instance.RemoveItemBeingDraggedFromInventory();
                                                    Inventory.Instance.CloseInventory();
                                                    ThrowBirdseed();
                                                    // Removing the hotspot after the throw means the
                                                    // same drop target cannot fire again.
                                                    RemoveHotspot(hotspot);
                                                    itemUsed = true;
                                                }
                                            }
                                        }
                                        else if (hotspot.Name == "foodTray")
                                        {
                                            if (Inventory.Instance.ItemBeingDragged.Name == "treat")
                                            {
                                                if (hotspot.BoundingBox.Contains(localPoint))
                                                {
                                                    Inventory.Instance.RemoveItemBeingDraggedFromInventory();
                                                    Inventory.Instance.CloseInventory();
                                                    ThrowTreat();
                                                    RemoveHotspot(hotspot);
                                                    itemUsed = true;
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // A release that matched no target hands the drag back through
                            // ResetItemBeingDragged.
                            if (!itemUsed)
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
        /// <summary>
        /// Birds and the bird-call timer advance only while the room is enabled, so animations and
        /// calls pause otherwise.
        /// </summary>
        public override void Update()
        {
            if (bRoomEnabled)
            {
                base.Update();

                toucan.Update();
                parrot.Update();
                greenParrot.Update();
                loveBirdOne.Update();
                loveBirdTwo.Update();
                blueLoveBird.Update();
                birdCallTimer.Update();
            }
        }
        #endregion
    }
}
