// Filename: ShortHallway.cs
using System;
using System.Linq;
using UnityEngine;
using Assets.Scripts.Entities;
using Assets.Scripts.Utilities;

namespace Assets.Scripts.Rooms
{
    /// <summary>
    /// Singleton hallway room that places door, alarm and window hotspots on its background and
    /// sends taps on them to GameManager or WindowView. While Door.Instance reports the door
    /// locked, it blinks a red alarm light. When ShowFailMessage is set before it is added to a
    /// container, it shows a fading message and blocks input until the fade ends.
    /// </summary>
    class ShortHallway : Room, FMultiTouchableInterface
    {
        /// <summary>
        /// Number of Update calls the red light keeps one visibility state before it toggles, so
        /// one full on-off blink takes 120 calls.
        /// </summary>
        private const int LIGHT_BLINK_DURATION = 60;
        /// <summary>
        /// Counts Update calls since the last toggle and goes back to 0 at each toggle. It stops
        /// advancing once the door is unlocked, so the light stays in whatever state it had at that
        /// moment.
        /// </summary>
        private int redLightCounter;

        /// <summary>
        /// Starts next to the alarm hotspot. MoveRedLightToDoor later shrinks it and moves it
        /// beside the door, and RemoveRedLight swaps its image.
        /// </summary>
        private FSprite redLight;
        /// <summary>
        /// Both green lights stay hidden until MoveRedLightToDoor shows them.
        /// </summary>
        private FSprite alarmGreenLight;
        private FSprite doorGreenLightOne;

        /// <summary>
        /// Fully transparent until HandleAddedToContainer shows it. Its tween brings it back to
        /// transparent afterwards.
        /// </summary>
        private FLabel errorLabel;
        /// <summary>
        /// Cleared only by ErrorFailMessageFaded, so the message appears once for each time the
        /// flag is set.
        /// </summary>
        private bool bShowFailMessage;

        // Hotspots

        private Hotspot birdRoomDoor;
        /// <summary>
        /// The door hotspot names are passed unchanged to GameManager.EnterDoor when tapped.
        /// </summary>
        private Hotspot penguinRoomDoor;
        private Hotspot storageRoomDoor;
        /// <summary>
        /// Named "door". A tap on the keypad therefore goes through the same EnterDoor call as the
        /// room doors.
        /// </summary>
        private Hotspot doorKeypad;

        /// <summary>
        /// The alarm hotspot is not a window, so a tap sends "alarm" to GameManager.EnterDoor as
        /// well.
        /// </summary>
        private Hotspot alarmHotspot;

        /// <summary>
        /// Window hotspots use the shorter Hotspot constructor. Their names go to
        /// WindowView.SetRoomImage when the tap handler takes the window branch.
        /// </summary>
        private Hotspot penguinWindow;
        private Hotspot storageWindow;
        private Hotspot kitchenWindow;

        /// <summary>
        /// The background must be placed before InitDoors and InitWindows, because most hotspot
        /// positions are offsets from background.x and background.y. The order in which hotspots
        /// are added also matters: the tap loop walks the list backwards, so the windows, and the
        /// kitchen window last of all, are tested before the doors.
        /// </summary>
        public ShortHallway() : base("shortHallway")
        {
            background = new FSprite("ShortHallwayBackground.png");
            PlaceBackground();

            InitDoors();
            InitWindows(); 

            // Red Light

            redLight = new FSprite("Alarm_RedLight.png");
            // Sizes and offsets are multiplied by scaleFactor so the layout follows the screen
            // scale. For example, with scaleFactor 0.5 the light sits 53 units right of and 13.5
            // units above RoomCenter.
            redLight.scale = 0.25f * scaleFactor;
            redLight.x = RoomCenter.x + 106f * scaleFactor;
            redLight.y = RoomCenter.y + 27f * scaleFactor;

            topLayer.AddChild(redLight);

            alarmGreenLight = new FSprite("Alarm_GreenLight.png");
            alarmGreenLight.scale = 0.15f * scaleFactor;
            alarmGreenLight.x = RoomCenter.x + 106f * scaleFactor;
            alarmGreenLight.y = RoomCenter.y + 24f * scaleFactor;
            alarmGreenLight.isVisible = false;

            topLayer.AddChild(alarmGreenLight);

            doorGreenLightOne = new FSprite("Alarm_GreenLight.png");
            doorGreenLightOne.scale = 0.1f * scaleFactor;
            doorGreenLightOne.x = RoomCenter.x - 4f * scaleFactor;
            doorGreenLightOne.y = RoomCenter.y - 3f * scaleFactor;
            doorGreenLightOne.isVisible = false;

            topLayer.AddChild(doorGreenLightOne);

            // Error Messages

            errorLabel = new FLabel("Dimbo72", "I Should Grab A\nComplete Disguise");
            // x is set to background.x plus half the background width. y keeps the label's
            // default.
            errorLabel.scale *= scaleFactor;
            errorLabel.x = background.x + background.width / 2;
            errorLabel.alpha = 0f;

            topLayer.AddChild(errorLabel);

            nodeToMove = kitchenWindow;
        }

        private static ShortHallway instance = null;
        /// <summary>
        /// Lazily built on first access. After Reset, the next access runs the constructor again,
        /// giving fresh lights, hotspots and a hidden label.
        /// </summary>
        public static ShortHallway Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ShortHallway();
                }
                return instance;
            }
        }

        /// <summary>
        /// Only drops the static reference. Nothing here detaches the old instance from any
        /// container.
        /// </summary>
        public static void Reset()
        {
            instance = null;
        }

        // Property to tell the hallway to show a "fail" message when it is brought into focus. Used when a player
        // enters a door that can't be opened due to a lack of an item.
        public bool ShowFailMessage
        {
            get
            {
                return bShowFailMessage;
            }
            set
            {
                bShowFailMessage = value;
            }
        }

        /// <summary>
        /// Door positions scale with scaleFactor, but the bounding box sizes are passed unscaled.
        /// Each box starts at the hotspot origin, except the keypad's, which starts 28 units to the
        /// right.
        /// </summary>
        private void InitDoors()
        {
            // Bird Room

            birdRoomDoor = new Hotspot("bird", true, false, false);
            birdRoomDoor.x = background.x + 25f * scaleFactor;
            birdRoomDoor.y = background.y - 710f * scaleFactor;
            birdRoomDoor.SetBoundingBox(0f, 0f, 125f, 485f, false);

            AddChild(birdRoomDoor);
            hotspots.Add(birdRoomDoor);

            // Penguin Room

            penguinRoomDoor = new Hotspot("penguin", true, false, false);
            penguinRoomDoor.x = background.x + 265f * scaleFactor;
            penguinRoomDoor.y = background.y - 535f * scaleFactor;
            penguinRoomDoor.SetBoundingBox(0f, 0f, 70f, 265f, false);

            AddChild(penguinRoomDoor);
            hotspots.Add(penguinRoomDoor);

            // Storage Room

            storageRoomDoor = new Hotspot("storage", true, false, false);
            storageRoomDoor.x = background.x + 770f * scaleFactor;
            storageRoomDoor.y = background.y - 595f * scaleFactor;
            storageRoomDoor.SetBoundingBox(0f, 0f, 120f, 355f, false);

            AddChild(storageRoomDoor);
            hotspots.Add(storageRoomDoor);

            // Alarm

            alarmHotspot = new Hotspot("alarm", true, false, false);
            // Unlike the doors, the alarm is placed relative to RoomCenter, just left of and below
            // where the red light starts.
            alarmHotspot.x = RoomCenter.x + 77f * scaleFactor;
            alarmHotspot.y = RoomCenter.y + 5f * scaleFactor;
            alarmHotspot.SetBoundingBox(0f, 0f, 40f, 40f, false);

            AddChild(alarmHotspot);
            hotspots.Add(alarmHotspot);

            // Door Keypad

            doorKeypad = new Hotspot("door", true, false, false);
            doorKeypad.x = background.x + 420f * scaleFactor;
            doorKeypad.y = background.y - 445f * scaleFactor;
            doorKeypad.SetBoundingBox(28f, 0f, 135f, 150f, false);

            AddChild(doorKeypad);
            hotspots.Add(doorKeypad);
        }

        /// <summary>
        /// The penguin and storage windows are placed from the background origin; the kitchen
        /// window is placed from RoomCenter.
        /// </summary>
        private void InitWindows()
        {
            penguinWindow = new Hotspot("penguinWindow", true);
            penguinWindow.x = background.x + 175f * scaleFactor;
            penguinWindow.y = background.y - 430f * scaleFactor;
            penguinWindow.SetBoundingBox(0f, 0f, 80f, 155f, false);

            AddChild(penguinWindow);
            hotspots.Add(penguinWindow);

            storageWindow = new Hotspot("storageWindow", true);
            storageWindow.x = background.x + 685f * scaleFactor;
            storageWindow.y = background.y - 415f * scaleFactor;
            storageWindow.SetBoundingBox(0f, 0f, 75f, 130f, false);

            AddChild(storageWindow);
            hotspots.Add(storageWindow);

            kitchenWindow = new Hotspot("kitchenWindow", true);
            kitchenWindow.x = RoomCenter.x + 367f * scaleFactor;
            kitchenWindow.y = RoomCenter.y - 94f * scaleFactor;
            kitchenWindow.SetBoundingBox(0f, 0f, 145f, 200f, false);

            AddChild(kitchenWindow);
            hotspots.Add(kitchenWindow);
        }

        /// <summary>
        /// Every entry records "short" as GameManager.HallwayToReturnTo. When the fail flag is set,
        /// room input is disabled and the label appears at full alpha. It holds for 1 second, then
        /// fades over 1.5 seconds, so input is blocked for about 2.5 seconds until
        /// ErrorFailMessageFaded runs.
        /// </summary>
        public override void HandleAddedToContainer(FContainer container)
        {
            base.HandleAddedToContainer(container);

            GameManager.Instance.HallwayToReturnTo = "short";
           
            if (bShowFailMessage)
            {   
                bRoomEnabled = false;
                
                errorLabel.alpha = 1f;

                Go.to(errorLabel, 1.5f, new TweenConfig()
                    .floatProp("alpha", 0f).setDelay(1f)
                    .onComplete(ErrorFailMessageFaded));
            }
        }

        /// <summary>
        /// Tween completion callback. It restores input and clears the flag so that a later entry
        /// does not show the message again.
        /// </summary>
        void ErrorFailMessageFaded(AbstractTween obj)
        {
            bRoomEnabled = true;
            bShowFailMessage = false;
        }

        /// <summary>
        /// Shrinks the red light from 0.25 to 0.15 and moves it to the door, 3 units above
        /// doorGreenLightOne. It then reveals both green lights.
        /// </summary>
        public void MoveRedLightToDoor()
        {
            redLight.scale = 0.15f * scaleFactor;
            redLight.x = RoomCenter.x - 4f * scaleFactor;
            redLight.y = RoomCenter.y;

            topLayer.AddChild(redLight);

            alarmGreenLight.isVisible = true;
            doorGreenLightOne.isVisible = true;
        }

        /// <summary>
        /// Gives the red light sprite the green light image. Update still toggles its visibility
        /// for as long as the door stays locked.
        /// </summary>
        public void RemoveRedLight()
        {
            redLight.SetElementByName("Alarm_GreenLight.png");
        }

        /// <summary>
        /// Input is ignored unless GameManager allows interaction, the room is enabled (it is not
        /// during the fail message) and hints are off.
        /// </summary>
        public override void HandleMultiTouch(FTouch[] touches)
        {
            if (GameManager.Instance.InteractionEnabled && bRoomEnabled && !HintManager.Instance.Enabled)
            {
                foreach (FTouch touch in touches)
                {
                    if (touch.phase == TouchPhase.Began)
                    {
                        // Check if we got a hotspot

                        for (int i = hotspots.Count - 1; i >= 0; i--)
                        {
                            Hotspot hotspot = hotspots[i];

                            if (hotspot.Interactive)
                            {
                                Vector2 objectLocal = hotspot.GlobalToLocal(touch.position);

                                if (hotspot.BoundingBox.Contains(objectLocal))
                                {

                                    // Collectible item

                                    if (hotspot.Collectible)
                                    {
                                        // The hotspot is removed from the room before its name is
                                        // added to the inventory.
                                        RemoveHotspot(hotspot, true);

                                        Inventory.Instance.AddItem(hotspot.Name);
                                    }

                                    // Other hotspot

                                    else
                                    {
                                        Debug.Log(hotspot.Name);

                                        // Taps on doors and windows do nothing while an inventory
                                        // item is being dragged.
                                        if (Inventory.Instance.ItemBeingDragged == null)
                                        {
                                            // Windows and Doors

                                            if (hotspot.IsWindow)
                                            {
                                                // The view is switched first, then told which room
                                                // image to show, using the window hotspot's name.
                                                GameManager.Instance.ToWindowView();
                                                WindowView.Instance.SetRoomImage(hotspot.Name);
                                            }
                                            else
                                            {
                                                GameManager.Instance.EnterDoor(hotspot.Name);
                                            }
                                        }
                                        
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
                                        // A drop counts only when the hotspot name, the dragged
                                        // item's name and the bounding box all match.
                                        if ((hotspot.Name == "plate") && (Inventory.Instance.ItemBeingDragged.Name == "bananas"))
                                        {
                                            if (hotspot.BoundingBox.Contains(objectLocal))
                                            {
                                                Inventory.Instance.RemoveItemBeingDraggedFromInventory();
                                                Inventory.Instance.CloseInventory();
                                                
                                                bHotspotFound = true;
                                            }
                                        }
                                    }
                                }
                            }

                            if (!bHotspotFound)
                            {
                                // No hotspot accepted the drop, so the dragged item is put back in
                                // the inventory.
                                Inventory.Instance.ResetItemBeingDragged();
                            }
                        }
                    }
                }
            }
        }

        public override void Update()
        {
            base.Update();

            // The blink runs only while the door is locked.
            if (!Door.Instance.DoorUnlocked)
            {
                redLightCounter++;

                if (redLightCounter >= LIGHT_BLINK_DURATION)
                {
                    redLightCounter = 0;

                    redLight.isVisible = !redLight.isVisible;
                }
            }
        }
    }
}
