/*
 * Runs a clickable penguin hotspot. While idle on land it is interactive, and a call to Dive
 * starts a sequence: the dive animation, a move to DivePosition that begins at frame 2, a splash
 * sound at frame 9, then the bird hides and is marked as in water. After a random delay it emerges
 * and loops a floating animation. penguinNumber chooses the sprite prefixes; penguin 3 has its own
 * one-frame idle and borrows penguin 1's dive, emerge and float sprites. Update ticks the emerge
 * timer and advances the current sprite.
 */
using System;
using Assets.Scripts.Utilities;
using UnityEngine;

namespace Assets.Scripts.Entities
{
    class Penguin : Hotspot
    {
        private string queuedAnimation = string.Empty;

        private AnimatedSprite idle;
        private AnimatedSprite attack;
        private AnimatedSprite dive;
        private AnimatedSprite emerge;
        private AnimatedSprite floating;
        private AnimatedSprite currentSprite;
        private bool bInWater;
        private Timer emergeTimer;
        private Vector2 divePosition;
        private int penguinNumber;

        public Penguin(int pNumber) : base("penguin")
        {
            this.penguinNumber = pNumber;

            // Penguin 3 has a single idle frame; the others have 18.
            int idleFrames = penguinNumber == 3 ? 1 : 18;
            int speed = RXRandom.Range(8, 11);

            this.idle = new AnimatedSprite("idle", "penguin" + penguinNumber.ToString() + "-idle-", idleFrames, speed, false);

            // The idle animation starts on a random frame so that several penguins are not in
            // step. Penguin 3 always uses frame 1.
            int randomFrame = penguinNumber == 3 ? 1 : RXRandom.Range(1, 19);

            // This remap happens after the idle sprite is built. Penguin 3 therefore idles with
            // "penguin3-idle-" but dives, emerges and floats with penguin 1's sprites.
            if (penguinNumber == 3)
            {
                penguinNumber = 1;
            }

            // Only penguin 2 gets an attack animation; for the others the attack field stays null.
            if (penguinNumber == 2)
            {
                this.attack = new AnimatedSprite("attack", "penguin" + penguinNumber.ToString() + "-attack-", 13, 12, false);
            }

            this.dive = new AnimatedSprite("dive", "penguin" + penguinNumber.ToString() + "-dive-", 16, 10, false);
            this.emerge = new AnimatedSprite("emerge", "penguin" + penguinNumber.ToString() + "-emerge-", 7, 10, false);
            this.floating = new AnimatedSprite("floating", "penguin" + penguinNumber.ToString() + "-float-", 5, 10, false);


            bInteractive = true;

            if (penguinNumber == 2)
            {
                // Only penguin 2 sets its own bounding box here; the others keep whatever Hotspot
                // sets up.
                SetBoundingBox(-60, -90, 120, 180);
            }

            emergeTimer = new Timer();

            this.currentSprite = idle;
            AddChild(this.currentSprite);
            // Play is used rather than PlayFromStart so the random starting frame is kept.
            this.currentSprite.ChangeFrame(randomFrame);
            this.currentSprite.Play();
        }

        public bool InWater
        {
            get { return bInWater; }
        }

        /// <summary>
        /// Must be set before Dive, because StartDiveTween reads it when the dive reaches frame 2.
        /// </summary>
        public Vector2 DivePosition
        {
            get { return divePosition; }
            set { divePosition = value; }
        }

        public void SwitchAnimation(string newAnimation, string goToAnimation)
        {
            // The penguin accepts input only while the requested animation is idle; every other
            // animation switches interaction off.
            bInteractive = newAnimation == "idle";

            currentSprite.RemoveFromContainer();

            switch (newAnimation)
            {
                case "idle":
                    AddChild(idle);
                    idle.PlayFromStart();
                    currentSprite = idle;
                    break;

                case "attack":
                    AddChild(attack);
                    attack.PlayOnceAndSwitch();
                    currentSprite = attack;
                    break;

                case "dive":
                    AddChild(dive);
                    dive.PlayAndStop(true);
                    currentSprite = dive;
                    // When the dive animation ends, DiveComplete hides the bird and starts the
                    // emerge timer.
                    currentSprite.SwitchAnimationSignal += this.DiveComplete;

                    // At frame 2 the mid-animation signal starts the move toward DivePosition.
                    currentSprite.FrameToDoSomething = 2;
                    currentSprite.MidAnimationSignal += this.StartDiveTween;
                    break;

                case "emerge":
                    // Emerge always continues into floating, whatever the caller passed as
                    // goToAnimation.
                    goToAnimation = "floating";
                    AddChild(emerge);
                    emerge.PlayOnceAndSwitch();
                    currentSprite = emerge;
                    break;

                case "floating":
                    AddChild(floating);
                    floating.PlayFromStart();
                    currentSprite = floating;
                    break;
            }

            queuedAnimation = goToAnimation;

            if (queuedAnimation != string.Empty)
            {
                currentSprite.SwitchAnimationSignal += SwitchCurrentAnimationSignal;
            }
        }

        /// <summary>
        /// Unsubscribes, tweens to DivePosition over 0.75 seconds, then moves the mid-animation
        /// signal to frame 9 so the same sprite plays the splash sound later in the dive.
        /// </summary>
        private void StartDiveTween(EventArgs e)
        {
            this.currentSprite.MidAnimationSignal -= this.StartDiveTween;

            Go.to(this, 0.75f, new TweenConfig()
                            .floatProp("x", divePosition.x, false)
                            .floatProp("y", divePosition.y, false));

            currentSprite.FrameToDoSomething = 9;
            currentSprite.MidAnimationSignal += this.PlayDiveSFX;
        }

        private void PlayDiveSFX(EventArgs e)
        {
            this.currentSprite.MidAnimationSignal -= this.PlayDiveSFX;

            // The sound name ends with the number drawn from RXRandom.Range(1, 3).
            int sound = RXRandom.Range(1, 3);  
            SoundManager.Instance.PlaySFX("penguinSplash" + sound.ToString(), 0.5f);
        }

        /// <summary>
        /// Leaves the dive sprite hidden as the current sprite and starts the emerge timer.
        /// RXRandom.Range(1, 5) times 500 sets the delay, so a draw of 3 gives 1500.
        /// </summary>
        private void DiveComplete(EventArgs e)
        {
            currentSprite.SwitchAnimationSignal -= this.DiveComplete;

            currentSprite.isVisible = false;            
            bInWater = true;

            emergeTimer.Start(RXRandom.Range(1, 5) * 500, 1);
            emergeTimer.DispatchComplete += EmergeThePenguin;
        }

        private void EmergeThePenguin(Timer t, EventArgs e)
        {
            emergeTimer.DispatchComplete -= EmergeThePenguin;

            // Visibility is restored on the dive sprite before it is swapped out, so the next time
            // it is added it is drawn.
            currentSprite.isVisible = true;
            
            this.SwitchAnimation("emerge", "floating");
        }

        public void Dive()
        {
            this.SwitchAnimation("dive", string.Empty);
        }

        private void SwitchCurrentAnimationSignal(EventArgs e)
        {
            this.currentSprite.SwitchAnimationSignal -= this.SwitchCurrentAnimationSignal;
            this.SwitchAnimation(queuedAnimation, string.Empty);
        }

        public void Update()
        {
            emergeTimer.Update();
            this.currentSprite.Animate();
        }
    }
}
