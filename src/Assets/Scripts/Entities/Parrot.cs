/*
 * Drives a parrot's sprite. It stays idle until a random timer fires, plays its random animation
 * once, then returns to idle; outside code can also switch it to idle, eat (shown with the peck
 * sprite), fly or random. Update ticks the timer, advances the current sprite, and arms a new
 * timer whenever the parrot is idle with none running. Follow-ups queued through SwitchAnimation
 * run when the current sprite raises SwitchAnimationSignal.
 */
using System;
using Assets.Scripts.Utilities;
using UnityEngine;

namespace Assets.Scripts.Entities
{
    class Parrot : FContainer
    {
        private string queuedAnimation = string.Empty;

        private AnimatedSprite idle;
        private AnimatedSprite fly;
        private AnimatedSprite peck;
        private AnimatedSprite randomAnimation;
        private AnimatedSprite currentSprite;
        private Timer randomSwitchTimer;


        public Parrot(bool isGreen = false) : base()
        {          
            this.scale *= Helper.Instance.ScaleFactor;
            // The parrot is mirrored horizontally at construction, on top of the shared scale
            // factor.
            this.scaleX *= -1;

            string name = isGreen ? "greenparrot" : "parrot";
            // Only the peck animation uses this rate: 12 frames per second for green parrots, 10
            // otherwise.
            int framesPerSecond = isGreen ? 12 : 10;
            this.idle = new AnimatedSprite("idle", name + "-idle-", 1, 10, false);
            this.peck = new AnimatedSprite("peck", name + "-peck-", 11, framesPerSecond, false);
            this.fly = new AnimatedSprite("fly", name + "-fly-", 6, 12, false);
            this.randomAnimation = new AnimatedSprite("random", name + "-random-", 10, 10, false);

            this.randomSwitchTimer = new Timer();

            this.idle.PlayFromStart();
            this.currentSprite = idle;
            AddChild(idle);
        }

        /// <summary>
        /// newAnimation = The animation to switch to
        /// goToAnimation = The animation it should go to when the animation finishes playing
        /// If there is no animation to go to then use string.Empty
        /// </summary>
        public void SwitchAnimation(string newAnimation, string goToAnimation = "")
        {
            // The old sprite is removed before the new one is added, so exactly one sprite is a
            // child at a time.
            currentSprite.RemoveFromContainer();

            switch(newAnimation)
            {
                case "idle":
                    AddChild(idle);
                    idle.PlayFromStart();
                    currentSprite = idle;
                    break;
                case "eat":
                    AddChild(peck);
                    peck.PlayFromStart();
                    currentSprite = peck;
                    break;
                case "fly":
                    // Flying cancels the pending random switch and its handler, so the random
                    // animation cannot cut into a flight.
                    this.randomSwitchTimer.Stop();
                    this.randomSwitchTimer.DispatchComplete -= this.SwitchToRandomAnimation;

                    AddChild(fly);
                    fly.PlayFromStart();
                    currentSprite = fly;
                    break;
                case "random":
                    AddChild(randomAnimation);
                    randomAnimation.PlayOnceAndSwitch();
                    currentSprite = randomAnimation;
                    break;
            }

            queuedAnimation = goToAnimation;

            if (queuedAnimation != string.Empty)
            {
                // When the sprite finishes, SwitchCurrentAnimationSignal unsubscribes from it and
                // plays the queued animation.
                currentSprite.SwitchAnimationSignal += SwitchCurrentAnimationSignal;
            }
        }

        private void SwitchToRandomAnimation(Timer t, EventArgs e)
        {
            // The handler is detached before switching, because Update attaches a fresh one each
            // time it re-arms the timer.
            this.randomSwitchTimer.DispatchComplete -= this.SwitchToRandomAnimation;

            this.SwitchAnimation("random", "idle");
        }

        private void SwitchCurrentAnimationSignal(EventArgs e)
        {
            // Unsubscribes from the finished sprite while currentSprite still points to it; the
            // queued animation then plays with no follow-up.
            this.currentSprite.SwitchAnimationSignal -= this.SwitchCurrentAnimationSignal;
            this.SwitchAnimation(queuedAnimation, string.Empty);
        }

        public void Update()
        {
            this.randomSwitchTimer.Update();

            this.currentSprite.Animate();
            
            if (this.currentSprite == idle && !this.randomSwitchTimer.Running)
            {
                // The wait is RXRandom.Range(4, 16) multiplied by 1000, so a draw of 9 starts the
                // timer at 9000.
                int randomSwitchTime = RXRandom.Range(4, 16) * 1000;

                this.randomSwitchTimer.Start(randomSwitchTime, 1);

                this.randomSwitchTimer.DispatchComplete += SwitchToRandomAnimation;
            }
        }
    }
}
