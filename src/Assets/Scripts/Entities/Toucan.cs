/*
 * Drives a toucan's sprite. It stays idle until a random timer fires, then plays its random
 * animation once with a call sound and returns to idle; outside code can also switch it to idle,
 * eat, fly (which plays a flight sound) or random. Both eat and fly cancel the pending random
 * switch. Update ticks the timer, advances the current sprite, and arms a new timer whenever the
 * toucan is idle with none running. Follow-ups queued through SwitchAnimation run when the current
 * sprite raises SwitchAnimationSignal.
 */
using System;
using Assets.Scripts.Utilities;

namespace Assets.Scripts.Entities
{
    class Toucan : FContainer
    {
        private string queuedAnimation = string.Empty;

        private AnimatedSprite idle;
        private AnimatedSprite fly;
        private AnimatedSprite eat;
        private AnimatedSprite randomAnimation;
        private AnimatedSprite currentSprite;
        private Timer randomSwitchTimer;
       
        public Toucan() : base()
        {
            this.scale *= Helper.Instance.ScaleFactor;

            this.idle = new AnimatedSprite("idle", "toucan-idle-", 20, 10, false);
            this.eat = new AnimatedSprite("eat", "toucan-eat-", 11, 10, false);
            this.fly = new AnimatedSprite("fly", "toucan-fly-", 6, 12, false);
            this.randomAnimation = new AnimatedSprite("random", "toucan-random-", 8, 10, false);

            this.randomSwitchTimer = new Timer();

            this.idle.PlayFromStart();
            this.currentSprite = idle;
            AddChild(idle);
        }

        /// <summary>
        /// Swaps the visible sprite. If goToAnimation is not empty, it is played when the new
        /// sprite signals its end; for example, SwitchAnimation("random", "idle") plays the call
        /// once and then returns to idle.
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
                    // Eating cancels the pending random switch, as flying does.
                    this.randomSwitchTimer.Stop();
                    this.randomSwitchTimer.DispatchComplete -= this.SwitchToRandomAnimation;

                    AddChild(eat);
                    eat.PlayFromStart();
                    currentSprite = eat;
                    break;
                case "fly":
                    SoundManager.Instance.PlaySFX("toucanFly", 0.5f);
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
                    SoundManager.Instance.PlaySFX("toucanCall", 0.5f);
                    break;
            }

            queuedAnimation = goToAnimation;

            if (queuedAnimation != string.Empty)
            {
                currentSprite.SwitchAnimationSignal += SwitchCurrentAnimationSignal;
            }
        }

        private void SwitchToRandomAnimation(Timer t, EventArgs e)
        {
            // The handler is detached first, because Update attaches a fresh one each time it
            // re-arms the timer.
            randomSwitchTimer.DispatchComplete -= SwitchToRandomAnimation;
            SwitchAnimation("random", "idle");
        }

        private void SwitchCurrentAnimationSignal(EventArgs e)
        {
            // Unsubscribes from the finished sprite while currentSprite still points to it; the
            // queued animation then plays with nothing queued after it.
            currentSprite.SwitchAnimationSignal -= SwitchCurrentAnimationSignal;
            SwitchAnimation(queuedAnimation, string.Empty);
        }

        public void Update()
        {
            this.randomSwitchTimer.Update();

            this.currentSprite.Animate();

            if (currentSprite == idle && !randomSwitchTimer.Running)
            {
                // The wait is RXRandom.Range(4, 16) multiplied by 1000, so a draw of 5 starts the
                // timer at 5000.
                int randomSwitchTime = RXRandom.Range(4, 16) * 1000;

                randomSwitchTimer.Start(randomSwitchTime, 1);
                randomSwitchTimer.DispatchComplete += SwitchToRandomAnimation;
            }
        }
    }
}
