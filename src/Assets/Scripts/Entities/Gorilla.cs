/*
 * Drives a clickable gorilla through idle, eat, swing and slam animations, showing one sprite at a
 * time and accepting clicks only while it idles. SwitchAnimation can queue a follow-up that starts
 * when the current sprite raises SwitchAnimationSignal. Only slam and swing raise it, since only
 * they start with PlayOnceAndSwitch. Swing also tweens the gorilla onto the plate position and
 * leads into eat. Update must run every frame to advance the sprite and to shake the screen during
 * the slam.
 */
using System;
using Assets.Scripts.Utilities;
using UnityEngine;

namespace Assets.Scripts.Entities
{
	class Gorilla : Hotspot
	{
		private AnimatedSprite idle;
		private AnimatedSprite eat;
		private AnimatedSprite swing;
		private AnimatedSprite slam;

		private AnimatedSprite currentSprite;

		private Vector2 platePosition;
		private string queuedAnimation = string.Empty;

		//---------------------------------------------------
		// Constructor
		//---------------------------------------------------
		public Gorilla() : base("gorilla")
		{
			idle = new AnimatedSprite("idle", "gorilla-idle-", 18, 8, false);
			eat = new AnimatedSprite("eat", "gorilla-eat-", 18, 10, false);
			swing = new AnimatedSprite("swing", "gorilla-swing-", 8, 10, false);
			slam = new AnimatedSprite("slam", "gorilla-slam-", 17, 12, false);

			bInteractive = true;

			SetBoundingBox(-133,-166,260,270);

			AddChild(idle);
			idle.PlayFromStart();

			currentSprite = idle;
		}

		public Vector2 PlatePosition
		{
			get { return platePosition; }
			set { platePosition = value; }
		}

		public void SwitchAnimation(string newAnimation, string goToAnimation)
		{
			bInteractive = newAnimation == "idle";

			currentSprite.RemoveFromContainer();

			switch(newAnimation)
			{
			case "idle":
				AddChild(idle);
				idle.PlayFromStart();
				currentSprite = idle;
				break;
			case "slam":
				SoundManager.Instance.PlaySFX("gorillaSmash", 0.3f);
				AddChild(slam);
				slam.PlayOnceAndSwitch();
				currentSprite = slam;
				break;
			case "swing":
				currentSprite.Stop();
				queuedAnimation = string.Empty;
				AddChild(swing);
				swing.PlayOnceAndSwitch();
				currentSprite = swing;
				// Hops 25 to the right and 10 down in y, then the completion handler drops the
				// gorilla onto the plate.
				Go.to(this, 0.35f, new TweenConfig().floatProp("x",x+25).floatProp("y",y-10).onComplete(GorillaSwingFall));
				break;
			case "eat":
				AddChild(eat);
				eat.PlayFromStart();
				currentSprite = eat;
				GameManager.Instance.InteractionEnabled = true;
				break;
			}

			queuedAnimation = goToAnimation;

			if(queuedAnimation != string.Empty)
			{
				currentSprite.SwitchAnimationSignal += SwitchCurrentAnimationSignal;
			}
		}

		private void GorillaSwingFall(AbstractTween obj)
		{
			Go.to(this, 0.5f, new TweenConfig().floatProp("x",platePosition.x).floatProp("y",platePosition.y + eat.Height*Helper.Instance.ScaleFactor/2.15f));
		}

		private void SwitchCurrentAnimationSignal(EventArgs e)
		{
			// The handler is removed before SwitchAnimation reassigns currentSprite, so it comes
			// off the sprite that fired it.
			currentSprite.SwitchAnimationSignal -= SwitchCurrentAnimationSignal;
			SwitchAnimation(queuedAnimation, string.Empty);
		}

		public void Swing()
		{
			SwitchAnimation("swing", "eat");
		}

		public void Update()
		{
			currentSprite.Animate();
			// Slam runs at 12 fps, so animationMax is 60/12 = 5 and each frame stays up for six
			// Update calls. Frame 7 therefore calls ShakeScreen on six updates in a row.
			if(currentSprite == slam && slam.CurrentFrame == 7)
			{
				GameManager.Instance.ShakeScreen(10);
			}
		}
	}
}
