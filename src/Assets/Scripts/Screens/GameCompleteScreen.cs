/*
 * Shows a full-screen black backdrop with the end image. While the screen is in a container, it
 * listens for touches: being added stops the room loop, fades out the current music and starts
 * another track, and being removed unregisters the touch target. Each touch that ends calls
 * GameManager.ToCredits.
 */
using UnityEngine;
using Assets.Scripts.Utilities;

namespace Assets.Scripts.Screens
{
    class GameCompleteScreen : FContainer, FMultiTouchableInterface
    {
        private FSprite blackBackground;
        private FSprite endImage;

        public GameCompleteScreen()
        {
            blackBackground = new FSprite("BlackBackground.png");
            blackBackground.width = Futile.screen.width;
            blackBackground.height = Futile.screen.height;
            AddChild(blackBackground);

            endImage = new FSprite("EndScreen.png");
            endImage.scale *= Helper.Instance.ScaleFactor;
            AddChild(endImage);
        }

        /// <summary>
        /// The base call runs before registration, so the container setup is done before touches
        /// can arrive.
        /// </summary>
        public override void HandleAddedToContainer(FContainer container)
        {
            base.HandleAddedToContainer(container);

            SoundManager.Instance.StopRoomLoop();

            Futile.touchManager.AddMultiTouchTarget(this);

            SoundManager.Instance.FadeMusicOut();
            SoundManager.Instance.PlayMusic("Pensive_8bit", true, 0.4f);
        }

        /// <summary>
        /// Unregistering here keeps the screen from receiving touches after it is detached.
        /// </summary>
        public override void HandleRemovedFromContainer()
        {
            base.HandleRemovedFromContainer();

            Futile.touchManager.RemoveMultiTouchTarget(this);
        }

        public void HandleMultiTouch(FTouch[] touches)
        {
            // Every ended touch in the batch calls ToCredits, so two fingers lifting in the same
            // frame call it twice.
            foreach (FTouch touch in touches)
            {
                if (touch.phase == TouchPhase.Ended)
                {
                    GameManager.Instance.ToCredits();
                }
            }
        }
    }
}
