/*
 * Shows a credits roll: labels start stacked below the bottom edge and rise together on each
 * Update call until the thanks label reaches the centre. Five seconds after that, the whole
 * container fades out and the game resets. While it scrolls, a first tap shows a "Tap to skip"
 * hint, and a tap while the hint is visible resets at once. Touch handling is tied to the
 * container's time on the display tree.
 */
using Assets.Scripts.Utilities;
using UnityEngine;

namespace Assets.Scripts.Screens {
	class CreditsScreen : FContainer, FMultiTouchableInterface {

		private FSprite bg;
		private FLabel textOne, textTwo, textThree, textFour, textFive, textSix, textSeven, textEight, thanksText, skipText;

		/// <summary>
		/// Set once the closing fade starts, so the fade is queued only once and a skip tap cannot
		/// reset a second time during it.
		/// </summary>
		private bool bFading;

		/// <summary>
		/// Added to each scrolling label's y on every Update call, so scroll speed depends on how
		/// often Update is called.
		/// </summary>
		private float scrollSpeed = 2.5f;

		public CreditsScreen() {
			bg = new FSprite("BlackBackground.png");
			bg.width = Futile.screen.width;
			bg.height = Futile.screen.height;
			AddChild(bg);
			string textOneString = "GameConcept\nMartin Calloway";
			string textTwoString = "Lead Programmer\nOliver Brandt";
			string textThreeString = "Art Director\nSimon Calloway\n\nConcept Artist\nSimon Calloway\n\nAnimation\nSimon Calloway";
			string textFourString = "Kickstarter Management\nLaura Calloway\n\nVideo Producer\nPeter Calloway";
			string textFiveString = "Game Testers\nThomas Whitfield\nVictor Langley\nHenry Calloway\nEdward Calloway";
			string textSixString = "Nora Calloway\nFelix Calloway\nIvy Calloway\nJune Calloway\nClara Calloway";
			string textSevenString = "Sound Designer\nMarcus Hale\n\nComposer\nLeon Ortega";
			string textEightString = "Kickstarter Audio\nOwen Bramley\n\nKickstarter Voice Over\nGrant Ellison";
			string thankString = "Thanks for playing!";
			
			textOne = new FLabel("Dimbo72", textOneString);
			textOne.scale *= Helper.Instance.ScaleFactor;
			// Puts the label's top edge at the screen's bottom edge, so it begins just out of
			// view; y grows upward from the screen centre.
			textOne.y = -Futile.screen.halfHeight - textOne.textRect.height / 2f * Helper.Instance.ScaleFactor;
			AddChild(textOne);
			textTwo = new FLabel("Dimbo72", textTwoString);
			textTwo.scale *= Helper.Instance.ScaleFactor;
			// Each label sits below the previous one: the previous centre, minus both
			// half-heights, minus a scaled gap. With scale 1, textOne at -434 with height 100,
			// textTwo height 60 and a gap of 50: -434 - 50 - 30 - 50 = -564.
			textTwo.y = textOne.y - textOne.textRect.height / 2f * Helper.Instance.ScaleFactor - textTwo.textRect.height / 2f * Helper.Instance.ScaleFactor - 50f * Helper.Instance.ScaleFactor;
			AddChild(textTwo);
			textThree = new FLabel("Dimbo72", textThreeString);
			textThree.scale *= Helper.Instance.ScaleFactor;
			textThree.y = textTwo.y - textTwo.textRect.height / 2f * Helper.Instance.ScaleFactor - textThree.textRect.height / 2f * Helper.Instance.ScaleFactor - 100f * Helper.Instance.ScaleFactor;
			AddChild(textThree);
			textFour = new FLabel("Dimbo72", textFourString);
			textFour.scale *= Helper.Instance.ScaleFactor;
			textFour.y = textThree.y - textThree.textRect.height / 2f * Helper.Instance.ScaleFactor - textFour.textRect.height / 2f * Helper.Instance.ScaleFactor - 100f * Helper.Instance.ScaleFactor;
			AddChild(textFour);
			textFive = new FLabel("Dimbo72", textFiveString);
			textFive.scale *= Helper.Instance.ScaleFactor;
			textFive.y = textFour.y - textFour.textRect.height / 2f * Helper.Instance.ScaleFactor - textFive.textRect.height / 2f * Helper.Instance.ScaleFactor - 50f * Helper.Instance.ScaleFactor;
			AddChild(textFive);
			textSix = new FLabel("Dimbo72", textSixString);
			textSix.scale *= Helper.Instance.ScaleFactor;
			// No extra gap here, so this block reads as a continuation of the testers list above
			// it.
			textSix.y = textFive.y - textFive.textRect.height / 2f * Helper.Instance.ScaleFactor - textSix.textRect.height / 2f * Helper.Instance.ScaleFactor;
			AddChild(textSix);
			textSeven = new FLabel("Dimbo72", textSevenString);
			textSeven.scale *= Helper.Instance.ScaleFactor;
			textSeven.y = textSix.y - textSix.textRect.height / 2f * Helper.Instance.ScaleFactor - textSeven.textRect.height / 2f * Helper.Instance.ScaleFactor - 50f * Helper.Instance.ScaleFactor;
			AddChild(textSeven);
			textEight = new FLabel("Dimbo72", textEightString);
			textEight.scale *= Helper.Instance.ScaleFactor;
			textEight.y = textSeven.y - textSeven.textRect.height / 2f * Helper.Instance.ScaleFactor - textEight.textRect.height / 2f * Helper.Instance.ScaleFactor - 50f * Helper.Instance.ScaleFactor;
			AddChild(textEight);
			thanksText = new FLabel("Dimbo72", thankString);
			thanksText.scale *= Helper.Instance.ScaleFactor;
			// The larger gap sets the closing line well apart from the credits.
			thanksText.y = textEight.y - textEight.textRect.height / 2f * Helper.Instance.ScaleFactor - thanksText.textRect.height / 2f * Helper.Instance.ScaleFactor - 200f * Helper.Instance.ScaleFactor;
			AddChild(thanksText);           
            skipText = new FLabel("Dimbo72", "Tap to skip");

            skipText.scale = 0.5f * Helper.Instance.ScaleFactor;
			// Anchors the half-scale hint near the bottom-right corner.
			skipText.x = Futile.screen.halfWidth - skipText.textRect.width * (0.5f * Helper.Instance.ScaleFactor);
			skipText.y = -Futile.screen.halfHeight + skipText.textRect.height * (0.5f * Helper.Instance.ScaleFactor);
			// Zero alpha is the "hint hidden" state that HandleMultiTouch tests for.
			skipText.alpha = 0f;
			AddChild(skipText);
		}

		public override void HandleAddedToContainer(FContainer container) {
			base.HandleAddedToContainer(container);
			// Touches are only received while the screen is on the display tree; removal
			// unregisters the screen again.
			Futile.touchManager.AddMultiTouchTarget(this);
		}

		public override void HandleRemovedFromContainer() {
			base.HandleRemovedFromContainer();
			Futile.touchManager.RemoveMultiTouchTarget(this);
		}

		public void HandleMultiTouch(FTouch[] touches) {
			foreach (FTouch t in touches) {
				if (t.phase == TouchPhase.Ended) {
					// A tap while the hint is fully hidden only shows it. Any tap while alpha is
					// above zero, even mid-fade-in, skips unless the closing fade has begun.
					if (skipText.alpha == 0f) {
						Go.to(skipText, 0.5f, new TweenConfig().floatProp("alpha", 1f).onComplete(SkipTextShowing));
					} else if (!bFading) {
						SoundManager.Instance.HardRestart();
						GameManager.Instance.ResetGame();
					}
				}
			}
		}

		private void SkipTextShowing(AbstractTween obj) {
			// Hides the hint again after two seconds, so the next tap only shows it once more.
			Go.to(skipText, 1f, new TweenConfig().floatProp("alpha", 0f).setDelay(2f));
		}

		public void Update() {
			textOne.y += scrollSpeed;
			textTwo.y += scrollSpeed;
			textThree.y += scrollSpeed;
			textFour.y += scrollSpeed;
			textFive.y += scrollSpeed;
			textSix.y += scrollSpeed;
			textSeven.y += scrollSpeed;
			textEight.y += scrollSpeed;
			// Scrolling ends when the thanks label reaches the centre. It is clamped to 0, but the
			// other labels keep rising off screen.
			if (thanksText.y < 0f) {
				thanksText.y += scrollSpeed;
			} else {
				thanksText.y = 0f;
				if (!bFading) {
					bFading = true;
					// Waits five seconds, then fades the whole container over one second before
					// resetting.
					Go.to(this, 1f, new TweenConfig().floatProp("alpha", 0f).setDelay(5f).onComplete(FadedOut));                    
                }
			}
		}

		private void FadedOut(AbstractTween obj) {
			SoundManager.Instance.HardRestart();
			GameManager.Instance.ResetGame();
		}
	}
}
