/*
 * Shows a hint overlay for the game: a dimmed full-screen backdrop, a menu panel, a text label and
 * one of two button sets. When GameManager reports that all hints are owned, the set is Yes/No;
 * otherwise it is buy one, buy all and Back. Enable builds and attaches the current set and its
 * release handlers, and Disable detaches them. ShowHint runs a fixed chain of checks, from
 * gotten-item hints to used-item hints and then to alarm and door hints, and each check stops at
 * the first hint text not yet in hintsGiven. The list hintsGiven is the shared state: it blocks
 * repeats, is exposed to other code, and once it is non-empty the past-hints button is shown.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Entities;
using Assets.Scripts.Rooms;
using UnityEngine;

namespace Assets.Scripts.Utilities
{
    /// <summary>
    /// Single overlay container built on FContainer. Its inherited isVisible flag is set by Enable
    /// and Disable and is read back through Enabled, so it also tracks whether the overlay is open.
    /// </summary>
    class HintManager : FContainer
    {
        #region Private Variables

        /// <summary>
        /// Read once in the constructor from Helper.Instance.ScaleFactor. Every size and offset
        /// below is written in unscaled units and multiplied by it. For example, a y of 150 becomes
        /// 300 when the factor is 2.
        /// </summary>
        private float scaleFactor;
        /// <summary>
        /// Dark layer at 0.9 alpha that covers the whole screen behind the menu panel.
        /// </summary>
        private FSprite blackBackground;
        private FSprite menuBackground;
        /// <summary>
        /// Header image that each mode builder swaps out. The hint-question layout and the purchase
        /// layout each create their own header and discard the other one.
        /// </summary>
        private FSprite hintHeader;
        private FLabel hintText;
        /// <summary>
        /// Set only while the Yes/No layout is active. Code elsewhere tests it for null to tell
        /// which mode was built last.
        /// </summary>
        private FButton yesButton;
        private FButton noButton;
        /// <summary>
        /// Set only after the purchase layout is built. Together with yesButton it decides which
        /// handlers Enable and Disable wire up, so at most one of the two button sets is live after
        /// InitHintQuestion runs.
        /// </summary>
        private FButton oneHintButton;
        private FButton allHintsButton;
        private FButton backButton;
        /// <summary>
        /// Built once in InitPastHints. It is attached only when at least one hint has been
        /// recorded, and it leads to the past-hints view.
        /// </summary>
        private FButton pastHintsButton;
        /// <summary>
        /// Every hint text picked so far, in the order it was shown. Entries are stored before
        /// MultiLineHint inserts a line break, so they match the raw strings from GetGottenHint and
        /// GetUsedHint exactly. HasGivenHint depends on that match.
        /// </summary>
        private List<string> hintsGiven = new List<string>();

        #endregion

        #region Global Variables

        /// <summary>
        /// Product identifiers passed to GameManager.PurchaseProduct by the two purchase buttons.
        /// They must match what the purchase side expects.
        /// </summary>
        public const string ALL_HINTS = "zoo.all.hints";
        public const string ONE_HINT  = "zoo.one.hint";

        #endregion

        #region Constructor

        /// <summary>
        /// Order matters here. scaleFactor has to be read before any Init method multiplies by it.
        /// isVisible starts false so Enabled reports a closed overlay until Enable runs.
        /// InitHintQuestion builds one button set now and is called again on every Enable.
        /// </summary>
        public HintManager()
        {
            scaleFactor = Helper.Instance.ScaleFactor;
            isVisible = false;
            InitElements();
            InitHintQuestion();
            InitPastHints();
        }

        #endregion

        #region Instance

        /// <summary>
        /// Created on the first read of Instance, so the constructor, and the Helper and
        /// GameManager reads inside it, run at that moment and not at program start.
        /// </summary>
        private static HintManager instance = null;

        public static HintManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new HintManager();
                }
                return instance;
            }
        }

        #endregion

        #region Set/Get

        /// <summary>
        /// Returns the list object itself, not a copy. Any change a caller makes also changes which
        /// hints HasGivenHint treats as already given.
        /// </summary>
        public List<string> HintsGiven
        {
            get { return hintsGiven; }
        }

        /// <summary>
        /// Mirrors isVisible, which is set true at the end of Enable and false at the start of
        /// Disable.
        /// </summary>
        public bool Enabled
        {
            get { return isVisible; }
        }

        #endregion

        #region Functions

        /// <summary>
        /// Builds the elements that do not depend on the mode. Each is created once here and
        /// reattached on every Enable.
        /// </summary>
        private void InitElements()
        {
            //Black background
            blackBackground = new FSprite("BlackBackground.png");
            // Sized in screen units and not multiplied by scaleFactor, because it has to span the
            // whole screen on any device.
            blackBackground.width = Futile.screen.width;
            blackBackground.height = Futile.screen.height;
            blackBackground.alpha = 0.9f;

            //Menu background
            menuBackground = new FSprite("MenuBackground.png");
            menuBackground.scale *= scaleFactor;

            //Hint text
            hintText = new FLabel("Dimbo72", string.Empty);
            hintText.scale *= scaleFactor;
            // Puts the text in the upper part of the panel, 150 scaled units above the centre.
            hintText.y = 150 * scaleFactor;
        }

        /// <summary>
        /// Checks GameManager each time it is called, so a purchase completed between openings
        /// switches the layout on the next Enable.
        /// </summary>
        private void InitHintQuestion()
        {
            if (GameManager.Instance.CheckIfHasAllHints())
            {
                InitUserHasAllHints();
            }
            else
            {
                InitUserDoesNotHaveAllHints();
            }
        }

        /// <summary>
        /// Builds the Yes/No layout. The yesButton null check makes repeated calls keep the
        /// existing buttons. On first entry it removes and nulls the purchase-mode header and
        /// buttons so that only one layout can be attached.
        /// </summary>
        public void InitUserHasAllHints()
        {
            if (yesButton == null)
            {
                if (hintHeader != null)
                {
                    hintHeader.RemoveFromContainer();
                    hintHeader = null;
                }

                if (oneHintButton != null)
                {
                    oneHintButton.RemoveFromContainer();
                    oneHintButton = null;
                }

                if (allHintsButton != null)
                {
                    allHintsButton.RemoveFromContainer();
                    allHintsButton = null;
                }

                if (backButton != null)
                {
                    backButton.RemoveFromContainer();
                    backButton = null;
                }
 
                //Hint header
                hintHeader = new FSprite("WouldYouLikeAHintHeader.png");
                // This header gets no vertical offset, unlike the purchase header, which is raised
                // 180 units.
                hintHeader.scale *= scaleFactor;

                //Yes button
                yesButton = new FButton("YesButtonUp.png", "YesButtonDown.png");
                yesButton.scale *= scaleFactor;
                // Yes and No sit side by side, 100 units either side of centre and 150 below it.
                // With scale 2, Yes ends up at (-200, -300) and No at (200, -300).
                yesButton.x = -100 * scaleFactor;
                yesButton.y = -150 * scaleFactor;

                //No button
                noButton = new FButton("NoButtonUp.png", "NoButtonDown.png");
                noButton.scale *= scaleFactor;
                noButton.x = 100 * scaleFactor;
                noButton.y = -150 * scaleFactor;
            }
        }

        /// <summary>
        /// Builds the purchase layout. The oneHintButton null check keeps an existing layout. On
        /// first entry it removes and nulls the Yes/No header and buttons, the mirror image of
        /// InitUserHasAllHints.
        /// </summary>
        public void InitUserDoesNotHaveAllHints()
        {
            if (oneHintButton == null)
            {
                if (hintHeader != null)
                {
                    hintHeader.RemoveFromContainer();
                    hintHeader = null;
                }

                if (yesButton != null)
                {
                    yesButton.RemoveFromContainer();
                    yesButton = null;
                }

                if (noButton != null)
                {
                    noButton.RemoveFromContainer();
                    noButton = null;
                }
 
                //Hint header
                hintHeader = new FSprite("BuyHintHeader.png");
                hintHeader.scale *= scaleFactor;
                // Raised 180 scaled units so that the header sits above the two purchase buttons.
                hintHeader.y += 180*scaleFactor;

                //One hint button
                oneHintButton = new FButton("BuyOneHintButtonUp.png", "BuyOneHintButtonDown.png");
                oneHintButton.scale *= scaleFactor;
                // Buy-one and buy-all are placed 220 units left and right of centre. Back goes 150
                // units below centre, between them and the past-hints button at -230.
                oneHintButton.x -= 220 * scaleFactor;

                //All hint button
                allHintsButton = new FButton("BuyAllHintsButtonUp.png", "BuyAllHintsButtonDown.png");
                allHintsButton.scale *= scaleFactor;
                allHintsButton.x += 220 * scaleFactor;

                //Back button
                backButton = new FButton("HintBackButtonUp.png", "HintBackButtonDown.png");
                backButton.scale *= scaleFactor;
                backButton.y -= 150 * scaleFactor;
            }
        }

        /// <summary>
        /// Placed at the bottom of the panel, 230 scaled units below centre. It is attached by
        /// Enable or ShowHint, not here.
        /// </summary>
        private void InitPastHints()
        {
            pastHintsButton = new FButton("PastHintsButtonUp.png", "PastHintsButtonDown.png");
            pastHintsButton.scale *= scaleFactor;
            pastHintsButton.y -= 230*scaleFactor;
        } 

        /// <summary>
        /// Opens the overlay. It rebuilds the mode first so that the header and button fields point
        /// at the right layout, then closes the inventory if it is open, and then attaches
        /// children. Children added later draw on top, so the backdrop goes first and the buttons
        /// last.
        /// </summary>
        public void Enable()
        {
            InitHintQuestion();

            if (Inventory.Instance.InventoryOpen)
            {
                Inventory.Instance.CloseInventory();
            }
            AddChild(blackBackground);
            AddChild(menuBackground);
            AddChild(hintText);
            AddChild(hintHeader);
            // Only one of the two button sets is non-null after InitHintQuestion, so exactly one
            // of these blocks attaches buttons. Each handler added here has a matching removal in
            // Disable, and the two must be changed together.
            if (oneHintButton != null)
            {
                AddChild(oneHintButton);
                AddChild(allHintsButton);
                AddChild(backButton);
                oneHintButton.SignalRelease += OneHintButtonReleased;
                allHintsButton.SignalRelease += AllHintsButtonReleased;
                backButton.SignalRelease += BackButtonReleased;
            }

            if (yesButton != null)
            {
                AddChild(yesButton);
                AddChild(noButton);
                yesButton.SignalRelease += YesButtonReleased;
                // No reuses the Back handler, so declining a hint closes the overlay the same way
                // Back does.
                noButton.SignalRelease += BackButtonReleased;

            }

            // Shown only when at least one hint was recorded in an earlier showing. ShowHint
            // attaches it itself the first time a hint is recorded.
            if (hintsGiven.Count > 0)
            {
                AddChild(pastHintsButton);
                pastHintsButton.SignalRelease += PastHintsButtonReleased;
            }

            isVisible = true;
        }

        /// <summary>
        /// Closes the overlay by detaching children and unhooking the handlers that Enable
        /// attached. RefreshScreen relies on it running before Enable so that handlers are not
        /// subscribed twice.
        /// </summary>
        public void Disable()
        {
            isVisible = false;

            RemoveChild(blackBackground);
            RemoveChild(hintText);
            RemoveChild(hintHeader);
            // Removed without checking whether it was attached, because Enable or ShowHint may or
            // may not have added it.
            RemoveChild(pastHintsButton);
            if (oneHintButton != null)
            {
                RemoveChild(oneHintButton);
                RemoveChild(allHintsButton);
                RemoveChild(backButton);
                oneHintButton.SignalRelease -= OneHintButtonReleased;
                allHintsButton.SignalRelease -= AllHintsButtonReleased;
                backButton.SignalRelease -= BackButtonReleased;
            }

            if (yesButton != null)
            {
                RemoveChild(yesButton);
                RemoveChild(noButton);
                yesButton.SignalRelease -= YesButtonReleased;
                noButton.SignalRelease -= BackButtonReleased;

            }
            // Unhooked unconditionally, matching the two places that subscribe it: Enable and
            // ShowHint.
            pastHintsButton.SignalRelease -= PastHintsButtonReleased;
        }

        /// <summary>
        /// The single place that sets the label. Every hint path goes through here, and the Check
        /// methods then read hintText.text back to record it.
        /// </summary>
        private void ChangeHintText(string text)
        {
            hintText.text = text;
        }

        /// <summary>
        /// Splits the text once, at the first space at or after the middle character, and that
        /// space starts the second line. With a 40-character text the search begins at index 20; if
        /// the first space from there is at index 23, characters 0 to 22 form line one. If the
        /// second half has no space, the text stays on one line. bSplit stops further splits
        /// even though the loop keeps reading the longer text.
        /// </summary>
        private void MultiLineHint()
        {
            bool bSplit = false;
            for (int charCounter = hintText.text.Length / 2; charCounter < hintText.text.Length; charCounter++)
            {
                if (bSplit == false)
                {
                    if (hintText.text[charCounter] == ' ')
                    {
                        string firstLine = hintText.text.Substring(0, charCounter);
                        string secondLine = hintText.text.Substring(charCounter, hintText.text.Length - charCounter);
                        ChangeHintText(firstLine + "\n" + secondLine);
                        bSplit = true;
                    }
                }
            }
        }

        /// <summary>
        /// Used after a single hint is bought. It detaches the purchase header and buttons and
        /// unhooks their handlers, but leaves Back attached so the player can close the overlay,
        /// then picks and shows the next hint.
        /// </summary>
        public void ShowSingleHint()
        {
            RemoveChild(oneHintButton);
            RemoveChild(allHintsButton);
            RemoveChild(hintHeader);
            oneHintButton.SignalRelease -= OneHintButtonReleased;
            allHintsButton.SignalRelease -= AllHintsButtonReleased;
            ShowHint();
        }

        /// <summary>
        /// Used after all hints are bought. RefreshScreen runs Disable then Enable, and Enable
        /// calls InitHintQuestion again, so the Yes/No layout replaces the purchase layout if
        /// GameManager now reports all hints owned. A hint is then shown straight away.
        /// </summary>
        public void AllHintsPurchased()
        {
            RefreshScreen();
            ShowHint();
        }

        /// <summary>
        /// Clears the label so the next opening does not show the last hint, then asks GameManager
        /// to close the overlay.
        /// </summary>
        void BackButtonReleased(FButton obj)
        {
            ChangeHintText(string.Empty);
            GameManager.Instance.CloseHintManager();
        }

        /// <summary>
        /// Only requests the purchase. The hint itself is shown later through AllHintsPurchased.
        /// </summary>
        void AllHintsButtonReleased(FButton button)
        {
            GameManager.Instance.PurchaseProduct( ALL_HINTS );
        }

        /// <summary>
        /// Only requests the purchase. The hint is shown later through ShowSingleHint.
        /// </summary>
        void OneHintButtonReleased(FButton button)
        {
            GameManager.Instance.PurchaseProduct( ONE_HINT );
        }

        /// <summary>
        /// In the all-hints layout, each press picks and shows the next unseen hint with no
        /// purchase involved.
        /// </summary>
        void YesButtonReleased(FButton obj)
        {
            ShowHint();
        }

        /// <summary>
        /// Disable must come first. Without it, Enable would subscribe the button handlers a second
        /// time, and one release would then fire its handler twice.
        /// </summary>
        private void RefreshScreen()
        {
            Disable();
            Enable();
        }

        /// <summary>
        /// Only writes a log line; nothing on screen changes.
        /// </summary>
        public void AdNotAvailable()
        {
            Debug.Log("NO AD");
        }

        /// <summary>
        /// The count is checked before the new hint is recorded. When the list is still empty, this
        /// call is about to add the first entry, so the past-hints button is attached here because
        /// Enable skipped it. The chain then starts with CheckGottenCategoryOne.
        /// </summary>
        public void ShowHint()
        {
            if (hintsGiven.Count == 0)
            {
                AddChild(pastHintsButton);
                pastHintsButton.SignalRelease += PastHintsButtonReleased;
            }
            CheckGottenCategoryOne();

        }

        /// <summary>
        /// Closes this overlay through GameManager before opening the past-hints view, so the two
        /// are not shown together.
        /// </summary>
        void PastHintsButtonReleased(FButton button)
        {
            GameManager.Instance.CloseHintManager();
            GameManager.Instance.OpenPastHints();
        }

        /// <summary>
        /// First stage of hint selection. It looks for items not yet gotten, in a fixed order:
        /// bananas, string, wormFarm, birdSeed, cleaningSupplies, oldHat. It offers the tier-1 text
        /// for the first one whose hint is unseen, then does a tier-2 pass, and falls through to
        /// CheckUsedCategoryOne if nothing is picked.
        /// </summary>
        private void CheckGottenCategoryOne()
        {
            // Stays true while no hint has been chosen. The first match sets it false, and every
            // later block is skipped.
            bool keepGoing = true;
            string itemName = "bananas";
            string str = string.Empty;
            // Counts only items already gotten. An item that is missing but whose tier-1 hint was
            // already given adds nothing, so the count reaches 6 only when all six items are held.
            int gottenOnlyCount = 0;

            if (!Inventory.Instance.HasGotten(itemName))
            {
                str = GetGottenHint(itemName, 1);
                if (!HasGivenHint(str))
                {
                    ChangeHintText(str);
                    keepGoing = false;
                }
            }
            else
            {
                gottenOnlyCount++;
            }

            if (keepGoing)
            {
                itemName = "string";
                if (!Inventory.Instance.HasGotten(itemName))
                {
                    str = GetGottenHint(itemName, 1);
                    if (!HasGivenHint(str))
                    {
                        ChangeHintText(str);
                        keepGoing = false;
                    }
                }
                else
                {
                    gottenOnlyCount++;
                }
            }
            if (keepGoing)
            {
                itemName = "wormFarm";
                if (!Inventory.Instance.HasGotten(itemName))
                {
                    str = GetGottenHint(itemName, 1);
                    if (!HasGivenHint(str))
                    {
                        ChangeHintText(str);
                        keepGoing = false;
                    }
                }
                else
                {
                    gottenOnlyCount++;
                }
            }

            if (keepGoing)
            {
                itemName = "birdSeed";
                if (!Inventory.Instance.HasGotten(itemName))
                {
                    str = GetGottenHint(itemName, 1);
                    if (!HasGivenHint(str))
                    {
                        ChangeHintText(str);
                        keepGoing = false;
                    }
                }
                else
                {
                    gottenOnlyCount++;
                }
            }

            if (keepGoing)
            {
                itemName = "cleaningSupplies";
                if (!Inventory.Instance.HasGotten(itemName))
                {
                    str = GetGottenHint(itemName, 1);
                    if (!HasGivenHint(str))
                    {
                        ChangeHintText(str);
                        keepGoing = false;
                    }
                }
                else
                {
                    gottenOnlyCount++;
                }
            }


            if (keepGoing)
            {
                itemName = "oldHat";
                if (!Inventory.Instance.HasGotten(itemName))
                {
                    str = GetGottenHint(itemName, 1);
                    if (!HasGivenHint(str))
                    {
                        ChangeHintText(str);
                        keepGoing = false;
                    }
                }
                else
                {
                    gottenOnlyCount++;
                }
            }

            // The tier-2 pass runs only if some item is still missing. Example: bananas missing
            // with its tier-1 text already given, and the other five held. The first pass picks
            // nothing and counts 5, and since 5 is not 6 this pass offers the bananas tier-2 text.
            if (gottenOnlyCount != 6)
            {


                if (keepGoing)
                {
                    itemName = "bananas";
                    if (!Inventory.Instance.HasGotten(itemName))
                    {
                        str = GetGottenHint(itemName, 2);
                        if (!HasGivenHint(str))
                        {
                            ChangeHintText(str);
                            keepGoing = false;
                        }
                    }
                }
                if (keepGoing)
                {
                    itemName = "string";
                    if (!Inventory.Instance.HasGotten(itemName))
                    {
                        str = GetGottenHint(itemName, 2);
                        if (!HasGivenHint(str))
                        {
                            ChangeHintText(str);
                            keepGoing = false;
                        }
                    }
                }
                if (keepGoing)
                {
                    itemName = "wormFarm";
                    if (!Inventory.Instance.HasGotten(itemName))
                    {
                        str = GetGottenHint(itemName, 2);
                        if (!HasGivenHint(str))
                        {
                            ChangeHintText(str);
                            keepGoing = false;
                        }
                    }
                }
                if (keepGoing)
                {
                    itemName = "birdSeed";
                    if (!Inventory.Instance.HasGotten(itemName))
                    {
                        str = GetGottenHint(itemName, 2);
                        if (!HasGivenHint(str))
                        {
                            ChangeHintText(str);
                            keepGoing = false;
                        }
                    }
                }
                if (keepGoing)
                {
                    itemName = "cleaningSupplies";
                    if (!Inventory.Instance.HasGotten(itemName))
                    {
                        str = GetGottenHint(itemName, 2);
                        if (!HasGivenHint(str))
                        {
                            ChangeHintText(str);
                            keepGoing = false;
                        }
                    }
                }

                if (keepGoing)
                {
                    itemName = "oldHat";
                    if (!Inventory.Instance.HasGotten(itemName))
                    {
                        str = GetGottenHint(itemName, 2);
                        if (!HasGivenHint(str))
                        {
                            ChangeHintText(str);
                            keepGoing = false;
                        }
                    }
                }
            }
            // A hint was picked. It is recorded before any line break is added, so the stored text
            // stays comparable with the raw table strings.
            if (!keepGoing)
            {
                Debug.Log("Added: " + hintText.text);
                hintsGiven.Add(hintText.text);
                // Wraps when the rendered text is wider than the panel minus 200 scaled units.
                // With an 800-wide panel at scale 1, text wider than 600 gets split.
                if(hintText.textRect.width > menuBackground.width-200*scaleFactor)
                {
                    MultiLineHint();
                }
            }
            else if (gottenOnlyCount == 6 || keepGoing)
            {
                Debug.Log("Checking Used Item Category One");
                CheckUsedCategoryOne();
            }
        }

        /// <summary>
        /// Second stage of hint selection. For bananas, string, wormFarm, birdSeed and
        /// cleaningSupplies, it offers the tier-1 use hint for the first item that is held but not
        /// yet used and whose hint is unseen. A tier-2 pass follows, and if nothing is picked the
        /// chain moves to category two.
        /// </summary>
        private void CheckUsedCategoryOne()
        {
            bool keepGoing = true;
            string itemName = "bananas";
            string str = string.Empty;
            // Counts items that are either not held or already used, which is the else branch. It
            // reaches 5 only when no item is held and still unused.
            int usedCount = 0;
            if (Inventory.Instance.HasGotten(itemName) && !Inventory.Instance.HasUsed(itemName))
            {
                str = GetUsedHint(itemName, 1);
                if (!HasGivenHint(str))
                {
                    ChangeHintText(str);
                    keepGoing = false;
                }
            }
            else
            {
                usedCount++;
            }

            if (keepGoing)
            {
                itemName = "string";
                if (Inventory.Instance.HasGotten(itemName) && !Inventory.Instance.HasUsed(itemName))
                {
                    str = GetUsedHint(itemName, 1);
                    if (!HasGivenHint(str))
                    {
                        ChangeHintText(str);
                        keepGoing = false;
                    }
                }
                else
                {
                    usedCount++;
                }
            }
            if (keepGoing)
            {
                itemName = "wormFarm";
                if (Inventory.Instance.HasGotten(itemName) && !Inventory.Instance.HasUsed(itemName))
                {
                    str = GetUsedHint(itemName, 1);
                    if (!HasGivenHint(str))
                    {
                        ChangeHintText(str);
                        keepGoing = false;
                    }
                }
                else
                {
                    usedCount++;
                }
            }

            if (keepGoing)
            {
                itemName = "birdSeed";
                if (Inventory.Instance.HasGotten(itemName) && !Inventory.Instance.HasUsed(itemName))
                {
                    str = GetUsedHint(itemName, 1);
                    if (!HasGivenHint(str))
                    {
                        ChangeHintText(str);
                        keepGoing = false;
                    }
                }
                else
                {
                    usedCount++;
                }
            }

            if (keepGoing)
            {
                itemName = "cleaningSupplies";
                if (Inventory.Instance.HasGotten(itemName) && !Inventory.Instance.HasUsed(itemName))
                {
                    str = GetUsedHint(itemName, 1);
                    if (!HasGivenHint(str))
                    {
                        ChangeHintText(str);
                        keepGoing = false;
                    }
                }
                else
                {
                    usedCount++;
                }
            }
            
            // The tier-2 pass runs only when at least one item is held but unused. If usedCount is
            // 5, no item can match a tier-2 condition anyway.
            if (usedCount != 5)
            {
                if (keepGoing)
                {
                    itemName = "bananas";
                    if (Inventory.Instance.HasGotten(itemName) && !Inventory.Instance.HasUsed(itemName))
                    {
                        str = GetUsedHint(itemName, 2);
                        if (!HasGivenHint(str))
                        {
                            ChangeHintText(str);
                            keepGoing = false;
                        }
                    }
                }
                if (keepGoing)
                {
                    itemName = "string";
                    // The tier-2 string hint tells the player to combine it with the hook and the
                    // worm, so it is offered only once wormFarm and fishHook are also held.
                    if (Inventory.Instance.HasGotten(itemName) && !Inventory.Instance.HasUsed(itemName) && Inventory.Instance.HasGotten("wormFarm") && Inventory.Instance.HasGotten("fishHook"))
                    {
                        str = GetUsedHint(itemName, 2);
                        if (!HasGivenHint(str))
                        {
                            ChangeHintText(str);
                            keepGoing = false;
                        }
                    }
                }
                if (keepGoing)
                {
                    itemName = "wormFarm";
                    // Same rule as for string: the combine instruction waits until string and
                    // fishHook are held as well.
                    if (Inventory.Instance.HasGotten(itemName) && !Inventory.Instance.HasUsed(itemName) && Inventory.Instance.HasGotten("string") && Inventory.Instance.HasGotten("fishHook"))
                    {
                        str = GetUsedHint(itemName, 2);
                        if (!HasGivenHint(str))
                        {
                            ChangeHintText(str);
                            keepGoing = false;
                        }
                    }
                }
                if (keepGoing)
                {
                    itemName = "birdSeed";
                    if (Inventory.Instance.HasGotten(itemName) && !Inventory.Instance.HasUsed(itemName))
                    {
                        str = GetUsedHint(itemName, 2);
                        if (!HasGivenHint(str))
                        {
                            ChangeHintText(str);
                            keepGoing = false;
                        }
                    }
                }
                if (keepGoing)
                {
                    itemName = "cleaningSupplies";
                    if (Inventory.Instance.HasGotten(itemName) && !Inventory.Instance.HasUsed(itemName))
                    {
                        str = GetUsedHint(itemName, 2);
                        if (!HasGivenHint(str))
                        {
                            ChangeHintText(str);
                            keepGoing = false;
                        }
                    }
                }

            }
            

            // Records the chosen use hint and wraps it if it is too wide, the same way as in
            // CheckGottenCategoryOne.
            if (!keepGoing)
            {
                Debug.Log("Added: " + hintText.text);
                hintsGiven.Add(hintText.text);
                if (hintText.textRect.width > menuBackground.width - 200 * scaleFactor)
                {
                    MultiLineHint();
                }
            }
            else if (usedCount == 5 || keepGoing)
            {
                Debug.Log("Checking Gotten Item Category Two");
                ChangeHintText("No hints at this time");
                CheckGottenCategoryTwo();
            }
        }

        /// <summary>
        /// Third stage of hint selection. It covers ten later items, each unlocked by a
        /// prerequisite. ironKey unlocks after treat is used, fishHook after birdSeed is used, fish
        /// once hook, string and worm are held, charger after bananas are used, wrench after
        /// ironKey is used, metalKey after wrench is used, the phone and the coat after metalKey is
        /// used, and the battery after fish is used. treat has no prerequisite.
        /// </summary>
        private void CheckGottenCategoryTwo()
        {
            bool keepGoing = true;
            string itemName = "treat";
            string str = string.Empty;
            // Incremented in each else branch, which means the item is either held or its
            // prerequisite is not met. A value of 10 means no missing item is currently unlocked.
            int gottenOnlyCount = 0;

            if (!Inventory.Instance.HasGotten(itemName))
            {
                str = GetGottenHint(itemName, 1);
                if (!HasGivenHint(str))
                {
                    ChangeHintText(str);
                    keepGoing = false;
                }
            }
            else
            {
                gottenOnlyCount++;
            }

            if (keepGoing)
            {
                itemName = "ironKey";
                // The key hint stays hidden until the treat has been used. Before that it counts
                // as nothing to suggest.
                if (!Inventory.Instance.HasGotten(itemName) && Inventory.Instance.HasUsed("treat"))
                {
                    str = GetGottenHint(itemName, 1);
                    if (!HasGivenHint(str))
                    {
                        ChangeHintText(str);
                        keepGoing = false;
                    }
                }
                else
                {
                    gottenOnlyCount++;
                }
            }
            if (keepGoing)
            {
                itemName = "fishHook";
                if (!Inventory.Instance.HasGotten(itemName) && Inventory.Instance.HasUsed("birdSeed"))
                {
                    str = GetGottenHint(itemName, 1);
                    if (!HasGivenHint(str))
                    {
                        ChangeHintText(str);
                        keepGoing = false;
                    }
                }
                else
                {
                    gottenOnlyCount++;
                }
            }

            if (keepGoing)
            {
                itemName = "fish";
                // The fish hint needs all three fishing parts held, matching the tier-2 text that
                // says to combine them.
                if (!Inventory.Instance.HasGotten(itemName) && Inventory.Instance.HasGotten("fishHook") && Inventory.Instance.HasGotten("string") && Inventory.Instance.HasGotten("wormFarm"))
                {
                    str = GetGottenHint(itemName, 1);
                    if (!HasGivenHint(str))
                    {
                        ChangeHintText(str);
                        keepGoing = false;
                    }
                }
                else
                {
                    gottenOnlyCount++;
                }
            }

            if (keepGoing)
            {
                itemName = "charger";
                if (!Inventory.Instance.HasGotten(itemName) && Inventory.Instance.HasUsed("bananas"))
                {
                    str = GetGottenHint(itemName, 1);
                    if (!HasGivenHint(str))
                    {
                        ChangeHintText(str);
                        keepGoing = false;
                    }
                }
                else
                {
                    gottenOnlyCount++;
                }
            }

            if (keepGoing)
            {
                itemName = "wrench";
                if (!Inventory.Instance.HasGotten(itemName) && Inventory.Instance.HasUsed("ironKey"))
                {
                    str = GetGottenHint(itemName, 1);
                    if (!HasGivenHint(str))
                    {
                        ChangeHintText(str);
                        keepGoing = false;
                    }
                }
                else
                {
                    gottenOnlyCount++;
                }
            }

            if (keepGoing)
            {
                itemName = "metalKey";
                if (!Inventory.Instance.HasGotten(itemName) && Inventory.Instance.HasUsed("wrench"))
                {
                    str = GetGottenHint(itemName, 1);
                    if (!HasGivenHint(str))
                    {
                        ChangeHintText(str);
                        keepGoing = false;
                    }
                }
                else
                {
                    gottenOnlyCount++;
                }
            }

            if (keepGoing)
            {
                itemName = "cellPhoneWithoutBattery";
                // These log lines are diagnostic only and do not affect which hint is picked.
                Debug.Log("A");
                Debug.Log("has Gotten Cell: " + Inventory.Instance.HasGotten(itemName));
                Debug.Log("Has Used Metal Key: " + Inventory.Instance.HasUsed("metalKey"));
                if (!Inventory.Instance.HasGotten(itemName) && Inventory.Instance.HasUsed("metalKey"))
                {
                    Debug.Log("A");;
                    str = GetGottenHint(itemName, 1);
                    if (!HasGivenHint(str))
                    {
                        ChangeHintText(str);
                        keepGoing = false;
                    }
                }
                else
                {
                    gottenOnlyCount++;
                }
            }

            if (keepGoing)
            {
                itemName = "coat";
                if (!Inventory.Instance.HasGotten(itemName) && Inventory.Instance.HasUsed("metalKey"))
                {
                    str = GetGottenHint(itemName, 1);
                    if (!HasGivenHint(str))
                    {
                        ChangeHintText(str);
                        keepGoing = false;
                    }
                }
                else
                {
                    gottenOnlyCount++;
                }
            }

            if (keepGoing)
            {
                itemName = "cellPhoneBattery";
                if (!Inventory.Instance.HasGotten(itemName) && Inventory.Instance.HasUsed("fish"))
                {
                    str = GetGottenHint(itemName, 1);
                    if (!HasGivenHint(str))
                    {
                        ChangeHintText(str);
                        keepGoing = false;
                    }
                }
                else
                {
                    gottenOnlyCount++;
                }
            }

            // Tier 2 repeats the same prerequisites. Example: treat used and ironKey missing, with
            // its tier-1 text already seen. The first pass counts the other nine items as held or
            // locked, giving 9, and ironKey adds nothing, so 9 is not 10 and this pass offers the
            // ironKey tier-2 text.
            if (gottenOnlyCount != 10)
            {


                if (keepGoing)
                {
                    itemName = "treat";
                    if (!Inventory.Instance.HasGotten(itemName))
                    {
                        str = GetGottenHint(itemName, 2);
                        if (!HasGivenHint(str))
                        {
                            ChangeHintText(str);
                            keepGoing = false;
                        }
                    }
                }
                if (keepGoing)
                {
                    itemName = "ironKey";
                    if (!Inventory.Instance.HasGotten(itemName) && Inventory.Instance.HasUsed("treat"))
                    {
                        str = GetGottenHint(itemName, 2);
                        if (!HasGivenHint(str))
                        {
                            ChangeHintText(str);
                            keepGoing = false;
                        }
                    }
                }

                if (keepGoing)
                {
                    itemName = "fishHook";
                    if (!Inventory.Instance.HasGotten(itemName) && Inventory.Instance.HasUsed("birdSeed"))
                    {
                        str = GetGottenHint(itemName, 2);
                        if (!HasGivenHint(str))
                        {
                            ChangeHintText(str);
                            keepGoing = false;
                        }
                    }
                }

                if (keepGoing)
                {
                    itemName = "fish";
                    if (!Inventory.Instance.HasGotten(itemName) && Inventory.Instance.HasGotten("fishHook") && Inventory.Instance.HasGotten("string") && Inventory.Instance.HasGotten("wormFarm"))
                    {
                        str = GetGottenHint(itemName, 2);
                        if (!HasGivenHint(str))
                        {
                            ChangeHintText(str);
                            keepGoing = false;
                        }
                    }
                }

                if (keepGoing)
                {
                    itemName = "charger";
                    if (!Inventory.Instance.HasGotten(itemName) && Inventory.Instance.HasUsed("bananas"))
                    {
                        str = GetGottenHint(itemName, 2);
                        if (!HasGivenHint(str))
                        {
                            ChangeHintText(str);
                            keepGoing = false;
                        }
                    }
                }
                if (keepGoing)
                {
                    itemName = "wrench";
                    if (!Inventory.Instance.HasGotten(itemName) && Inventory.Instance.HasUsed("ironKey"))
                    {
                        str = GetGottenHint(itemName, 2);
                        if (!HasGivenHint(str))
                        {
                            ChangeHintText(str);
                            keepGoing = false;
                        }
                    }
                }

                if (keepGoing)
                {
                    itemName = "metalKey";
                    if (!Inventory.Instance.HasGotten(itemName) && Inventory.Instance.HasUsed("wrench"))
                    {
                        str = GetGottenHint(itemName, 2);
                        if (!HasGivenHint(str))
                        {
                            ChangeHintText(str);
                            keepGoing = false;
                        }
                    }
                }

                if (keepGoing)
                {
                    itemName = "cellPhoneWithoutBattery";
                    if (!Inventory.Instance.HasGotten(itemName) && Inventory.Instance.HasUsed("metalKey"))
                    {
                        str = GetGottenHint(itemName, 2);
                        if (!HasGivenHint(str))
                        {
                            ChangeHintText(str);
                            keepGoing = false;
                        }
                    }
                }

                if (keepGoing)
                {
                    itemName = "coat";
                    if (!Inventory.Instance.HasGotten(itemName) && Inventory.Instance.HasUsed("metalKey"))
                    {
                        str = GetGottenHint(itemName, 2);
                        if (!HasGivenHint(str))
                        {
                            ChangeHintText(str);
                            keepGoing = false;
                        }
                    }
                }

                if (keepGoing)
                {
                    itemName = "cellPhoneBattery";
                    if (!Inventory.Instance.HasGotten(itemName) && Inventory.Instance.HasUsed("fish"))
                    {
                        str = GetGottenHint(itemName, 2);
                        if (!HasGivenHint(str))
                        {
                            ChangeHintText(str);
                            keepGoing = false;
                        }
                    }
                }
            }


            // Records the chosen hint and wraps it if needed. If nothing was picked, the chain
            // continues to use hints for the category-two items.
            if (!keepGoing)
            {
                Debug.Log("Added: " + hintText.text);
                hintsGiven.Add(hintText.text);
                if (hintText.textRect.width > menuBackground.width - 200 * scaleFactor)
                {
                    MultiLineHint();
                }
            }
            else if (gottenOnlyCount == 10 || keepGoing)
            {
                Debug.Log("Checking Used Item Category Two");
                CheckUsedCategoryTwo();
            }
        }

        /// <summary>
        /// Fourth stage of hint selection. It offers use hints for treat, ironKey, fishHook, fish,
        /// charger, wrench, metalKey, the phone and the battery. The checks are nested differently
        /// from CheckUsedCategoryOne: an item not yet held neither counts nor produces a hint.
        /// </summary>
        private void CheckUsedCategoryTwo()
        {
            bool keepGoing = true;
            string itemName = "treat";
            string str = string.Empty;
            // Counts only items already used. A value of 9 therefore means every one of the nine
            // has been used, and only then does the chain go on to the alarm and door hints.
            int usedCount = 0;


            if (!Inventory.Instance.HasUsed(itemName))
            {
                if (Inventory.Instance.HasGotten(itemName))
                {
                    str = GetUsedHint(itemName, 1);
                    if (!HasGivenHint(str))
                    {
                        ChangeHintText(str);
                        keepGoing = false;
                    }
                }
            }
            else
            {
                usedCount++;
            }

            if (keepGoing)
            {
                itemName = "ironKey";
                if (!Inventory.Instance.HasUsed(itemName))
                {
                    if (Inventory.Instance.HasGotten(itemName))
                    {
                        str = GetUsedHint(itemName, 1);
                        if (!HasGivenHint(str))
                        {
                            ChangeHintText(str);
                            keepGoing = false;
                        }
                    }
                }
                else
                {
                    usedCount++;
                }
            }

            if (keepGoing)
            {
                itemName = "fishHook";
                if (!Inventory.Instance.HasUsed(itemName))
                {
                    if (Inventory.Instance.HasGotten(itemName))
                    {
                        str = GetUsedHint(itemName, 1);
                        if (!HasGivenHint(str))
                        {
                            ChangeHintText(str);
                            keepGoing = false;
                        }
                    }
                }
                else
                {
                    usedCount++;
                }
            }

            if (keepGoing)
            {
                itemName = "fish";
                if (!Inventory.Instance.HasUsed(itemName))
                {
                    if (Inventory.Instance.HasGotten(itemName))
                    {
                        str = GetUsedHint(itemName, 1);
                        if (!HasGivenHint(str))
                        {
                            ChangeHintText(str);
                            keepGoing = false;
                        }
                    }
                }
                else
                {
                    usedCount++;
                }
            }

            if (keepGoing)
            {
                itemName = "charger";
                if (!Inventory.Instance.HasUsed(itemName))
                {
                    if (Inventory.Instance.HasGotten(itemName))
                    {
                        str = GetUsedHint(itemName, 1);
                        if (!HasGivenHint(str))
                        {
                            ChangeHintText(str);
                            keepGoing = false;
                        }
                    }
                }
                else
                {
                    usedCount++;
                }
            }

            if (keepGoing)
            {
                itemName = "wrench";
                if (!Inventory.Instance.HasUsed(itemName))
                {
                    if (Inventory.Instance.HasGotten(itemName))
                    {
                        str = GetUsedHint(itemName, 1);
                        if (!HasGivenHint(str))
                        {
                            ChangeHintText(str);
                            keepGoing = false;
                        }
                    }
                }
                else
                {
                    usedCount++;
                }
            }

            if (keepGoing)
            {
                itemName = "metalKey";
                if (!Inventory.Instance.HasUsed(itemName))
                {
                    if (Inventory.Instance.HasGotten(itemName))
                    {
                        str = GetUsedHint(itemName, 1);
                        if (!HasGivenHint(str))
                        {
                            ChangeHintText(str);
                            keepGoing = false;
                        }
                    }
                }
                else
                {
                    usedCount++;
                }
            }

            if (keepGoing)
            {
                itemName = "cellPhoneWithoutBattery";
                if (!Inventory.Instance.HasUsed(itemName))
                {
                    if (Inventory.Instance.HasGotten(itemName))
                    {
                        // The phone hint depends on whether the battery has been used. It selects
                        // one of two pseudo-keys in GetUsedHint, so the same item gives different
                        // text depending on progress.
                        if (Inventory.Instance.HasUsed("cellPhoneBattery"))
                        {
                            str = GetUsedHint("cellPhoneAndBattery", 1);
                        }
                        else
                        {
                            str = GetUsedHint("cellPhoneAndNoBattery", 1);
                        }
                        if (!HasGivenHint(str))
                        {
                            ChangeHintText(str);
                            keepGoing = false;
                        }
                    }
                }
                else
                {
                    usedCount++;
                }
            }

            if (keepGoing)
            {
                itemName = "cellPhoneBattery";
                if (!Inventory.Instance.HasUsed(itemName))
                {
                    // The battery use hint waits until the fish has been used, the same gate that
                    // unlocks the battery's gotten hint.
                    if (Inventory.Instance.HasGotten(itemName) && Inventory.Instance.HasUsed("fish"))
                    {
                        str = GetUsedHint(itemName, 1);
                        if (!HasGivenHint(str))
                        {
                            ChangeHintText(str);
                            keepGoing = false;
                        }
                    }
                }
                else
                {
                    usedCount++;
                }
            }

            // The tier-2 pass runs only when some item is still unused. Every block needs the item
            // held and unused, and the phone and battery keep the same extra conditions as tier 1.
            if (usedCount != 9)
            {
                if (keepGoing)
                {
                    itemName = "treat";
                    if (Inventory.Instance.HasGotten(itemName) && !Inventory.Instance.HasUsed(itemName))
                    {
                        str = GetUsedHint(itemName, 2);
                        if (!HasGivenHint(str))
                        {
                            ChangeHintText(str);
                            keepGoing = false;
                        }
                    }
                }
                if (keepGoing)
                {
                    itemName = "ironKey";
                    if (Inventory.Instance.HasGotten(itemName) && !Inventory.Instance.HasUsed(itemName))
                    {
                        str = GetUsedHint(itemName, 2);
                        if (!HasGivenHint(str))
                        {
                            ChangeHintText(str);
                            keepGoing = false;
                        }
                    }
                }
                if (keepGoing)
                {
                    itemName = "fishHook";
                    if (Inventory.Instance.HasGotten(itemName) && !Inventory.Instance.HasUsed(itemName))
                    {
                        str = GetUsedHint(itemName, 2);
                        if (!HasGivenHint(str))
                        {
                            ChangeHintText(str);
                            keepGoing = false;
                        }
                    }
                }
                if (keepGoing)
                {
                    itemName = "fish";
                    if (Inventory.Instance.HasGotten(itemName) && !Inventory.Instance.HasUsed(itemName))
                    {
                        str = GetUsedHint(itemName, 2);
                        if (!HasGivenHint(str))
                        {
                            ChangeHintText(str);
                            keepGoing = false;
                        }
                    }
                }
                if (keepGoing)
                {
                    itemName = "charger";
                    if (Inventory.Instance.HasGotten(itemName) && !Inventory.Instance.HasUsed(itemName))
                    {
                        str = GetUsedHint(itemName, 2);
                        if (!HasGivenHint(str))
                        {
                            ChangeHintText(str);
                            keepGoing = false;
                        }
                    }
                }
                if (keepGoing)
                {
                    itemName = "wrench";
                    if (Inventory.Instance.HasGotten(itemName) && !Inventory.Instance.HasUsed(itemName))
                    {
                        str = GetUsedHint(itemName, 2);
                        if (!HasGivenHint(str))
                        {
                            ChangeHintText(str);
                            keepGoing = false;
                        }
                    }
                }
                if (keepGoing)
                {
                    itemName = "metalKey";
                    if (Inventory.Instance.HasGotten(itemName) && !Inventory.Instance.HasUsed(itemName))
                    {
                        str = GetUsedHint(itemName, 2);
                        if (!HasGivenHint(str))
                        {
                            ChangeHintText(str);
                            keepGoing = false;
                        }
                    }
                }
                if (keepGoing)
                {
                    itemName = "cellPhoneWithoutBattery";
                    if (Inventory.Instance.HasGotten(itemName) && !Inventory.Instance.HasUsed(itemName))
                    {
                        if (Inventory.Instance.HasUsed("cellPhoneBattery"))
                        {
                            str = GetUsedHint("cellPhoneAndBattery", 2);
                        }
                        else
                        {
                            str = GetUsedHint("cellPhoneAndNoBattery", 2);
                        }
                        if (!HasGivenHint(str))
                        {
                            ChangeHintText(str);
                            keepGoing = false;
                        }
                    }
                }
                if (keepGoing)
                {
                    itemName = "cellPhoneBattery";
                    if (Inventory.Instance.HasGotten(itemName) && !Inventory.Instance.HasUsed(itemName) && Inventory.Instance.HasUsed("fish"))
                    {
                        str = GetUsedHint(itemName, 2);
                        if (!HasGivenHint(str))
                        {
                            ChangeHintText(str);
                            keepGoing = false;
                        }
                    }
                }
            }
            if (!keepGoing)
            {
                Debug.Log("Added: " + hintText.text);
                hintsGiven.Add(hintText.text);
                if (hintText.textRect.width > menuBackground.width - 200 * scaleFactor)
                {
                    MultiLineHint();
                }
            }
            else if (usedCount == 9)
            {
                Debug.Log("Checking Alarm and Door");
                CheckAlarmAndDoor();
            }
            else if (keepGoing)
            {
                ChangeHintText("No hints at this time");
            }
        }

        /// <summary>
        /// Last stage of hint selection. While the alarm is on, it offers alarm hint 1 and then
        /// alarm hint 2. Only when the alarm is off and the door is still locked does it offer door
        /// hint 1 and then door hint 2. If every applicable text has been given, it shows "No hints
        /// at this time".
        /// </summary>
        private void CheckAlarmAndDoor()
        {
            bool keepGoing = true;
            string str = string.Empty;
            string roomCode = "alarm";

            if (Alarm.Instance.AlarmOn)
            {
                str = GetUsedHint(roomCode, 1);
                if (!HasGivenHint(str))
                {
                    ChangeHintText(str);
                    keepGoing = false;
                }
                else
                {
                    str = GetUsedHint(roomCode, 2);
                    if (!HasGivenHint(str))
                    {
                        ChangeHintText(str);
                        keepGoing = false;
                    }
                }
            }
            // The door hints are skipped while the alarm is on, even when both alarm hints have
            // already been given, so the door is only suggested after the alarm is dealt with.
            if (keepGoing == true && Door.Instance.DoorUnlocked == false && Alarm.Instance.AlarmOn == false)
            {
                roomCode = "door";
                str = GetUsedHint(roomCode, 1);
                if (!HasGivenHint(str))
                {
                    ChangeHintText(str);
                    keepGoing = false;
                }
                else
                {
                    str = GetUsedHint(roomCode, 2);
                    if (!HasGivenHint(str))
                    {
                        ChangeHintText(str);
                        keepGoing = false;
                    }
                }
            }


            if (!keepGoing)
            {
                Debug.Log("Added: " + hintText.text);
                hintsGiven.Add(hintText.text);
                if (hintText.textRect.width > menuBackground.width - 200 * scaleFactor)
                {
                    MultiLineHint();
                }
            }
            else
            {
                ChangeHintText("No hints at this time");
            }
        }

        /// <summary>
        /// Returns the tier-1 text when number is 1 and the tier-2 text for any other value. A name
        /// not covered by the switch leaves both texts empty. The returned text also serves as the
        /// hint's identity in hintsGiven, so two items sharing a text would count as one hint.
        /// </summary>
        private string GetGottenHint(string itemName, int number)
        {
            string hint1 = string.Empty;
            string hint2 = string.Empty;

            switch(itemName)
            {
                case "bananas":
                    hint1 = "That Gorilla looks hungry!";
                    hint2 = "I think I saw some bananas in the food room.";
                    break;
                case "string":
                    hint1 = "A string, a string a marvelous thing.";
                    hint2 = "I saw some string in the empty animal room.";
                    break;
                case "wormFarm":
                    hint1 = "Slimy but satisfying.";
                    hint2 = "Worms would make great bait.";
                    break;
                case "birdSeed":
                    hint1 = "Maybe I should take a break and feed the birds.";
                    hint2 = "I saw some birdseed in the food room.";
                    break;
                case "cleaningSupplies":
                    hint1 = "What do I look like, the maid?";
                    hint2 = "I saw some cleaning supplies in the storage room.";
                    break;
                case "oldHat":
                    hint1 = "A good disguise would help me make a clean getaway!";
                    hint2 = "I always thought I would look cool with a hat.";
                    break;
                case "treat":
                    hint1 = "I wonder why the Gorilla likes to play that game so much?";
                    hint2 = "Beat 10 screens on the Gorilla game to get a special treat.";
                    break;
                case "ironKey":
                    hint1 = "I wonder why that bird big didn't want to leave his nest.";
                    hint2 = "I saw something shiny in the big bird's nest.";
                    break;
                case "fishHook":
                    hint1 = "Birds are attracted to shiny things.";
                    hint2 = "I think I saw something shiny in one of the bird nests.";
                    break;
                case "fish":
                    hint1 = "Here fishy fishy fishy.";
                    hint2 = "Combine the hook, string and worm and catch a fish.";
                    break;
                case "charger":
                    hint1 = "A cave is not a bad place to hide stolen loot.";
                    hint2 = "I think the Gorilla was hiding something in his cave.";
                    break;
                case "wrench":
                    hint1 = "Tools can often come in handy.";
                    hint2 = "Get the wrench from the toolbox.";
                    break;
                case "metalKey":
                    hint1 = "I wonder what was causing the clog in the kitchen sink.";
                    hint2 = "Get the locker key that was in the drain pipe.";
                    break;
                case "cellPhoneWithoutBattery":
                    hint1 = "Maybe I should give up and call 911.";
                    hint2 = "Get the cell phone from the locker.";
                    break;
                case "coat":
                    hint1 = "It looks cold outside.";
                    hint2 = "Get the coat from the locker.";
                    break;
                case "cellPhoneBattery":
                    hint1 = "Ice melts.";
                    hint2 = "Change thermostat to hot to melt ice cubes and find cell phone battery.";
                    break;
            }

            return number == 1 ? hint1 : hint2;
        }

        /// <summary>
        /// Same table lookup for use hints. Besides inventory names, callers pass the keys
        /// cellPhoneAndBattery, cellPhoneAndNoBattery, alarm and door, which stand for progress
        /// states rather than items.
        /// </summary>
        private string GetUsedHint(string itemName, int number)
        {
            string hint1 = string.Empty; 
            string hint2 = string.Empty; 

            switch(itemName)
            {
                case "bananas":
                    hint1 = "I bet a tasty banana would lure that Gorilla out of his cave.";
                    hint2 = "Putting the bananas in the Gorilla's bowl should lure him out of his cave.";
                    break;
                case "string":
                    hint1 = "String is not very useful on its own.";
                    hint2 = "Combine the string with the hook and the worm.";
                    break;
                case "wormFarm":
                    hint1 = "This worm is not very useful on its own.";
                    hint2 = "Combine the worm with the string and the hook.";
                    break;
                case "birdSeed":
                    hint1 = "This bird seed might lure the birds out of their nests.";
                    hint2 = "Put the bird seed in the bird food bowl.";
                    break;
                case "cleaningSupplies":
                    hint1 = "I guess I'll have to clean up all the mess around here.";
                    hint2 = "Clean the mess in the empty room.";
                    break;
                case "treat":
                    hint1 = "The Gorilla looks pretty happy with his bananas, I wonder who else would want this treat?";
                    hint2 = "Put the Gorilla treat in the bird food bowl for the big bird.";
                    break;
                case "ironKey":
                    hint1 = "This key doesn't seem like it would be for a door.";
                    hint2 = "This looks like the type of key you would use on an old tool box.";
                    break;
                case "fishHook":
                    hint1 = "This hook is not much good on its own.";
                    hint2 = "Combine the hook with the worm and the string.";
                    break;
                case "fish":
                    hint1 = "Those penguins won't let me near that thermostat.";
                    hint2 = "Put the fish in the penguin pond to get access to the thermostat.";
                    break;
                case "charger":
                    hint1 = "This won't do much good unless I can find a plug.";
                    hint2 = "Plug cell phone charger into the kitchen wall outlet.";
                    break;
                case "wrench":
                    hint1 = "Now that I've got the right tool, I guess I better start tackling that list of chores.";
                    hint2 = "Use the wrench on the drain for the kitchen sink.";
                    break;
                case "metalKey":
                    hint1 = "This looks like it would open some kind of door.";
                    hint2 = "Open the locked locker with the key.";
                    break;
                case "cellPhoneBattery":
                    hint1 = "E.T. phone home.";
                    hint2 = "This is a cell phone battery, I bet there is a cell phone around here somewhere.";
                    break;
                case "cellPhoneAndBattery":
                    hint1 = "This cell phone needs more power!";
                    hint2 = "Put the battery in the cell phone and charge the cell phone in the charger.";
                    break;
               case "cellPhoneAndNoBattery":
                    hint1 = "This cell phone has no battery.";
                    hint2 = "Combine the cell phone battery with the cell phone and connect to the charger.";
                    break;
                case "alarm":
                    hint1 = "1 800 FLOWERS (356-9377)";
                    hint2 = "Translate Freedom to numbers using the cell phone ABC = 2, DEF = 3, etc.";
                    break;
                case "door":
                    hint1 = "Don't forget to return your missed calls, after you set the alarm.";
                    hint2 = "(999) 999-9999 = 10 digits, but don't forget to set the alarm first.";
                    break;
            }

            return number == 1 ? hint1 : hint2;
        }

        /// <summary>
        /// Linear scan using string equality, which is exact and case-sensitive. The flag stays
        /// true after the first match, and the loop still runs to the end of the list.
        /// </summary>
        private bool HasGivenHint(string hint)
        {
            bool alreadyGiven = false;
            for (int hintCounter = 0; hintCounter < hintsGiven.Count; hintCounter++)
            {
                if (alreadyGiven == false)
                {
                    if (hintsGiven[hintCounter] == hint)
                    {
                        alreadyGiven = true;
                    }
                }
            }

            return alreadyGiven;
        }

        /// <summary>
        /// Shows the item's tier-1 text if it is unseen, otherwise the tier-2 text. It returns true
        /// only when both are already in hintsGiven. Unlike the Check methods, it does not add the
        /// shown text to hintsGiven.
        /// </summary>
        private bool EvaluateHasGottenItemHint(string itemName)
        {
            bool keepGoing = false;
            string hint1 = string.Empty;
            string hint2 = string.Empty;

            switch(itemName)
            {
                case "bananas":
                    hint1 = "That Gorilla looks hungry!";
                    hint2 = "I think I saw some bananas in the food room.";
                    break;
                case "string":
                    hint1 = "A string, a string a marvelous thing.";
                    hint2 = "I saw some string in the empty room.";
                    break;
                case "wormFarm":
                    hint1 = "Slimy but satisfying.";
                    hint2 = "Worms would make great bait.";
                    break;
                case "birdSeed":
                    hint1 = "Maybe I should take a break and feed the birds.";
                    hint2 = "I saw some birdseed in the food room.";
                    break;
                case "cleaningSupplies":
                    hint1 = "What do I look like, the maid?";
                    hint2 = "I saw some cleaning supplies in the storage room.";
                    break;
                case "oldHat":
                    hint1 = "A good disguise would help me make a clean getaway!";
                    hint2 = "I always thought I would look cool with a hat.";
                    break;
                case "treat":
                    hint1 = "I wonder why the Gorilla likes to play that game so much?";
                    hint2 = "Beat 10 screens on the Gorilla game to get a special treat.";
                    break;
                case "ironKey":
                    hint1 = "I wonder why that bird big didn't want to leave his nest.";
                    hint2 = "I saw something shiny in the big bird's nest.";
                    break;
                case "fishHook":
                    hint1 = "Birds are attracted to shiny things.";
                    hint2 = "I think I saw something shiny in one of the bird nests.";
                    break;
                case "fish":
                    hint1 = "Here fishy fishy fishy.";
                    hint2 = "Combine the hook, string and worm and catch a fish.";
                    break;
                case "charger":
                    hint1 = "A cave is not a bad place to hide stolen loot.";
                    hint2 = "I think the Gorilla was hiding something in his cave.";
                    break;
                case "wrench":
                    hint1 = "Tools can often come in handy.";
                    hint2 = "Get the wrench from the toolbox.";
                    break;
                case "metalKey":
                    hint1 = "I wonder what was causing the clog in the kitchen sink.";
                    hint2 = "Get the locker key that was in the drain pipe.";
                    break;
                case "cellPhone":
                    hint1 = "Maybe I should give up and call 911.";
                    hint2 = "Get the cell phone from the locker.";
                    break;
                case "coat":
                    hint1 = "It looks cold outside.";
                    hint2 = "Get the coat from the locker.";
                    break;
                case "cellPhoneBattery":
                    hint1 = "Ice melts.";
                    hint2 = "Change thermostat to hot to melt ice cubes and find cell phone battery.";
                    break;
            }

            // Tier 1 always takes priority over tier 2, the same order the Check methods follow
            // with their two passes.
            if (!HasGivenHint(hint1))
            {
                ChangeHintText(hint1);
            }
            else if (!HasGivenHint(hint2))
            {
                ChangeHintText(hint2);
            }
            else
            {
                Debug.Log("Has not gotten item: " + itemName);
                keepGoing = true;
            }
            return keepGoing;
        }

        /// <summary>
        /// Works like EvaluateHasGottenItemHint but with the use-hint texts. It logs the item name,
        /// returns true only when both texts are already given, and does not record the text it
        /// shows.
        /// </summary>
        private bool EvaluateHasUsedItemHint(string itemName)
        {
            bool keepGoing = false;
            string hint1 = string.Empty;
            string hint2 = string.Empty;

            Debug.Log("Evaluating: " + itemName);
            switch (itemName)
            {
                case "bananas":
                    hint1 = "I bet a tasty banana would lure that Gorilla out of his cave.";
                    hint2 = "Putting the bananas in the Gorilla's bowl should lure him out of his cave.";
                    break;
                case "string":
                    hint1 = "String is not very useful on its own.";
                    hint2 = "Combine the string with the hook and the worm.";
                    break;
                case "wormFarm":
                    hint1 = "This worm is not very useful on its own.";
                    hint2 = "Combine the worm with the string and the hook.";
                    break;
                case "birdSeed":
                    hint1 = "This bird seed might lure the birds out of their nests.";
                    hint2 = "Put the bird seed in the bird food bowl.";
                    break;
                case "cleaningSupplies":
                    hint1 = "I guess I'll have to clean up all the mess around here.";
                    hint2 = "Clean the mess in the empty room.";
                    break;
                case "treat":
                    hint1 = "The Gorilla looks pretty happy with his bananas, I wonder who else would want this treat?";
                    hint2 = "Put the Gorilla treat in the bird food bowl for the big bird.";
                    break;
                case "ironKey":
                    hint1 = "This key doesn't seem like it would be for a door.";
                    hint2 = "This looks like the type of key you would use on an old tool box.";
                    break;
                case "fishHook":
                    hint1 = "This hook is not much good on its own.";
                    hint2 = "Combine the hook with the worm and the string.";
                    break;
                case "fish":
                    hint1 = "Those penguins won't let me near that thermostat.";
                    hint2 = "Put the fish in the penguin pond to get access to the thermostat.";
                    break;
                case "charger":
                    hint1 = "This won't do much good unless I can find a plug.";
                    hint2 = "Plug cell phone charger into the kitchen wall outlet.";
                    break;
                case "wrench":
                    hint1 = "Now that I've got the right tool, I guess I better start tackling that list of chores.";
                    hint2 = "Use the wrench on the drain for the kitchen sink.";
                    break;
                case "metalKey":
                    hint1 = "This looks like it would open some kind of door.";
                    hint2 = "Open the locked locker with the key.";
                    break;
                case "cellPhoneBattery":
                    hint1 = "E.T. phone home.";
                    hint2 = "This is a cell phone battery, I bet there is a cell phone around here somewhere.";
                    break;
            }

            // Tries tier 1 and then tier 2. A true return tells the caller that this item has
            // nothing left to offer.
            if (!HasGivenHint(hint1))
            {
                ChangeHintText(hint1);
            }
            else if (!HasGivenHint(hint2))
            {
                ChangeHintText(hint2);
            }
            else
            {
                Debug.Log("Has Not Used: " + itemName);
                keepGoing = true;
            }
            return keepGoing;
        }


        #endregion


    }


}
