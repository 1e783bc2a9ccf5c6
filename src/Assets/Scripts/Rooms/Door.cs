/*
 * Drives a ten-digit keypad lock as a lazily created singleton room. The constructor places ten
 * digit slots, twelve button hotspots, a dashes sprite and two lights, and the keypad ignores
 * touches until Disarm sets bEnabled. Each touch that begins on a visible button passes its name
 * to ButtonPressed, which appends, deletes or submits digits shown as FLabels. A correct
 * submission runs UnlockDoor, which switches the light, tells ShortHallway to remove its red light
 * and starts a one-shot timer whose completion asks GameManager to unlock the exit. Until then
 * Update blinks the red light on and off.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Assets.Scripts.Entities;
using Assets.Scripts.Utilities;

namespace Assets.Scripts.Rooms
{
    /// <summary>
    /// Keypad room whose only lasting state is the entered digits, whether the keypad is enabled
    /// and whether the door is unlocked.
    /// </summary>
    class Door : Room
    {
        #region Private Properties
        /// <summary>
        /// Number of Update calls between visibility toggles of the red light, so it spends 60
        /// calls on and 60 calls off.
        /// </summary>
        private const int LIGHT_BLINK_DURATION = 60;

        private static Door instance = null;

        /// <summary>
        /// Counts Update calls since the last blink toggle; it resets to 0 at LIGHT_BLINK_DURATION.
        /// </summary>
        private int redLightCounter;

        /// <summary>
        /// Once true it stays true: it blocks further keypad input and stops the blink in Update.
        /// </summary>
        private bool bDoorUnlocked;

        /// <summary>
        /// One-shot timer started by UnlockDoor; Update advances it every frame.
        /// </summary>
        private Timer doorUnlockTimer;

        #endregion

        #region Public Properties
        public static Door Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Door();
                }
                return instance;
            }
        }

        public bool DoorUnlocked
        {
            get
            {
                return bDoorUnlocked;
            }
        }

        /// <summary>
        /// Screen positions of the ten digit slots; the digit at index i of inputList is drawn at
        /// slot i.
        /// </summary>
        private List<Vector2> inputPositions;
        /// <summary>
        /// Entered digits in typing order, holding at most ten; each label's text is the name of
        /// the button that made it.
        /// </summary>
        private List<FLabel> inputList;
        private FSprite dashes;
        private FSprite lockedLight;
        private FSprite disarmedLight;
        /// <summary>
        /// Set only by Disarm; while false HandleMultiTouch ignores all keypad presses.
        /// </summary>
        private bool bEnabled;

        private Hotspot buttonNine;
        private Hotspot buttonEight;
        private Hotspot buttonSeven;
        private Hotspot buttonSix;
        private Hotspot buttonFive;
        private Hotspot buttonFour;
        private Hotspot buttonThree;
        private Hotspot buttonTwo;
        private Hotspot buttonOne;
        private Hotspot buttonZero;
        private Hotspot buttonDelete;
        private Hotspot buttonEnter;
        #endregion

        #region Constructor
        public Door()
            : base("door")
        {
            background = new FSprite("Alarm_DoorLock.png");

            PlaceBackground();

            InitPositions();

            inputList = new List<FLabel>();
            InitButtons();

            dashes = new FSprite("Alarm_Dashes.png");
            dashes.scale *= scaleFactor;
            dashes.x = RoomCenter.x + 30 * scaleFactor;
            dashes.y = RoomCenter.y + 97 * scaleFactor;
            middleLayer.AddChild(dashes);
            // The dashes and the green light start hidden when the alarm is on; Disarm makes them
            // visible later.
            dashes.isVisible = !Alarm.Instance.AlarmOn;

            lockedLight = new FSprite("Alarm_RedLight.png");
            lockedLight.scale *= scaleFactor;
            lockedLight.x = RoomCenter.x + 334 * scaleFactor;
            lockedLight.y = RoomCenter.y + 17 * scaleFactor;
            middleLayer.AddChild(lockedLight);

            disarmedLight = new FSprite("Alarm_GreenLight.png");
            disarmedLight.scale *= scaleFactor;
            disarmedLight.x = RoomCenter.x + 335 * scaleFactor;
            disarmedLight.y = RoomCenter.y - 63 * scaleFactor;
            middleLayer.AddChild(disarmedLight);
            disarmedLight.isVisible = !Alarm.Instance.AlarmOn;

            // Created here but started only by UnlockDoor.
            doorUnlockTimer = new Timer();
        }

        /// <summary>
        /// All ten slots share y = RoomCenter.y + 128 and run from x - 169 to x + 231 in steps of
        /// about 44, scaled by scaleFactor.
        /// </summary>
        private void InitPositions()
        {
            inputPositions = new List<Vector2>();

            Vector2 one = new Vector2(RoomCenter.x - 169 * scaleFactor, RoomCenter.y + 128 * scaleFactor);
            inputPositions.Add(one);

            Vector2 two = new Vector2(RoomCenter.x - 124 * scaleFactor, RoomCenter.y + 128 * scaleFactor);
            inputPositions.Add(two);

            Vector2 three = new Vector2(RoomCenter.x - 80 * scaleFactor, RoomCenter.y + 128 * scaleFactor);
            inputPositions.Add(three);

            Vector2 four = new Vector2(RoomCenter.x - 36 * scaleFactor, RoomCenter.y + 128 * scaleFactor);
            inputPositions.Add(four);

            Vector2 five = new Vector2(RoomCenter.x + 9 * scaleFactor, RoomCenter.y + 128 * scaleFactor);
            inputPositions.Add(five);

            Vector2 six = new Vector2(RoomCenter.x + 55 * scaleFactor, RoomCenter.y + 128 * scaleFactor);
            inputPositions.Add(six);

            Vector2 seven = new Vector2(RoomCenter.x + 98 * scaleFactor, RoomCenter.y + 128 * scaleFactor);
            inputPositions.Add(seven);

            Vector2 eight = new Vector2(RoomCenter.x + 142 * scaleFactor, RoomCenter.y + 128 * scaleFactor);
            inputPositions.Add(eight);

            Vector2 nine = new Vector2(RoomCenter.x + 186 * scaleFactor, RoomCenter.y + 128 * scaleFactor);
            inputPositions.Add(nine);

            Vector2 ten = new Vector2(RoomCenter.x + 231 * scaleFactor, RoomCenter.y + 128 * scaleFactor);
            inputPositions.Add(ten);
        }

        /// <summary>
        /// Each button hotspot is named after the text it enters, or delete or enter, because
        /// ButtonPressed acts on the name alone. Boxes start at local (0, 0) and are 95 by 70, so
        /// each button's x and y mark a corner of its box rather than its center.
        /// </summary>
        private void InitButtons()
        {
            buttonZero = new Hotspot("0", true, false, false);
            buttonZero.x = RoomCenter.x - 77 * scaleFactor;
            buttonZero.y = RoomCenter.y - 278 * scaleFactor;
            buttonZero.SetBoundingBox(0, 0, 95, 70);
            AddChild(buttonZero);
            hotspots.Add(buttonZero);

            buttonNine = new Hotspot("9", true, false, false);
            buttonNine.x = RoomCenter.x + 55 * scaleFactor;
            buttonNine.y = RoomCenter.y - 195 * scaleFactor;
            buttonNine.SetBoundingBox(0, 0, 95, 70);
            AddChild(buttonNine);
            hotspots.Add(buttonNine);

            buttonEight = new Hotspot("8", true, false, false);
            buttonEight.x = RoomCenter.x - 75 * scaleFactor;
            buttonEight.y = RoomCenter.y - 195 * scaleFactor;
            buttonEight.SetBoundingBox(0, 0, 95, 70);
            AddChild(buttonEight);
            hotspots.Add(buttonEight);

            buttonSeven = new Hotspot("7", true, false, false);
            buttonSeven.x = RoomCenter.x - 200 * scaleFactor;
            buttonSeven.y = RoomCenter.y - 195 * scaleFactor;
            buttonSeven.SetBoundingBox(0, 0, 95, 70);
            AddChild(buttonSeven);
            hotspots.Add(buttonSeven);

            buttonSix = new Hotspot("6", true, false, false);
            buttonSix.x = RoomCenter.x + 52 * scaleFactor;
            buttonSix.y = RoomCenter.y - 111 * scaleFactor;
            buttonSix.SetBoundingBox(0, 0, 95, 70);
            AddChild(buttonSix);
            hotspots.Add(buttonSix);

            buttonFive = new Hotspot("5", true, false, false);
            buttonFive.x = RoomCenter.x - 74 * scaleFactor;
            buttonFive.y = RoomCenter.y - 111 * scaleFactor;
            buttonFive.SetBoundingBox(0, 0, 95, 70);
            AddChild(buttonFive);
            hotspots.Add(buttonFive);

            buttonFour = new Hotspot("4", true, false, false);
            buttonFour.x = RoomCenter.x - 196 * scaleFactor;
            buttonFour.y = RoomCenter.y - 111 * scaleFactor;
            buttonFour.SetBoundingBox(0, 0, 95, 70);
            AddChild(buttonFour);
            hotspots.Add(buttonFour);

            buttonThree = new Hotspot("3", true, false, false);
            buttonThree.x = RoomCenter.x + 50 * scaleFactor;
            buttonThree.y = RoomCenter.y - 23 * scaleFactor;
            buttonThree.SetBoundingBox(0, 0, 95, 70);
            AddChild(buttonThree);
            hotspots.Add(buttonThree);

            buttonTwo = new Hotspot("2", true, false, false);
            buttonTwo.x = RoomCenter.x - 75 * scaleFactor;
            buttonTwo.y = RoomCenter.y - 25 * scaleFactor;
            buttonTwo.SetBoundingBox(0, 0, 95, 70);
            AddChild(buttonTwo);
            hotspots.Add(buttonTwo);

            buttonOne = new Hotspot("1", true, false, false);
            buttonOne.x = RoomCenter.x - 199 * scaleFactor;
            buttonOne.y = RoomCenter.y - 25 * scaleFactor;
            buttonOne.SetBoundingBox(0, 0, 95, 70);
            AddChild(buttonOne);
            hotspots.Add(buttonOne);

            buttonDelete = new Hotspot("delete", true, false, false);
            buttonDelete.x = RoomCenter.x - 204 * scaleFactor;
            buttonDelete.y = RoomCenter.y - 278 * scaleFactor;
            buttonDelete.SetBoundingBox(0, 0, 95, 70);
            AddChild(buttonDelete);
            hotspots.Add(buttonDelete);

            buttonEnter = new Hotspot("enter", true, false, false);
            buttonEnter.x = RoomCenter.x + 56 * scaleFactor;
            buttonEnter.y = RoomCenter.y - 280 * scaleFactor;
            buttonEnter.SetBoundingBox(0, 0, 95, 70);
            AddChild(buttonEnter);
            hotspots.Add(buttonEnter);
        }

        /// <summary>
        /// Reset the singleton
        /// </summary>
        public static void Reset()
        {
            // The next Instance access builds a fresh Door, which reads Alarm.Instance.AlarmOn
            // again to set the starting visibility of the dashes and green light.
            instance = null;
        }
        #endregion

        #region Public Methods

        public override void HandleAddedToContainer(FContainer container)
        {
            base.HandleAddedToContainer(container);
        }

        /// <summary>
        /// Turns the keypad on by setting bEnabled and shows both lights and the dashes.
        /// </summary>
        public void Disarm()
        {
            bEnabled = true;
            dashes.isVisible = true;
            lockedLight.isVisible = true;
            disarmedLight.isVisible = true;
        }

        /// <summary>
        /// Does nothing once the door is unlocked. Digits append only while fewer than ten are
        /// entered: the third digit, for example, becomes inputList[2] and is drawn at
        /// inputPositions[2].
        /// </summary>
        private void ButtonPressed(string buttonName)
        {
            if (!bDoorUnlocked)
            {
                if (buttonName != "delete" && buttonName != "enter")
                {
                    if (inputList.Count < 10)
                    {
                        SoundManager.Instance.PlaySFX("securityCodeKeyPress", 0.5f);

                        FLabel label = new FLabel("DimboBlack72", buttonName);
                        label.scale *= scaleFactor;
                        inputList.Add(label);

                        int x = inputList.Count - 1;

                        label.x = inputPositions[x].x;
                        label.y = inputPositions[x].y;

                        middleLayer.AddChild(label);
                    }
                }
                else
                {
                    // Delete removes the last label from both the display and inputList, and does
                    // nothing when the list is empty.
                    if (buttonName == "delete")
                    {
                        if (inputList.Count > 0)
                        {
                            SoundManager.Instance.PlaySFX("securityCodeKeyPress", 0.5f);

                            int x = inputList.Count - 1;
                            FLabel label = inputList[x];

                            label.RemoveFromContainer();

                            inputList.RemoveAt(x);
                        }
                    }
                    else if (buttonName == "enter")
                    {
                        // A failed check leaves the entered digits in place; CheckPassword plays
                        // the error sound itself.
                        if (CheckPassword())
                        {
                            UnlockDoor();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The red-light sprite is reused by switching its image to green and moving it, rather
        /// than showing disarmedLight.
        /// </summary>
        private void UnlockDoor()
        {
            downArrow.isVisible = false;

            SoundManager.Instance.PlaySFX("doorUnlock", 0.5f);

            ShortHallway.Instance.RemoveRedLight();
            lockedLight.SetElementByName("Alarm_GreenLight.png");
            lockedLight.x = RoomCenter.x + 335 * scaleFactor;
            lockedLight.y = RoomCenter.y - 24 * scaleFactor;
            lockedLight.isVisible = true;

            // Setting this stops the blink in Update, which is why lockedLight, made visible
            // above, stays shown.
            bDoorUnlocked = true;

            // Gives a short pause between the unlock sound and GameManager.UnlockExit; the handler
            // below detaches itself so it fires once.
            doorUnlockTimer.Start(1000, 1);
            doorUnlockTimer.DispatchComplete += DoorUnlockComplete;
        }

        private void DoorUnlockComplete(Timer t, EventArgs e)
        {
            doorUnlockTimer.DispatchComplete -= DoorUnlockComplete;

            GameManager.Instance.UnlockExit();
        }

        /// <summary>
        /// Succeeds only when exactly ten digits are entered and each label's first character
        /// matches the code character at the same index.
        /// </summary>
        private bool CheckPassword()
        {
            bool bSuccess = true;

            if (inputList.Count == 10)
            {
                string code = "5557316594";

                for (int i = 0; i < inputList.Count; i++)
                {
                    // After the first mismatch the remaining digits are skipped, so the wrong-code
                    // sound plays once per attempt.
                    if (bSuccess)
                    {
                        FLabel label = inputList[i];

                        if (label.text[0] != code[i])
                        {
                            bSuccess = false;
                            SoundManager.Instance.PlaySFX("securityCodeWrong", 0.5f);
                        }
                    }
                }
            }
            else
            {
                // Any count other than ten fails at once; pressing enter after nine digits, for
                // example, plays the wrong-code sound and returns false.
                bSuccess = false;
                SoundManager.Instance.PlaySFX("securityCodeWrong", 0.5f);
            }

            return bSuccess;
        }
        #endregion

        #region Multi Touch Handler
        public override void HandleMultiTouch(FTouch[] touches)
        {
            if (GameManager.Instance.InteractionEnabled && !HintManager.Instance.Enabled)
            {
                foreach (FTouch touch in touches)
                {
                    // A dragged inventory item has no use in this room, so any release while one
                    // is dragged hands it back.
                    if (touch.phase == TouchPhase.Ended)
                    {
                        if (Inventory.Instance.ItemBeingDragged != null)
                        {
                            Inventory.Instance.ResetItemBeingDragged();
                        }
                    }
                }

                // Keypad presses need both the room and the keypad (set by Disarm) enabled, on top
                // of the interaction and hint checks above.
                if (bRoomEnabled && bEnabled)
                {
                    foreach (FTouch touch in touches)
                    {
                        if (touch.phase == TouchPhase.Began)
                        {
                            Hotspot hotspot;

                            for (int i = hotspots.Count - 1; i >= 0; i--)
                            {
                                hotspot = hotspots[i];

                                // Hidden hotspots are skipped as well as non-interactive ones;
                                // there is no break, so a touch inside two overlapping boxes
                                // presses both buttons.
                                if (hotspot.Interactive && hotspot.isVisible)
                                {
                                    Vector2 localPoint = hotspot.GlobalToLocal(touch.position);

                                    if (hotspot.BoundingBox.Contains(localPoint))
                                    {
                                        Debug.Log(hotspot.Name);

                                        ButtonPressed(hotspot.Name);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region Update
        /// <summary>
        /// Unlike input handling, Update runs the timer and blink whether or not the room is
        /// enabled.
        /// </summary>
        public override void Update()
        {
            base.Update();

            doorUnlockTimer.Update();

            if (!bDoorUnlocked)
            {
                redLightCounter++;

                // The counter is frame-based, so the blink rate follows the frame rate: at 60
                // frames per second the light toggles about once a second.
                if (redLightCounter >= LIGHT_BLINK_DURATION)
                {
                    redLightCounter = 0;

                    lockedLight.isVisible = !lockedLight.isVisible;
                }
            }
        }
        #endregion
    }
}
