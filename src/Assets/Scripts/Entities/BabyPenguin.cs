/*
 * Animates a baby penguin that idles on a loop and, after a random wait, plays one chirp with a
 * sound before going back to idle and waiting again. A Timer drives the wait and the chirp
 * sprite's SwitchAnimationSignal drives the return. Each handler removes itself before the next
 * one is added, so only one subscription is live at a time. Update must run every frame for the
 * timer to count and the current sprite to advance.
 */
using System;
using UnityEngine;

using Assets.Scripts.Utilities;

namespace Assets.Scripts.Entities
{
     class BabyPenguin : FContainer
     {
          private AnimatedSprite idle;
          private AnimatedSprite chirp;

          private AnimatedSprite currentSprite;
          private Timer randomTimer;

          public BabyPenguin()
          {
               // The random idle speed, together with the random starting frame below, keeps
               // several penguins from moving in step.
               int fps = RXRandom.Range(8, 11);
               idle = new AnimatedSprite("idle", "babyPenguin-idle-", 18, fps, false);
               chirp = new AnimatedSprite("idle", "babyPenguin-chirp-", 6, 10, false);

               randomTimer = new Timer();

               int ranTime = RXRandom.Range(3,14) * 1000;
               randomTimer.Start(ranTime, 1);
               randomTimer.DispatchComplete += SwitchAnimation;

               currentSprite = idle;
               AddChild(currentSprite);

               currentSprite.ChangeFrame(RXRandom.Range(1,19));
               currentSprite.Play();
          }

          private void SwitchAnimation(Timer t, EventArgs e)
          {
               randomTimer.DispatchComplete -= SwitchAnimation;

               currentSprite.RemoveFromContainer();
               currentSprite = chirp;
               AddChild(currentSprite);
               currentSprite.PlayOnceAndSwitch();
               currentSprite.SwitchAnimationSignal += ChirpComplete;
               SoundManager.Instance.PlaySFX("penguinCall2", 0.25f);
          }

          private void ChirpComplete(EventArgs e)
          {
               // The handler is removed before currentSprite is reassigned, so it comes off the
               // chirp sprite that fired it and not off idle.
               currentSprite.SwitchAnimationSignal -= ChirpComplete;

               currentSprite.RemoveFromContainer();
               currentSprite = idle;
               AddChild(currentSprite);
               currentSprite.PlayFromStart();

               int ranTime = RXRandom.Range(3,14) * 1000;
               randomTimer.Start(ranTime, 1);
               randomTimer.DispatchComplete += SwitchAnimation;
          }

          public void Update()
          {
               randomTimer.Update();
               currentSprite.Animate();
          }
     }
}
