/*
 * Fades a logo over black in and out, then hands off to the title screen. After being added, it
 * waits 0.5 s, fades in over 1 s, holds for 2 s, fades out over 1 s and calls ToTitleScreen.
 */
using Assets.Scripts.Utilities;

namespace Assets.Scripts.Screens
{
    class LogoScreen : FContainer
    {
        private FSprite blackBackground;
        private FSprite logo;

        public LogoScreen()
        {
            // Starts transparent so the first tween fades the whole screen in from nothing.
            alpha = 0;

            blackBackground = new FSprite("BlackBackground.png");
            blackBackground.width = Futile.screen.width;
            blackBackground.height = Futile.screen.height;
            AddChild(blackBackground);

            logo = new FSprite("TalneVoLogo.png");
            logo.scale *= Helper.Instance.ScaleFactor;
            AddChild(logo);
        }

        public override void HandleAddedToContainer(FContainer container)
        {
            base.HandleAddedToContainer(container);

            TweenConfig config = new TweenConfig().floatProp("alpha", 1, false).onComplete(FadedIn).setDelay(0.5f);
            // The tween starts only when the screen is added, not when it is constructed.
            Go.to(this, 1f, config);
        }

        private void FadedIn(AbstractTween obj)
        {
            TweenConfig config = new TweenConfig().floatProp("alpha", 0, false).onComplete(FadedOut).setDelay(2);
            Go.to(this, 1f, config);
        }

        /// <summary>
        /// The last link of the chain; the title screen is requested only after the fade-out
        /// completes.
        /// </summary>
        private void FadedOut(AbstractTween obj)
        {
            GameManager.Instance.ToTitleScreen();
        }
    }
}
