/*
 * Shows the title image, starts the music and fades the screen in from transparent when it is
 * added. The start button is added and wired only after the fade completes; releasing it unhooks
 * itself and calls GameManager.LaunchGame.
 */
using Assets.Scripts.Utilities;

namespace Assets.Scripts.Screens
{
    class TitleScreen : FContainer
    {
        private FSprite background;
        private FButton startButton;

        public TitleScreen()
        {
            background = new FSprite("TitleScreen.png");
            background.scale *= Helper.Instance.ScaleFactor;
            AddChild(background);

            this.startButton = new FButton("StartButtonUp.png", "StartButtonDown.png");
            this.startButton.scale *= Helper.Instance.ScaleFactor;
            // Places the button 100 scaled units above the bottom edge. With halfHeight 384 and
            // scale 1, y = -284.
            this.startButton.y = -Futile.screen.halfHeight + 100 * Helper.Instance.ScaleFactor;

            // The button is not parented here; FadedIn adds it, so it cannot be pressed during the
            // fade.
            alpha = 0;
        }

        public override void HandleAddedToContainer(FContainer container)
        {
            base.HandleAddedToContainer(container);

            SoundManager.Instance.PlayMusic("FunMusic_3", true, 0.4f);

            TweenConfig config = new TweenConfig().floatProp("alpha", 1, false);
            Go.to(this, 1f, config.onComplete(FadedIn));
        }

        private void FadedIn(AbstractTween obj)
        {
            this.startButton.SignalRelease += StartButtonReleased;
            AddChild(this.startButton);
        }

        #region button callbacks
        private void StartButtonReleased(FButton button)
        {
            // Unhooking first means later releases no longer reach this handler, so the launch
            // runs only once.
            this.startButton.SignalRelease -= StartButtonReleased;
            GameManager.Instance.LaunchGame();
        }
        #endregion
    }
}
