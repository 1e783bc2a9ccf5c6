/*
 * Builds a full-screen settings overlay: a dimmed backdrop, a panel, a header, a mute toggle
 * beside its label, and the restore, back and restart buttons stacked downward, all sized by the
 * shared scale factor. The constructor only lays things out; Open attaches the four button
 * handlers. Close and Restart each detach all four handlers before handing control to GameManager,
 * so Open has to be called every time the page is shown. The mute state is kept locally and pushed
 * to SoundManager on every toggle.
 */
using Assets.Scripts.Utilities;
using UnityEngine;

namespace Assets.Scripts.Entities
{
    class SettingsPage : FContainer
    {
        private FSprite blackBackground;
        private FSprite menuBackground;

        private FLabel settingsHeader;
        private FLabel restartWarning;
        private FLabel muteText;

        private FButton backButton;
        private FButton restartButton;
        private FButton muteButton;
        private FButton restoreButton;

        private bool bMuted = false;

        private float scaleFactor;
        private float padding;

        public SettingsPage() : base()
        {
            scaleFactor = Helper.Instance.ScaleFactor;
            // The base gap between rows, scaled. For example, a scale factor of 2 gives a padding
            // of 60.
            padding = 30 * scaleFactor;

            blackBackground = new FSprite("BlackBackground.png");
            blackBackground.width = Futile.screen.width;
            blackBackground.height = Futile.screen.height;
            blackBackground.alpha = 0.90f;
            AddChild(blackBackground);

            menuBackground = new FSprite("MenuBackground.png");
            menuBackground.scale *= scaleFactor;
            AddChild(menuBackground);

            
            settingsHeader = new FLabel("Dimbo72", "SETTINGS");
            settingsHeader.scale *= scaleFactor;
            settingsHeader.y = 250 * scaleFactor;
            AddChild(settingsHeader);


            muteText = new FLabel("Dimbo72", "MUTE SOUND");
            muteText.scale *= scaleFactor;

            muteButton = new FButton("MuteButtonOff.png");
            muteButton.scale *= scaleFactor;

            restoreButton = new FButton("RestorePurchasesButtonUp.png", "RestorePurchasesButtonDown.png");
            restoreButton.scale *= scaleFactor;

            // Puts the mute row above the center: half the label's scaled height plus three
            // paddings. With a height of 40, a factor of 1 and a padding of 30, that gives 20 + 90
            // = 110.
            muteText.y =  ((muteText.textRect.height / 2) * scaleFactor + (padding * 3));

            AddChild(muteText);

            // Places the button to the right of the label: half the label width, plus half the
            // button width, plus two paddings past the label's x.
            muteButton.x = muteText.x + ((muteText.textRect.width / 2) * scaleFactor) + ((muteButton.hitRect.width / 2) * scaleFactor) + (padding * 2); 
            muteButton.y = muteText.y;            

            AddChild(muteButton);

            // The restore button sits below the mute row: half the label height plus three
            // paddings under the label's y.
            restoreButton.y = muteText.y - ((muteText.textRect.height / 2) * scaleFactor) - padding * 3;
            AddChild(restoreButton);

            backButton = new FButton("BackButtonUp.png", "BackButtonDown.png");
            backButton.scale *= scaleFactor;
            // Each button below is placed from the one above it: half the upper button's height,
            // half its own height, then three paddings for back and a single padding for restart.
            backButton.y = restoreButton.y - (restoreButton.hitRect.height / 2) * scaleFactor - (backButton.hitRect.height / 2) * scaleFactor - padding * 3;
            AddChild(backButton);

            restartButton = new FButton("RestartButtonUp.png", "RestartButtonDown.png");
            restartButton.scale *= scaleFactor;
            restartButton.y = backButton.y - ((backButton.hitRect.height / 2) * scaleFactor) - (restartButton.hitRect.height / 2) * scaleFactor - padding;
            AddChild(restartButton);
        }
        
        /// <summary>
        /// Every subscription made here is removed in Close or Restart, so each Open should be
        /// matched by one of them.
        /// </summary>
        public void Open()
        {
            backButton.SignalRelease += Close;
            restartButton.SignalRelease += Restart;
            muteButton.SignalRelease += MuteButtonPressed;
            restoreButton.SignalRelease += RestoreButtonPressed;
        }

        private void RestoreButtonPressed(FButton button)
        {
            GameManager.Instance.RestorePurchases();
        }

        private void Close(FButton button)
        {
            backButton.SignalRelease -= Close;
            restartButton.SignalRelease -= Restart;
            muteButton.SignalRelease -= MuteButtonPressed;
            restoreButton.SignalRelease -= RestoreButtonPressed;

            GameManager.Instance.CloseSettings();
        }

        private void MuteButtonPressed(FButton button)
        {
            // bMuted starts false, so the first press mutes. The SetElements call then swaps the
            // button's images to show the new state.
            bMuted = !bMuted;

            SoundManager.Instance.MuteSound(bMuted);

            if (bMuted)
            {
                muteButton.SetElements("MuteButtonOn.png", "MuteButtonOff.png", "MuteButtonOn.png");
            }
            else
            {
                muteButton.SetElements("MuteButtonOff.png", "MuteButtonOn.png", "MuteButtonOff.png");
            }
        }

        /// <summary>
        /// Settings are closed and every handler is detached before HardReset runs.
        /// </summary>
        private void Restart(FButton button)
        {
            GameManager.Instance.CloseSettings();

            restartButton.SignalRelease -= Restart;
            muteButton.SignalRelease -= MuteButtonPressed;
            backButton.SignalRelease -= Close;
            restoreButton.SignalRelease -= RestoreButtonPressed;

            GameManager.Instance.HardReset();
        } 
    }
}
