/*
 * A keypad screen for turning off an alarm, kept as one lazily created instance. Touches that
 * begin inside a digit, delete or enter hotspot go to ButtonPressed, which adds or removes FLabel
 * digits in inputList, each drawn at the inputPositions slot matching its index. Enter runs
 * CheckPassword, and on a match TurnAlarmOff swaps the blinking red light for a green one, clears
 * bAlarmOn and notifies ShortHallway and Door. Once bAlarmOn is false the keypad ignores touches,
 * though released touches still return dragged inventory items. Update toggles the red light's
 * visibility on a fixed count of calls.
 */
using Assets.Scripts.Entities;
using Assets.Scripts.Utilities;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Rooms
{
    class Alarm : Room
    {
        /// <summary>
        /// Number of Update calls between red light toggles, so the light is shown for 60 calls and
        /// hidden for 60.
        /// </summary>
        private const int LIGHT_BLINK_DURATION = 60;

        /// <summary>
        /// Starts true and gates keypad input in HandleMultiTouch; inside this class only
        /// TurnAlarmOff clears it, but the AlarmOn setter can change it from outside.
        /// </summary>
        private bool bAlarmOn = true;
        /// <summary>
        /// Counts Update calls since the last toggle and goes back to 0 when it reaches
        /// LIGHT_BLINK_DURATION.
        /// </summary>
        private int redLightCounter;
        /// <summary>
        /// Seven on-screen slots; index i is where the i-th entered digit is drawn.
        /// </summary>
        private List<Vector2> inputPositions;
        /// <summary>
        /// Entered digits in order; its Count is both the number of digits and the index of the
        /// next free slot, and ButtonPressed keeps it at no more than 7.
        /// </summary>
        private List<FLabel> inputList;

        private FSprite redLight;
        private FSprite greenLight;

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

        public Alarm() : base("alarm")
        {
            InitBackground();
            // Slot positions must exist before any digit is pressed, since ButtonPressed indexes
            // into them.
            InitPositions();

            // Created before buttons exist so any press has a list to add to.
            inputList = new List<FLabel>();
            InitButtons();

            redLight = new FSprite("Alarm_RedLight.png");
            redLight.scale *= scaleFactor;
            redLight.x = RoomCenter.x + (227f * scaleFactor);
            redLight.y = RoomCenter.y + (80f * scaleFactor);
            topLayer.AddChild(redLight);

            greenLight = new FSprite("Alarm_GreenLight.png");
            greenLight.scale *= scaleFactor;
            // Stays hidden and unplaced until TurnAlarmOff positions and shows it.
            greenLight.isVisible = false;
            topLayer.AddChild(greenLight);
        }

        private static Alarm instance = null;

        /// <summary>
        /// Builds the room on first access and returns the same object after that, until Reset is
        /// called.
        /// </summary>
        public static Alarm Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Alarm();
                }

                return instance;
            }
        }

        /// <summary>
        /// The next Instance access after this builds a new Alarm with the alarm on and no digits
        /// entered.
        /// </summary>
        public static void Reset()
        {
            instance = null;
        }

        public bool AlarmOn
        {
            get { return bAlarmOn; }
            set { bAlarmOn = value; }
        }

        private void InitBackground()
        {
            background = new FSprite("Alarm_AlarmPad.png");
            PlaceBackground();
        }

        private void InitPositions()
        {
            // One row at y offset 167, stepping right by about 45 units per slot: -246, -201,
            // -157, -112, -67, -24, 21, each scaled by scaleFactor.
            inputPositions = new List<Vector2>();
            Vector2 temp;
            
            temp = new Vector2(RoomCenter.x - (246f * scaleFactor), RoomCenter.y + (167f * scaleFactor));
            inputPositions.Add(temp);

            temp = new Vector2(RoomCenter.x - (201f * scaleFactor), RoomCenter.y + (167f * scaleFactor));
            inputPositions.Add(temp);

            temp = new Vector2(RoomCenter.x - (157f * scaleFactor), RoomCenter.y + (167f * scaleFactor));
            inputPositions.Add(temp);

            temp = new Vector2(RoomCenter.x - (112f * scaleFactor), RoomCenter.y + (167f * scaleFactor));
            inputPositions.Add(temp);

            temp = new Vector2(RoomCenter.x - (67f * scaleFactor), RoomCenter.y + (167f * scaleFactor));
            inputPositions.Add(temp);

            temp = new Vector2(RoomCenter.x - (24f * scaleFactor), RoomCenter.y + (167f * scaleFactor));
            inputPositions.Add(temp);

            temp = new Vector2(RoomCenter.x + (21f * scaleFactor), RoomCenter.y + (167f * scaleFactor));
            inputPositions.Add(temp);
        }

        private void InitButtons()
        {
            // Each hotspot's Name is the string later passed to ButtonPressed, and digit names
            // become the label text directly. Rows sit at y -109 (7, 8, 9), -33 (4, 5, 6) and +40
            // (1, 2, 3), with delete, 0 and enter along the bottom; every box is 95 by 70 from the
            // hotspot origin.
            buttonZero = new Hotspot("0", true, false, false);
            buttonZero.x = RoomCenter.x - (168f * scaleFactor);
            buttonZero.y = RoomCenter.y - (192f * scaleFactor);
            buttonZero.SetBoundingBox(0f, 0f, 95f, 70f, false);
            AddChild(buttonZero);
            hotspots.Add(buttonZero);

            buttonNine = new Hotspot("9", true, false, false);
            buttonNine.x = RoomCenter.x - (29f * scaleFactor);
            buttonNine.y = RoomCenter.y - (109f * scaleFactor);
            buttonNine.SetBoundingBox(0f, 0f, 95f, 70f, false);
            AddChild(buttonNine);
            hotspots.Add(buttonNine);

            buttonEight = new Hotspot("8", true, false, false);
            buttonEight.x = RoomCenter.x - (167f * scaleFactor);
            buttonEight.y = RoomCenter.y - (109f * scaleFactor);
            buttonEight.SetBoundingBox(0f, 0f, 95f, 70f, false);
            AddChild(buttonEight);
            hotspots.Add(buttonEight);

            buttonSeven = new Hotspot("7", true, false, false);
            buttonSeven.x = RoomCenter.x - (295f * scaleFactor);
            buttonSeven.y = RoomCenter.y - (109f * scaleFactor);
            buttonSeven.SetBoundingBox(0f, 0f, 95f, 70f, false);
            AddChild(buttonSeven);
            hotspots.Add(buttonSeven);

            buttonSix = new Hotspot("6", true, false, false);
            buttonSix.x = RoomCenter.x - (38f * scaleFactor);
            buttonSix.y = RoomCenter.y - (33f * scaleFactor);
            buttonSix.SetBoundingBox(0f, 0f, 95f, 70f, false);
            AddChild(buttonSix);
            hotspots.Add(buttonSix);

            buttonFive = new Hotspot("5", true, false, false);
            buttonFive.x = RoomCenter.x - (166f * scaleFactor);
            buttonFive.y = RoomCenter.y - (33f * scaleFactor);
            buttonFive.SetBoundingBox(0f, 0f, 95f, 70f, false);
            AddChild(buttonFive);
            hotspots.Add(buttonFive);

            buttonFour = new Hotspot("4", true, false, false);
            buttonFour.x = RoomCenter.x - (287f * scaleFactor);
            buttonFour.y = RoomCenter.y - (33f * scaleFactor);
            buttonFour.SetBoundingBox(0f, 0f, 95f, 70f, false);
            AddChild(buttonFour);
            hotspots.Add(buttonFour);

            buttonThree = new Hotspot("3", true, false, false);
            buttonThree.x = RoomCenter.x - (43f * scaleFactor);
            buttonThree.y = RoomCenter.y + (40f * scaleFactor);
            buttonThree.SetBoundingBox(0f, 0f, 95f, 70f, false);
            AddChild(buttonThree);
            hotspots.Add(buttonThree);

            buttonTwo = new Hotspot("2", true, false, false);
            buttonTwo.x = RoomCenter.x - (166f * scaleFactor);
            buttonTwo.y = RoomCenter.y + (40f * scaleFactor);
            buttonTwo.SetBoundingBox(0f, 0f, 95f, 70f, false);
            AddChild(buttonTwo);
            hotspots.Add(buttonTwo);

            buttonOne = new Hotspot("1", true, false, false);
            buttonOne.x = RoomCenter.x - (285f * scaleFactor);
            buttonOne.y = RoomCenter.y + (40f * scaleFactor);
            buttonOne.SetBoundingBox(0f, 0f, 95f, 70f, false);
            AddChild(buttonOne);
            hotspots.Add(buttonOne);

            buttonDelete = new Hotspot("delete", true, false, false);
            buttonDelete.x = RoomCenter.x - (307f * scaleFactor);
            buttonDelete.y = RoomCenter.y - (194f * scaleFactor);
            buttonDelete.SetBoundingBox(0f, 0f, 95f, 70f, false);
            AddChild(buttonDelete);
            hotspots.Add(buttonDelete);

            buttonEnter = new Hotspot("enter", true, false, false);
            buttonEnter.x = RoomCenter.x - (20f * scaleFactor);
            buttonEnter.y = RoomCenter.y - (194f * scaleFactor);
            buttonEnter.SetBoundingBox(0f, 0f, 95f, 70f, false);
            AddChild(buttonEnter);
            hotspots.Add(buttonEnter);
        }

        public override void HandleAddedToContainer(FContainer container)
        {
            base.HandleAddedToContainer(container);
        }

        private void ButtonPressed(string buttonName)
        {
            // Any name other than delete or enter is treated as a digit.
            if(buttonName != "delete" && buttonName != "enter")
            {
                // An eighth digit is ignored with no sound.
                if(inputList.Count < 7)
                {
                    SoundManager.Instance.PlaySFX("securityCodeKeyPress", 0.5f);
                    // Create an input number and position it
                    FLabel label = new FLabel("DimboBlack72", buttonName);
                    label.scale *= scaleFactor;
                    inputList.Add(label);
                    // The new label's index is Count - 1, so the first digit lands in slot 0 and,
                    // for example, the third press lands at inputPositions[2].
                    int listIndex = inputList.Count - 1;
                    label.x = inputPositions[listIndex].x;
                    label.y = inputPositions[listIndex].y;
                    middleLayer.AddChild(label);
                }
            }
            else if(buttonName == "delete")
            {
                // Delete with nothing entered does nothing and plays no sound.
                if(inputList.Count > 0)
                {
                    SoundManager.Instance.PlaySFX("securityCodeKeyPress", 0.5f);
                    int listIndex = inputList.Count - 1;

                    FLabel removeFromList = inputList[listIndex];
                    // The label is taken off the display first so it stops drawing, then dropped
                    // from the list so the next digit reuses its slot.
                    removeFromList.RemoveFromContainer();
                    inputList.RemoveAt(listIndex);
                }
            }
            else if(buttonName == "enter")
            {
                // A wrong code leaves the entered digits in place; the player must delete them.
                if(CheckPassword())
                {
                    TurnAlarmOff();
                }
            }
        }
        
        private void TurnAlarmOff()
        {
            // Runs only from a correct Enter, and since bAlarmOn becomes false the keypad then
            // stops taking input, so this runs once per instance.
            SoundManager.Instance.PlaySFX("alarmCodeCorrect", 0.5f);
            ShortHallway.Instance.MoveRedLightToDoor();
            redLight.RemoveFromContainer();
            bAlarmOn = false;
            greenLight.x = RoomCenter.x + (242f * scaleFactor);
            greenLight.y = RoomCenter.y + (14f * scaleFactor);
            greenLight.isVisible = true;
            // Disarming the door is the final step, after the light swap and the hallway update.
            Door.Instance.Disarm();
        }

        private bool CheckPassword()
        {
            // Starts true and flips on the first mismatch; the loop keeps running but skips
            // further comparisons, so the wrong sound plays at most once.
            bool correct = true;
            string password = "3733366";

            // Fewer than seven digits fails at once without comparing anything.
            if(inputList.Count == 7)
            {
                FLabel input;
                for(int i = 0; i < inputList.Count; i++)
                {
                    if(correct == true)
                    {
                        input = inputList[i];
                        // Compares the first character of each label with the stored code's
                        // character at the same position; a wrong digit at index 2 fails at i = 2.
                        if(input.text[0] != password[i])
                        {
                            correct = false;
                            SoundManager.Instance.PlaySFX("securityCodeWrong", 0.5f);
                        }
                    }
                }
            }
            else
            {
                correct = false;
                SoundManager.Instance.PlaySFX("securityCodeWrong", 0.5f);
            }

            return correct;
        }

        public override void HandleMultiTouch(FTouch[] touches)
        {
            if (GameManager.Instance.InteractionEnabled && !HintManager.Instance.Enabled)
            {
                foreach (FTouch touch in touches)
                {
                    // A released touch hands back any item being dragged, even after the alarm is off.
                    if (touch.phase == TouchPhase.Ended)
                    {
                        // Runs before the room and alarm checks, so dragged items are returned
                        // even when the keypad is inactive.
                        if (Inventory.Instance.ItemBeingDragged != null)
                        {
                            Inventory.Instance.ResetItemBeingDragged();
                        }
                    }
                }

                // Keypad presses count only while the room is enabled and the alarm is still on.
                if (bRoomEnabled && bAlarmOn)
                {
                    foreach (FTouch touch in touches)
                    {
                        if (touch.phase == TouchPhase.Began)
                        {
                            // Every hotspot is checked without stopping at the first hit, so each
                            // one whose box holds the touch gets pressed.
                            for (int i = hotspots.Count - 1; i >= 0; i--)
                            {
                                Hotspot hotspot = hotspots[i];
                                if (hotspot.Interactive && hotspot.isVisible)
                                {
                                    // The box is set from the hotspot's own origin, so the touch
                                    // is converted to hotspot-local coordinates before the test.
                                    Vector2 localPos = hotspot.GlobalToLocal(touch.position);
                                    if (hotspot.BoundingBox.Contains(localPos))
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

        public override void Update()
        {
            // Base update runs before the blink counter.
            base.Update();

            // Update light blink counters
            redLightCounter++;
            if(redLightCounter >= LIGHT_BLINK_DURATION)
            {
                redLightCounter = 0;
                // Flips visibility, so a full on-off cycle takes twice LIGHT_BLINK_DURATION calls.
                redLight.isVisible = !redLight.isVisible;
            }
        }
    }
}
