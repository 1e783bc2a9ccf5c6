/*
 * Pages through the hints already given, one at a time, from HintManager.HintsGiven. The hint is
 * shown when the screen is added and again after each arrow press; the arrows move an index that
 * stays within the list's bounds. Buttons respond only between Enable and Disable, and the back
 * button calls GameManager.ClosePastHints. A hint wider than the menu background allows is split
 * into two lines at a space.
 */
using System;
using UnityEngine;
using Assets.Scripts.Utilities;

namespace Assets.Scripts.Screens
{
    class PastHintsScreen : FContainer
    {
        private const String fontName = "Dimbo72";
        private FSprite blackBackground;
        private FSprite menuBackground;
        private FButton backButton;
        private FLabel hint;
        private FButton rightArrow;
        private FButton leftArrow;

        private float scaleFactor;
        private float padding;

        /// <summary>
        /// Never reset after construction, so reopening the same screen shows the last hint viewed.
        /// </summary>
        private int indexBeingShown = 0;

        public PastHintsScreen()
        {
            scaleFactor = Helper.Instance.ScaleFactor;
            padding = 30 * scaleFactor;

            blackBackground = new FSprite("BlackBackground.png");
            blackBackground.width = Futile.screen.width;
            blackBackground.height = Futile.screen.height;
            blackBackground.alpha = 0.9f;
            AddChild(blackBackground);

            menuBackground = new FSprite("MenuBackground.png");
            menuBackground.scale *= scaleFactor;
            AddChild(menuBackground);

            hint = new FLabel(fontName, string.Empty);
            hint.scale *= scaleFactor;
            AddChild(hint);

            rightArrow = new FButton("RightArrowUp.png", "RightArrowDown.png");
            rightArrow.scale *= scaleFactor;
            rightArrow.x = 100 * scaleFactor;
            AddChild(rightArrow);

            leftArrow = new FButton("LeftArrowUp.png", "LeftArrowDown.png");
            leftArrow.scale *= scaleFactor;
            leftArrow.x = -(100 * scaleFactor);
            AddChild(leftArrow);

            backButton = new FButton("BackButtonUp.png", "BackButtonDown.png");
            backButton.scale *= scaleFactor;
            backButton.y = -(200 * scaleFactor);
            AddChild(backButton);
        }

        public override void HandleAddedToContainer(FContainer container)
        {
            base.HandleAddedToContainer(container);

            ShowHint();
        }

        /// <summary>
        /// Each Enable adds the handlers again, so calling it twice without Disable makes every
        /// release run its handler twice.
        /// </summary>
        public void Enable()
        {
            backButton.SignalRelease += BackButtonReleased;
            rightArrow.SignalRelease += RightArrowReleased;
            leftArrow.SignalRelease += LeftArrowReleased;
        }

        public void Disable()
        {
            backButton.SignalRelease -= BackButtonReleased;
            rightArrow.SignalRelease -= RightArrowReleased;
            leftArrow.SignalRelease -= LeftArrowReleased;
        }

        #region button callbacks
        private void BackButtonReleased(FButton button)
        {
            GameManager.Instance.ClosePastHints();
        }

        private void RightArrowReleased(FButton button)
        {
            NextHint();
            ShowHint();
        }

        private void LeftArrowReleased(FButton button)
        {
            PreviousHint();
            ShowHint();
        }
        #endregion

        private void NextHint()
        {
            // Keeps the index at or below the last position. With 3 hints it stops at 2.
            if (this.indexBeingShown < HintManager.Instance.HintsGiven.Count - 1)
            {
                this.indexBeingShown++;
            }
        }

        private void PreviousHint()
        {
            // Keeps the index from going below 0.
            if (this.indexBeingShown > 0)
            {
                this.indexBeingShown--;
            }
        }

        /// <summary>
        /// Expects at least one entry in HintsGiven, since the current index is read directly.
        /// </summary>
        private void ShowHint()
        {
            this.hint.text = HintManager.Instance.HintsGiven[this.indexBeingShown];

            // Text wider than the background minus 200 scaled units is wrapped before positioning,
            // so the height used below includes both lines.
            if (this.hint.textRect.width > menuBackground.width - (200 * scaleFactor))
            {
                MultiLineHint();
            }

            hint.x = 0;
            // Places the label's bottom edge 90 × scaleFactor above centre. With scaleFactor 1 and
            // a text height of 40, y = 20 + 90 = 110.
            hint.y = (this.hint.textRect.height / 2) + (padding * 3);

            Debug.Log(this.hint.textRect.width);
        }

        /// <summary>
        /// Splits at the first space at or after the middle character. For "find the key now"
        /// (length 16), the search starts at index 8, which is a space. The result is "find the\n
        /// key now", with the space kept at the start of the second line. If no space follows the
        /// middle, the text stays on one line.
        /// </summary>
        private void MultiLineHint()
        {
            bool bSplit = false;

            for (var i = this.hint.text.Length / 2; i < this.hint.text.Length; i++)
            {
                // bSplit stops any further split once one newline has been inserted.
                if (!bSplit && this.hint.text[i] == ' ')
                {
                    var firstHalf = this.hint.text.Substring(0, i);
                    var secondHalf = this.hint.text.Substring(i, this.hint.text.Length - i);

                    this.hint.text = firstHalf + "\n" + secondHalf;
                    bSplit = true;
                }
            }
        }
    }
}
