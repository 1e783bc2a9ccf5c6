/*
 * Builds the demo's closing sequence and runs it as a chain of tweens, where each tween's
 * onComplete starts the next step. The scene is built from root containers: a black background, an
 * images container holding three depth layers, and containers for text, postcards and the
 * thank-you label. Construction ends by calling Start, so the sequence begins at once. The images
 * zoom in, the penguin plays its animation and a caption fades in. Then the images fade out and
 * three postcards drop in one after another, each with a screen shake and a caption, before the
 * thank-you label appears. Update must be called every frame for the penguin animation to advance.
 */
using UnityEngine;
using Assets.Scripts.Entities;
using Assets.Scripts.Utilities;

namespace Assets.Scripts.Screens
{
    class DemoEndScreen : FContainer
    {
        /// <summary>
        /// Children of imagesContainer, so tweening that container's alpha or scale moves the whole
        /// scene together. The penguin sits between background and foreground, and its hands sit
        /// above the foreground.
        /// </summary>
        private FContainer bottomLayer;
        private FContainer middleLayer;
        private FContainer topLayer;

        /// <summary>
        /// Root-level containers; the order they are added in InitLayers sets their draw order.
        /// </summary>
        private FContainer imagesContainer;
        private FContainer textContainer;
        private FContainer postcardContainer;
        private FContainer thanksContainer;

        private FSprite blackBackground;
        private FSprite background;
        private FSprite foreground;

        private AnimatedSprite penguin;
        private FSprite penguinHands;

        private FSprite birdPostcard;
        private FSprite penguinPostcard;
        private FSprite thermostatPostcard;

        private FLabel penguinLabel;
        private FLabel postcardLabelOne;
        private FLabel postcardLabelTwo;
        private FLabel postcardLabelThree;
        private FLabel thanksLabel;

        private TweenConfig fadeInTween;
        private TweenConfig fadeOutTween;

        /// <summary>
        /// Replaced by Helper's factor in the constructor; every offset and scale below is
        /// multiplied by it.
        /// </summary>
        private float scaleFactor = 1f;

        public DemoEndScreen()
        {
            scaleFactor = Helper.Instance.ScaleFactor;

            // Configs shared by several later tweens that only set the target alpha.
            fadeInTween = new TweenConfig().floatProp("alpha", 1, false);
            fadeOutTween = new TweenConfig().floatProp("alpha", 0, false);

            // Added before InitLayers so it is drawn beneath every container.
            blackBackground = new FSprite("BlackBackground.png");
            AddChild(blackBackground);

            // Must run before the layers are filled below, or bottomLayer, middleLayer and
            // topLayer would still be null.
            InitLayers();

            background = new FSprite("demo_background.png");
            bottomLayer.AddChild(background);

            penguin = new AnimatedSprite("penguin", "penguin-cry-", 48, 14, false);
            penguin.x = -2 * scaleFactor;
            penguin.y = -100 * scaleFactor;
            middleLayer.AddChild(penguin);

            foreground = new FSprite("demo_foreground.png");
            topLayer.AddChild(foreground);

            penguinHands = new FSprite("penguinHands.png");
            // Sits 15 scaled units above the penguin's y of -100, so the hands line up over the
            // crying body.
            penguinHands.y = -85 * scaleFactor;
            topLayer.AddChild(penguinHands);

            // InitPostcards must come first, because InitLabels reads each postcard's x and width
            // to place its caption.
            InitPostcards();
            InitLabels();

            // Starting values for Start's tweens, which raise alpha to 1 and scale to 1.25 ×
            // scaleFactor.
            imagesContainer.scale = 0.45f * scaleFactor;
            imagesContainer.alpha = 0.25f;

            Start();
        }

        /// <summary>
        /// Adding order means images draw lowest, then text, postcards and thanks on top. The three
        /// layers are stacked back to front inside imagesContainer.
        /// </summary>
        private void InitLayers()
        {
            imagesContainer = new FContainer();
            AddChild(imagesContainer);

            textContainer = new FContainer();
            AddChild(textContainer);

            postcardContainer = new FContainer();
            AddChild(postcardContainer);

            thanksContainer = new FContainer();
            AddChild(thanksContainer);

            bottomLayer = new FContainer();
            imagesContainer.AddChild(bottomLayer);

            middleLayer = new FContainer();
            imagesContainer.AddChild(middleLayer);

            topLayer = new FContainer();
            imagesContainer.AddChild(topLayer);
        }

        /// <summary>
        /// Each postcard caption sits beside its card, separated by padding. For the bird card at x
        /// = -250s, the label centre is -250s + cardWidth/2 + labelWidth/2 + 25s, which puts the
        /// label's left edge 25s right of the card. The y values 250, 0 and -250 match the drop
        /// targets in the Drop methods.
        /// </summary>
        private void InitLabels()
        {
            float padding = 25 * scaleFactor;

            penguinLabel = new FLabel("Dimbo72", "Only you can free the animals within.");
            // Kept invisible until ShowPenguinLabel fades it in.
            penguinLabel.alpha = 0;
            penguinLabel.y = 225 * scaleFactor;
            textContainer.AddChild(penguinLabel);

            postcardLabelOne = new FLabel("Dimbo72", "HIDDEN OBJECTS");
            postcardLabelOne.x = birdPostcard.x + (birdPostcard.width/2) + (postcardLabelOne.textRect.width/2) + padding;
            postcardLabelOne.y = 250 * scaleFactor;

            postcardLabelTwo = new FLabel("Dimbo72", "Plenty of Rooms\nto Explore");
            // The penguin card lies on the right side, so its caption is placed to the left by
            // subtracting the offsets.
            postcardLabelTwo.x = penguinPostcard.x - (penguinPostcard.width/2) - (postcardLabelTwo.textRect.width/2) - padding;
            postcardLabelTwo.y = 0 * scaleFactor;

            postcardLabelThree = new FLabel("Dimbo72", "Challenging Puzzles");
            postcardLabelThree.x = thermostatPostcard.x + (thermostatPostcard.width/2) + (postcardLabelThree.textRect.width/2) + padding;
            postcardLabelThree.y = -250 * scaleFactor;

            // Not parented until ShowThanks, so it stays off screen until then.
            thanksLabel = new FLabel("Dimbo72", "Thanks for your support!\nLook out for the full game soon!");
        }

        /// <summary>
        /// Cards start with y = halfHeight + their own height, which puts them above the visible
        /// area. They are not added to postcardContainer until AddPostcards.
        /// </summary>
        private void InitPostcards()
        {
            birdPostcard = new FSprite("birdPostcard.jpg");
            // A rotation of 350 tilts the card the opposite way from the penguin card's 10.
            birdPostcard.rotation = 350;
            birdPostcard.scale = 0.8f * scaleFactor;
            birdPostcard.x = -250 * scaleFactor;
            birdPostcard.y = Futile.screen.halfHeight + birdPostcard.height;

            penguinPostcard = new FSprite("penguinPostcard.jpg");
            penguinPostcard.rotation = 10;
            penguinPostcard.scale = 0.8f * scaleFactor;
            penguinPostcard.x = 300 * scaleFactor;
            penguinPostcard.y = Futile.screen.halfHeight + penguinPostcard.height;

            thermostatPostcard = new FSprite("thermostatPostcard.png");
            thermostatPostcard.rotation = 350;
            thermostatPostcard.scale = 0.8f * scaleFactor;
            thermostatPostcard.x = -275 * scaleFactor;
            thermostatPostcard.y = Futile.screen.halfHeight + thermostatPostcard.height;
        }

        /// <summary>
        /// Both tweens run at once on imagesContainer. Alpha reaches 1 after 0.5 s, and the BackIn
        /// scale tween lasts 1.5 s. Only the scale tween's completion moves the sequence on.
        /// </summary>
        private void Start()
        {
            Go.to(this.imagesContainer, 0.5f, fadeInTween);
            Go.to(this.imagesContainer, 1.5f, new TweenConfig().floatProp("scale", 1.25f * scaleFactor, false).setEaseType(EaseType.BackIn).onComplete(ImageScaled));
        }

        /// <summary>
        /// Runs once the zoom ends: the penguin animation is played, then its caption is faded in.
        /// </summary>
        private void ImageScaled(AbstractTween obj)
        {
            penguin.PlayAndStop(false);
            ShowPenguinLabel();
        }

        private void ShowPenguinLabel()
        {
            // This parameterless overload is for the penguin caption;
            // ShowPenguinLabel(AbstractTween) handles the second postcard.
            Go.to(this.penguinLabel, 0.35f, fadeInTween.onComplete(StartPenguinFadeDelay));
        }

        private void StartPenguinFadeDelay(AbstractTween obj)
        {
            // Images and text both fade out, but only the text fade's completion continues the
            // chain, by calling AddPostcards.
            Go.to(imagesContainer, 0.25f, fadeOutTween.setDelay(1.5f).setDelay(4.5f));
            Go.to(textContainer, 0.25f, fadeOutTween.setDelay(1.5f).onComplete(AddPostcards).setDelay(4.5f));
        }

        /// <summary>
        /// Cards are added in the order bird, penguin, thermostat, so later cards draw above
        /// earlier ones. Captions are set to alpha 0 so they can fade in after each card lands.
        /// </summary>
        private void AddPostcards(AbstractTween obj)
        {
            postcardContainer.AddChild(birdPostcard);
            postcardContainer.AddChild(penguinPostcard);
            postcardContainer.AddChild(thermostatPostcard);

            postcardLabelOne.alpha = 0;
            postcardContainer.AddChild(postcardLabelOne);

            postcardLabelTwo.alpha = 0;
            postcardContainer.AddChild(postcardLabelTwo);

            postcardLabelThree.alpha = 0;
            postcardContainer.AddChild(postcardLabelThree);

            TransitionBirdPostcard();
        }

        /// <summary>
        /// First stage of each card: it moves to 150 scaled units above the top edge while scaling
        /// to 1. DropBirdPostcard then brings it down to 250s at scale 0.35s.
        /// </summary>
        private void TransitionBirdPostcard()
        {
            Go.to(birdPostcard, 0.4f, new TweenConfig().floatProp("y", Futile.screen.halfHeight + 150 * scaleFactor, false).floatProp("scale", 1, false).onComplete(DropBirdPostcard));
        }

        private void DropBirdPostcard(AbstractTween obj)
        {
            Go.to(birdPostcard, 0.35f, new TweenConfig().floatProp("y", 250 * scaleFactor, false).floatProp("scale", 0.35f * scaleFactor, false).onComplete(ShowBirdLabel));
        }

        private void ShowBirdLabel(AbstractTween obj)
        {
            // Shakes the screen on landing. The caption's fade completion starts the next card.
            GameManager.Instance.ShakeScreen(4);
            Go.to(postcardLabelOne, 0.25f, fadeInTween.onComplete(TransitionPenguinPostcard));
        }

        private void TransitionPenguinPostcard(AbstractTween obj)
        {
            // Brings this card in front of the cards already in the container before it flies in,
            // after a 0.75 s pause.
            penguinPostcard.MoveToFront();
            Go.to(penguinPostcard, 0.4f, new TweenConfig().floatProp("y", Futile.screen.halfHeight + 150 * scaleFactor, false).floatProp("scale", 1, false).onComplete(DropPenguinPostcard).setDelay(0.75f));
        }

        private void DropPenguinPostcard(AbstractTween obj)
        {
            Go.to(penguinPostcard, 0.35f, new TweenConfig().floatProp("y", 0 * scaleFactor, false).floatProp("scale", 0.35f * scaleFactor, false).onComplete(ShowPenguinLabel));
        }

        /// <summary>
        /// Overload reached from DropPenguinPostcard; its completion starts the thermostat card.
        /// </summary>
        private void ShowPenguinLabel(AbstractTween obj)
        {
            GameManager.Instance.ShakeScreen(4);
            Go.to(postcardLabelTwo, 0.35f, fadeInTween.onComplete(TransitionThermostatPostcard));
        }

        private void TransitionThermostatPostcard(AbstractTween obj)
        {
            thermostatPostcard.MoveToFront();
            Go.to(thermostatPostcard, 0.4f, new TweenConfig().floatProp("y", Futile.screen.halfHeight + 150 * scaleFactor, false).floatProp("scale", 1, false).onComplete(DropThermostatPostcard).setDelay(0.75f));
        }

        private void DropThermostatPostcard(AbstractTween obj)
        {
            // Lands at -250s, the y of postcardLabelThree.
            Go.to(thermostatPostcard, 0.35f, new TweenConfig().floatProp("y", -250 * scaleFactor, false).floatProp("scale", 0.35f * scaleFactor, false).onComplete(ShowThermostatLabel));
        }

        private void ShowThermostatLabel(AbstractTween obj)
        {
            GameManager.Instance.ShakeScreen(4);
            Go.to(postcardLabelThree, 0.35f, fadeInTween.onComplete(FadeOutBeforeThanks));
        }

        private void FadeOutBeforeThanks(AbstractTween obj)
        {
            // Waits 3 s after the last caption, then fades the whole postcard container over 0.75
            // s.
            Go.to(postcardContainer, 0.75f, fadeOutTween.setDelay(3).onComplete(ShowThanks));
        }

        private void ShowThanks(AbstractTween obj)
        {
            // The thanks label appears instantly at the container origin, with no tween.
            thanksContainer.AddChild(thanksLabel);
        }

        /// <summary>
        /// Advances the penguin's frames; without this call the penguin never animates.
        /// </summary>
        public void Update()
        {
            penguin.Animate();
        }
    }
}
