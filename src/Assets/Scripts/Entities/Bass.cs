/*
 * Animates a fish that idles in place, then after a random number of Update calls swims to a
 * random point near the room center. It turns to face its travel direction and goes back to idle
 * when the tween ends. The counter is reset only when the tween completes, so it runs past
 * timerMax during the swim and the equality check cannot fire twice. For example, with the
 * defaults 50 and 201, a timerMax of 120 starts the swim on the 120th Update.
 */
using Assets.Scripts.Utilities;
using System;
using UnityEngine;

namespace Assets.Scripts.Entities
{
	class Bass : FContainer
	{
		private AnimatedSprite idle;
		private AnimatedSprite swim;

		private AnimatedSprite currentSprite;

		//for maintaining visual
		private Vector2 roomCenter;

		//Animation timer
		private int minTime;
		private int maxTime;
		private int timerMax = 30;
		private int animationTimer;

		public Bass(Vector2 roomCent, int min = 50, int max = 201)
		{
			roomCenter = roomCent;
			idle = new AnimatedSprite("idle", "fish-idle-", 4, 10, false);
			swim = new AnimatedSprite("swim", "fish-swim-", 6, 10, false);

			AddChild(idle);
			idle.PlayFromStart();

			minTime = min;
			maxTime = max;
			timerMax = RXRandom.Range(minTime, maxTime);

			currentSprite = idle;
		}

		public void SwitchAnimation()
		{
			currentSprite.RemoveFromContainer();
			currentSprite = swim;
			swim.PlayFromStart();
			AddChild(currentSprite);

			float scale = Helper.Instance.ScaleFactor;
			// The target is picked from a box running 92 to the left and 81 to the right of the
			// center, and from 118 to 30 below it in y, all multiplied by the helper's scale
			// factor.
			float endX = RXRandom.Range(roomCenter.x - 92*scale, roomCenter.x + 81*scale);
			float endY = RXRandom.Range(roomCenter.y - 118*scale, roomCenter.y - 30*scale);

			// A target to the left, or straight above or below, gives a positive scaleX; a target
			// to the right gives a negative one.
			if(endX <= x)
			{
				scaleX = (scaleX < 0) ? scaleX * -1 : scaleX;
			}
			else
			{
				scaleX = (scaleX > 0) ? scaleX * -1 : scaleX;
			}

			int ran = RXRandom.Range(1,4);
			SoundManager.Instance.PlaySFX("fishMove"+ran, 0.5f);

			Go.to (this, 1f, new TweenConfig().floatProp ("x", endX).floatProp ("y", endY).onComplete (SwimAnimationComplete).setEaseType (EaseType.SineOut));
		}

		private void SwimAnimationComplete(AbstractTween obj)
		{
			currentSprite.RemoveFromContainer();
			currentSprite = idle;
			idle.PlayFromStart();
			AddChild(currentSprite);

			timerMax = RXRandom.Range(minTime, maxTime);
			animationTimer = 0;
		}

		//---------------------------------------------------
		// Update routines
		//---------------------------------------------------
		private void ProcessAnimationTimer()
		{
			animationTimer++;
			if(animationTimer == timerMax)
			{
				SwitchAnimation();
			}
		}

		public void Update()
		{
			ProcessAnimationTimer();
			
			currentSprite.Animate();
		}
	}
}
