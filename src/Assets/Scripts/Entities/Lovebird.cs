/*
 * Animates one lovebird that idles, eats, plays a random flourish, kisses and flies between fixed
 * landing points placed around a room center, and can also fly to a food spot. The owner calls
 * Update every frame. Update ticks the timers and advances the current sprite, and when a leader
 * sits idle it arms a fly timer. A bird bound with SetLeader becomes a follower: the leader's
 * FlyingSignal and KissSignal drive it, and it reads the leader's chosen index into its own list
 * of points. Every sprite swap goes through SwitchAnimation, and a queued follow-up runs when the
 * current sprite raises SwitchAnimationSignal.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Utilities;
using UnityEngine;

namespace Assets.Scripts.Entities
{
    class Lovebird : FContainer
    {
        public delegate void FlyingHandler();
        public event FlyingHandler FlyingSignal;

        public delegate void KissHandler();
        public event KissHandler KissSignal;

        /// <summary>
        /// Name of the animation to play when the current sprite signals its end; an empty string
        /// means nothing is queued.
        /// </summary>
        private string queuedAnimation = string.Empty;

        private bool bIsBlue;
        private AnimatedSprite idle;
        private AnimatedSprite eat;
        private AnimatedSprite fly;
        private AnimatedSprite randomAnimation;
        private AnimatedSprite kiss;
        private AnimatedSprite currentSprite;
        private Timer kissTimer;
        private Timer flyTimer;
        /// <summary>
        /// Landing points for flights. A follower indexes this list with its leader's index, so
        /// both lists need at least as many entries as the leader's list; every list built here
        /// holds five.
        /// </summary>
        private List<Vector2> randomPositions;
        private Lovebird loveBirdLeader;
        private int flyPositionIndex = 0;
        /// <summary>
        /// Stays true until SetLeader is called. Only a leader runs the fly timer in Update, picks
        /// its own landing points and arms the kiss timer.
        /// </summary>
        private bool bIsLeader = true;
        /// <summary>
        /// Set by GoToTheFood while the bird is flying. The next SwitchAnimation call sees it,
        /// clears it and starts the food trip instead of swapping sprites.
        /// </summary>
        private bool bNeedsToReactToNewEvent;

        /// <summary>
        /// True from StartTweenToFood until LandedAtFood. While it is set, the "fly" case only
        /// shows the flapping sprite and does not start a flight to a random landing point.
        /// </summary>
        private bool bFlyToFood;
        private Vector2 roomCenter;
        /// <summary>
        /// Target x and y of the food spot. Blue and non-blue birds get different offsets here, and
        /// SetLeader replaces the target for followers. With scaleFactor 2, a blue bird's target x
        /// is roomCenter.x + 96.
        /// </summary>
        private TweenConfig foodTween;
        private float scaleFactor;


        public Lovebird(Vector2 roomCent, bool isBlue = false) : base()
        {
            scaleFactor = Helper.Instance.ScaleFactor;
            this.scale *= scaleFactor;

            this.roomCenter = roomCent;

            this.bIsBlue = isBlue;

            string name = this.bIsBlue ? "lovebirdBlue" : "lovebird";

            this.idle = new AnimatedSprite("idle", name + "-idle-", 1, 10, false);

            // The eating frame rate is drawn per bird, so several birds eating at once do not
            // animate in step.
            int framesPerSecond = RXRandom.Range(10, 13);
            this.eat = new AnimatedSprite("eat", name + "-eat-", 9, framesPerSecond, false);

            framesPerSecond = this.bIsBlue ? 10 : RXRandom.Range(8, 15);
            this.fly = new AnimatedSprite("fly", name + "-fly-", 6, framesPerSecond, false);

            int randomAnimationAmount = this.bIsBlue ? 34 : 24;
            this.randomAnimation = new AnimatedSprite("random", name + "-random-", randomAnimationAmount,
                                                       10, false);

            // Only non-blue birds build a kiss sprite, so kiss stays null for blue birds. The kiss
            // timer is armed only in the non-blue branch of FlyComplete.
            if (!bIsBlue)
            {
                this.kiss = new AnimatedSprite("kiss", name + "-kiss-", 9, 10, false);
            }

            this.kissTimer = new Timer();
            this.flyTimer = new Timer();

            if (bIsBlue)
            {
                foodTween = new TweenConfig()
                        .floatProp("x", roomCenter.x + (48 * scaleFactor), false)
                        .floatProp("y", roomCenter.y - (3 * scaleFactor), false);
            }
            else
            {
                foodTween = new TweenConfig()
                        .floatProp("x", roomCenter.x - (72 * scaleFactor), false)
                        .floatProp("y", roomCenter.y + (4 * scaleFactor), false);
            }


            // Must run after roomCenter and scaleFactor are set, because every point is an offset
            // from the center scaled by the factor.
            InitRandomPositions();

            // The bird starts idle. On the first Update a leader therefore arms its fly timer at
            // once.
            this.currentSprite = idle;
            AddChild(this.currentSprite);
            this.currentSprite.PlayFromStart();
        }

        public Lovebird Leader
        {
            get { return this.loveBirdLeader; }
        }

        /// <summary>
        /// Turns this bird into a follower. Update stops ticking its fly timer, each flight or kiss
        /// raised by the leader is copied here, and its food spot moves to its own offset so it
        /// does not land on the leader's spot.
        /// </summary>
        public void SetLeader(ref Lovebird bird)
        {
            this.bIsLeader = false;                         
            this.loveBirdLeader = bird;
            this.loveBirdLeader.FlyingSignal += LeaderFlyingSignal;
            this.loveBirdLeader.KissSignal += LeaderKissSignal;

            this.foodTween = new TweenConfig()
                    .floatProp("x", roomCenter.x - (63 * scaleFactor), false)
                    .floatProp("y", roomCenter.y - (8 * scaleFactor), false);
        } 

        /// <summary>
        /// Fills the list with five landing points for this bird's colour. Each point is an offset
        /// from the room center multiplied by scaleFactor.
        /// </summary>
        private void InitRandomPositions()
        {
            this.randomPositions = new List<Vector2>();
            Vector2 newPos; 

            if (!bIsBlue)
            {            
                newPos = new Vector2(roomCenter.x - (215 * scaleFactor), roomCenter.y - (285 * scaleFactor));
                this.randomPositions.Add(newPos);

                newPos = new Vector2(roomCenter.x - (446 * scaleFactor), roomCenter.y + (106 * scaleFactor));
                this.randomPositions.Add(newPos);
            
                newPos = new Vector2(roomCenter.x - (151 * scaleFactor), roomCenter.y + (231 * scaleFactor));
                this.randomPositions.Add(newPos);
            
                newPos = new Vector2(roomCenter.x - (166 * scaleFactor), roomCenter.y + (102 * scaleFactor));
                this.randomPositions.Add(newPos);
    
                newPos = new Vector2(roomCenter.x + (300 * scaleFactor), roomCenter.y - (247 * scaleFactor));
                this.randomPositions.Add(newPos);
            }
            else
            {
                newPos = new Vector2(roomCenter.x - (420 * scaleFactor), roomCenter.y + (15 * scaleFactor));
                this.randomPositions.Add(newPos);

                newPos = new Vector2(roomCenter.x - (200 * scaleFactor), roomCenter.y + (275 * scaleFactor));
                this.randomPositions.Add(newPos);

                newPos = new Vector2(roomCenter.x + (204 * scaleFactor), roomCenter.y + (48 * scaleFactor));
                this.randomPositions.Add(newPos);

                newPos = new Vector2(roomCenter.x + (141 * scaleFactor), roomCenter.y - (310 * scaleFactor));
                this.randomPositions.Add(newPos);

                newPos = new Vector2(roomCenter.x - (198 * scaleFactor), roomCenter.y - (152 * scaleFactor));
                this.randomPositions.Add(newPos);
            }
        }

        /// <summary>
        /// Replaces the landing points with a different set of five. Because the count stays at
        /// five, an index chosen by a leader still fits.
        /// </summary>
        public void SetRandomFlyPositions()
        {
            this.randomPositions.Clear();

            Vector2 newPos = new Vector2(roomCenter.x - (199 * scaleFactor), roomCenter.y - (297 * scaleFactor));
            this.randomPositions.Add(newPos);

            newPos = new Vector2(roomCenter.x - (430 * scaleFactor), roomCenter.y + (96 * scaleFactor));
            this.randomPositions.Add(newPos);

            newPos = new Vector2(roomCenter.x - (159 * scaleFactor), roomCenter.y + (221 * scaleFactor));
            this.randomPositions.Add(newPos);

            newPos = new Vector2(roomCenter.x - (144 * scaleFactor), roomCenter.y + (92 * scaleFactor));
            this.randomPositions.Add(newPos);

            newPos = new Vector2(roomCenter.x + (284 * scaleFactor), roomCenter.y - (259 * scaleFactor));
            this.randomPositions.Add(newPos);
        }

        /// <summary>
        /// Called directly and also as the eat sprite's end-of-animation handler, which is why it
        /// takes EventArgs. Eating therefore loops: each round either plays the random flourish
        /// with "eat" queued after it, or replays eat, which re-subscribes this method. The loop
        /// lasts until something else switches the animation.
        /// </summary>
        public void Eat(EventArgs e = null)
        {
            // Only the eat sprite carries this subscription. It is removed before SwitchAnimation
            // adds it again, so handlers do not pile up from round to round.
            if (this.currentSprite.Name == "eat")
            {
                this.currentSprite.SwitchAnimationSignal -= this.Eat;
            }

            // A draw of 1 plays the random flourish; any other draw repeats eat.
            int randomNumber = RXRandom.Range(0, 4);

            if (randomNumber == 1)
            {
                this.SwitchAnimation("random", "eat");
            }
            else
            {
                this.SwitchAnimation("eat", string.Empty);
            }
        }

        /// <summary>
        /// Swaps the visible sprite for the named animation and optionally queues a follow-up. For
        /// example, SwitchAnimation("random", "idle") plays random once, and its end signal calls
        /// SwitchCurrentAnimationSignal, which switches to idle with nothing further queued.
        /// </summary>
        public void SwitchAnimation(string newAnimation, string goToAnimation = "")
        {
            // While a food trip is pending, the requested animation is dropped. For example, when
            // a flight lands and FlyComplete asks for idle, the bird heads for the food instead.
            if (!bNeedsToReactToNewEvent)
            {
                // A follow-up queued on the outgoing sprite is dropped with it, so a finishing
                // animation cannot interrupt what comes next.
                currentSprite.SwitchAnimationSignal -= SwitchCurrentAnimationSignal;
                // The outgoing sprite is removed before the new one is added, so only one sprite
                // is ever a child at a time.
                currentSprite.RemoveFromContainer();

                switch (newAnimation)
                {
                    case "idle":
                        AddChild(idle);
                        idle.PlayFromStart();
                        currentSprite = idle;
                        break;
                    case "eat":
                        // Eating cancels any pending fly timer and its handler, so a leader does
                        // not take off mid-meal. Update re-arms the timer only once the bird is
                        // idle again.
                        this.flyTimer.Stop();
                        this.flyTimer.DispatchComplete -= this.FlyTimerComplete;

                        AddChild(eat);
                        eat.PlayAndStop(true);
                        // The eat sprite's end signal goes to Eat, which picks the next round.
                        eat.SwitchAnimationSignal += Eat;
                        currentSprite = eat;
                        break;
                    case "fly":
                        SoundManager.Instance.PlaySFX("smallBirdFlap", 0.4f);

                        AddChild(fly);
                        fly.PlayFromStart();
                        currentSprite = fly;
                        // A leader picks a new landing point and tweens there. A follower's flight
                        // comes from LeaderFlyingSignal instead, and during a food trip the food
                        // tween moves the bird.
                        if (!bFlyToFood && bIsLeader)
                        {
                            Fly();
                        }
                        break;
                    case "random":
                        AddChild(randomAnimation);
                        randomAnimation.PlayOnceAndSwitch();
                        currentSprite = randomAnimation;
                        break;
                    case "kiss":
                        AddChild(kiss);
                        kiss.PlayOnceAndSwitch();
                        currentSprite = kiss;
                        break;
                }

                // The follow-up is subscribed only when it is non-empty, so an empty goToAnimation
                // leaves the new sprite running with nothing queued.
                queuedAnimation = goToAnimation;

                if (queuedAnimation != string.Empty)
                {
                    currentSprite.SwitchAnimationSignal += SwitchCurrentAnimationSignal;
                }
            }
            else
            {
                this.bNeedsToReactToNewEvent = false;
                this.StartTweenToFood();
            }
        }

        /// <summary>
        /// If the bird is not flying it leaves for the food at once. In flight the trip is deferred
        /// through bNeedsToReactToNewEvent until the next SwitchAnimation call, usually the one
        /// FlyComplete makes when the current flight lands.
        /// </summary>
        public void GoToTheFood()
        {
            if (currentSprite.Name != "fly")
            {
                StartTweenToFood();
            }
            else
            {
                bNeedsToReactToNewEvent = true;
            }
        }

        private void StartTweenToFood()
        {
            // Both timers and their handlers are cleared so that neither a new flight nor a kiss
            // fires during the trip.
            this.flyTimer.Stop();
            this.flyTimer.DispatchComplete -= this.FlyTimerComplete;
            this.kissTimer.Stop();
            this.kissTimer.DispatchComplete -= this.KissTimerComplete;

            this.bFlyToFood = true;

            // Makes the sign of scaleX opposite to the sign of x. For example, x = -100 with
            // scaleX = 1 becomes scaleX = -1. At x == 0 the facing is left unchanged.
            if (this.x < 0 && this.scaleX > 0)
            {
                this.scaleX *= -1;
            }
            else if (this.x > 0 && this.scaleX < 0)
            {
                this.scaleX *= -1;
            }

            // bFlyToFood is already set at this point, so the "fly" case plays the flap sprite and
            // sound but does not start a random flight that would compete with the food tween.
            this.SwitchAnimation("fly", string.Empty);                                 
            
            Go.to(this, 1.5f, foodTween.onComplete(this.LandedAtFood));
        }

        /// <summary>
        /// Sets a fixed facing at the food: a non-blue bird ends with negative scaleX and a blue
        /// bird with positive scaleX. The bird then enters the eating loop, and only after that is
        /// the food-trip flag cleared.
        /// </summary>
        private void LandedAtFood(AbstractTween obj)
        {

            if (!bIsBlue)
            {
                if (this.scaleX > 0)
                {
                    this.scaleX *= -1;
                }
            }
            else
            {
                if (this.scaleX < 0)
                {
                    this.scaleX *= -1;
                }
            }

            this.Eat();
            bFlyToFood = false;
        }

        /// <summary>
        /// Draws a landing index that differs from the previous one, retrying by recursion on a
        /// repeat. For example, with a last index of 2, a draw of 2 is redrawn and a draw of 4 is
        /// kept. Because the field starts at 0, the first leader flight never picks index 0.
        /// </summary>
        private void SetFlyIndex()
        {
            int lastFlyPosIndex = this.flyPositionIndex;

            this.flyPositionIndex = RXRandom.Range(0, this.randomPositions.Count);

            if (this.flyPositionIndex == lastFlyPosIndex)
            {
                SetFlyIndex();
            }
        }

        /// <summary>
        /// Read by followers in LeaderFlyingSignal, so they fly to the same slot in their own list.
        /// </summary>
        public int FlyPositionIndex
        {
            get { return this.flyPositionIndex; }
        }

        private void Fly()
        {   
            this.SetFlyIndex();
            this.FlyTween();
        }

        private void FlyTween()
        {
            // The signal is raised before this bird's own tween starts, so followers receive the
            // index and begin flying in the same call.
            if (bIsLeader && !bIsBlue) FlyingSignal();
            
            Vector2 pos = this.randomPositions[this.flyPositionIndex];

            // Faces the target: a target to the left makes scaleX positive, and a target to the
            // right or at the same x makes it negative. For example, pos.x = 50 with x = 200 and
            // scaleX = -1 turns scaleX to 1.
            if (pos.x < this.x)
            {
                if (this.scaleX < 0)
                {
                    this.scaleX *= -1;
                }
            }
            else if (this.scaleX > 0)
            {
                this.scaleX *= -1;
            }

            Go.to(this, 1.5f, new TweenConfig()
                .floatProp("x", pos.x, false)
                .floatProp("y", pos.y, false)
                .onComplete(FlyComplete));
        }

        /// <summary>
        /// Copies the leader's index before switching. As a follower, the "fly" case does not call
        /// Fly, so the only flight started is this FlyTween to the copied slot.
        /// </summary>
        private void LeaderFlyingSignal()
        {
            this.flyPositionIndex = this.loveBirdLeader.FlyPositionIndex;
            this.SwitchAnimation("fly", string.Empty);            
            this.FlyTween();
        }
   
        /// <summary>
        /// A draw of 0 (from RXRandom.Range(0, 4)) lands straight into idle. Otherwise a blue bird
        /// plays its flourish and then idles. A non-blue bird plays the flourish on a 0 from
        /// RXRandom.Range(0, 3), and on any other draw it goes idle and, if it is a leader, arms
        /// the kiss timer.
        /// </summary>
        private void FlyComplete(AbstractTween obj)
        {
            int randomNumber = RXRandom.Range(0, 4);
                            
            if (randomNumber != 0)
            {
                if (this.bIsBlue)
                {
                    SwitchAnimation("random", "idle");
                }
                else
                {
                    randomNumber = RXRandom.Range(0, 3);

                    if (randomNumber == 0)
                    {
                        SwitchAnimation("random", "idle");
                    }
                    else
                    {
                        SwitchAnimation("idle", string.Empty);

                        if (this.bIsLeader)
                        {
                            this.kissTimer.Start(500, 1);
                            // The handler is attached after Start; KissTimerComplete and
                            // StartTweenToFood detach it again.
                            this.kissTimer.DispatchComplete += KissTimerComplete;
                        }
                    }
                }
            }
            else
            {
                SwitchAnimation("idle", string.Empty);
            }
            
            
        }

        /// <summary>
        /// Plays kiss then idle, then raises KissSignal so that followers kiss at the same time.
        /// </summary>
        private void KissTimerComplete(Timer t, EventArgs e)
        {
            this.kissTimer.DispatchComplete -= KissTimerComplete;
            SwitchAnimation("kiss", "idle");
            KissSignal();
        }

        private void LeaderKissSignal()
        {
            SwitchAnimation("kiss", "idle");
        }

        /// <summary>
        /// The handler is removed first because Update adds a fresh one each time it re-arms the
        /// timer. For a leader, the "fly" case then starts a flight.
        /// </summary>
        private void FlyTimerComplete(Timer t, EventArgs e)
        {
            flyTimer.DispatchComplete -= this.FlyTimerComplete;
            SwitchAnimation("fly", string.Empty);
        }

        /// <summary>
        /// Detaches from the sprite that just finished before SwitchAnimation replaces
        /// currentSprite; after the switch the old sprite could no longer be reached to
        /// unsubscribe. The queued animation is played with nothing queued after it.
        /// </summary>
        private void SwitchCurrentAnimationSignal(EventArgs e)
        {
            this.currentSprite.SwitchAnimationSignal -= this.SwitchCurrentAnimationSignal;
            SwitchAnimation(queuedAnimation, string.Empty);
        }
        
        /// <summary>
        /// Every bird ticks its kiss timer, but only a leader ticks its fly timer, so a follower's
        /// fly timer never completes.
        /// </summary>
        public void Update()
        {
            this.kissTimer.Update();

            if (bIsLeader)
            {
                this.flyTimer.Update();
            }

            this.currentSprite.Animate();

            // Re-arms only while a leader is idle and no fly timer is running. For example, a draw
            // of 6 gives Start(6000, 1). The matching handler is removed when the timer completes
            // or is cancelled, so only one is attached at a time.
            if (currentSprite == idle && bIsLeader && !flyTimer.Running)
            {
                int flyTimeToWait = RXRandom.Range(4, 8) * 1000;
                this.flyTimer.Start(flyTimeToWait, 1);

                flyTimer.DispatchComplete += FlyTimerComplete;
            }
        }
    }
}
