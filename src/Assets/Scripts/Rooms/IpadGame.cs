/*
 * A counting minigame drawn as a Futile container: a start/exit view zooms away into levels that
 * place balls on each half of the screen, and the player taps the half holding more balls. Flow
 * runs through button signals and Go tween onComplete callbacks: Start leads to ZoomIn,
 * ZoomInComplete, LaunchMiniGameTitleScreen, ShowLevelStart, LaunchMiniGame and then InitLevel. A
 * judged tap calls LevelComplete, whose Next button returns to ShowLevelStart, or LevelLost, which
 * chains GameFaded and RestartGame. currentLevel, bGameRunning and the two ball lists are shared
 * by all these steps, and after level 10 ShowLevelStart ends with ExitMiniGame instead.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Entities;
using Assets.Scripts.Utilities;
using UnityEngine;

namespace Assets.Scripts.Rooms
{
    internal class IpadGame : FContainer, FMultiTouchableInterface
    {
        /// <summary>
        /// Drives ball counts, colour variety and size variation in InitLevel. LevelComplete raises
        /// it, and BackToTitleScreen and RestartGame reset it to 1. Once it passes 10,
        /// ShowLevelStart ends the minigame.
        /// </summary>
        private int currentLevel = 1;

        private FSprite blackBackground;
        private FSprite background;
        private FSprite correctTick;
        private FSprite wrongX;
        private FButton startButton;
        private FButton exitButton;
        private FButton nextButton;
        /// <summary>
        /// Children draw in the order added, so backContainer sits behind viewContainer, which sits
        /// behind gameContainer.
        /// </summary>
        private FContainer backContainer;
        private FContainer viewContainer;
        private FContainer gameContainer;
        private FLabel messageLabel;

        /// <summary>
        /// Only the Counts of these lists decide which side is correct; they are also what
        /// ClearLists removes from display and what Update advances.
        /// </summary>
        private List<IpadGameBall> leftList;
        private List<IpadGameBall> rightList;

        /// <summary>
        /// Gates both touch judging and ball updates. It is set only after InitLevel has placed
        /// every ball, and cleared as soon as a tap is judged.
        /// </summary>
        private bool bGameRunning = false;
        private float moveSpeed = 0f;

        public IpadGame()
        {
            backContainer = new FContainer();
            AddChild(backContainer);

            viewContainer = new FContainer();
            AddChild(viewContainer);

            gameContainer = new FContainer();
            AddChild(gameContainer);

            float scale = Helper.Instance.ScaleFactor;

            blackBackground = new FSprite("BlackBackground.png");
            // Stretched to the full screen rather than scaled, so it covers every resolution
            // behind the view.
            blackBackground.width = Futile.screen.width;
            blackBackground.height = Futile.screen.height;
            backContainer.AddChild(blackBackground);

            background = new FSprite("iPadView.png");
            background.scale *= scale;
            viewContainer.AddChild(background);

            startButton = new FButton("StartButtonUp.png","StartButtonDown.png");
            startButton.scale *= scale;
            startButton.x = -100.0f * scale;
            startButton.y = -180.0f * scale;
            startButton.SignalRelease += ViewStartButtonReleased;
            viewContainer.AddChild(startButton);

            exitButton = new FButton("ExitButtonUp.png", "ExitButtonDown.png");
            exitButton.scale *= scale;
            exitButton.x = 100.0f * scale;
            exitButton.y = -180.0f * scale;
            exitButton.SignalRelease += ExitButtonReleased;
            viewContainer.AddChild(exitButton);

            // With no x set it stays centred, 40 scaled units above the bottom edge. It is only
            // added to the display in LevelComplete.
            nextButton = new FButton("NextButtonUp.png","NextButtonDown.png");
            nextButton.scale *= scale;
            nextButton.y = -Futile.screen.halfHeight + 40.0f * scale;

            // Not shown until ShowLevelStart adds it to gameContainer; its text is replaced there
            // and in GameFaded.
            messageLabel = new FLabel("Dimbo72","Choose the side of the screen\nthat has the most number of objects.");
            messageLabel.scale *= scale;

            // Both marks are positioned per level in InitLevel and revealed on the first judged
            // tap.
            correctTick = new FSprite("iPadTick.png");
            correctTick.scale *= scale;

            wrongX = new FSprite("iPadX.png");
            wrongX.scale *= scale;

            InitLists();

        }

        private void InitLists()
        {
            leftList = new List<IpadGameBall>();
            rightList = new List<IpadGameBall>();
        }

        /// <summary>
        /// Detaches every ball from its container before emptying the lists, so no stale ball stays
        /// on screen or counts toward the next level; empty lists do nothing.
        /// </summary>
        private void ClearLists()
        {
            foreach (IpadGameBall ball in leftList) ball.RemoveFromContainer();
            foreach (IpadGameBall ball in rightList) ball.RemoveFromContainer();

            leftList.Clear();
            rightList.Clear();
        }

        private void InitLevel()
        {
            Debug.Log("InitLevel Called");
            // Coin flip choosing which side gets the larger count, which also decides where the
            // tick and X go.
            bool bLeftHasMore = RXRandom.Range(0, 2) == 1;
            
            if (bLeftHasMore)
            {
                // halfWidth / 2 is the middle of a screen half: with a 1024-wide screen the tick
                // lands at -256 (left) and the X at 256.
                correctTick.x = -Futile.screen.halfWidth / 2.0f;
                wrongX.x = Futile.screen.halfWidth / 2.0f;
            }
            else
            {
                correctTick.x = Futile.screen.halfWidth / 2.0f;
                wrongX.x = -Futile.screen.halfWidth / 2.0f;
            }

            float scale = Helper.Instance.ScaleFactor;

            // Built only to read a ball's Height for the row count; it is never added to a
            // container.
            IpadGameBall tempBall = new IpadGameBall("Black", true);

            Debug.Log("Left Has More: "+bLeftHasMore);
            // The cast truncates. With halfHeight 384 and a Height of 64, 384 / 64 / 2 gives 3. A
            // ball taller than half the half-height gives 0, putting every ball on one row.
            int rows = (int) ((Futile.screen.halfHeight / tempBall.Height) / 2f);
            Debug.Log("ROWS: "+rows);

            // Left balls fill columns leftward from -64 in steps of 128, scaled.
            float currentX = -64.0f * scale;

            // The side with more draws its extra from Range(3, 5) and the other from Range(1, 3),
            // both added to currentLevel, so counts grow each level.
            int count = bLeftHasMore ? currentLevel + RXRandom.Range(3, 5) : currentLevel + RXRandom.Range(1,3);
            bool bJustLeft = false;
            string type = string.Empty;
            for (int i = 0; i< count ; i++)
            {
                bJustLeft = RXRandom.Range(0, 2) == 1;

                // Colour tiers: levels 1–2 use one colour, 3–5 two, and 6 and up three. The left
                // side always uses White/Blue/Green and the right side Black/Red/Yellow.
                if (currentLevel >= 6)
                {
                    int random = RXRandom.Range(0, 3);
                    if (random == 0)
                        type = "White";
                    else if (random == 1)
                        type = "Blue";
                    else
                        type = "Green";
                }
                else if (currentLevel >= 3)
                    type = RXRandom.Range(0, 2) == 1 ? "Blue" : "White";
                else
                    type = "White";

                
                IpadGameBall ball = new IpadGameBall(type, bJustLeft);
                
                ball.x = currentX;
                // With rows 3 and Height 64, a draw of -3 gives y = 64 - 192 = -128. Slots can
                // repeat, so balls may overlap.
                ball.y = ball.Height + (RXRandom.Range(-rows, rows) * ball.Height);
                gameContainer.AddChild(ball);
                leftList.Add(ball);

                // CHALLENGE - Scale the ball size randomly
                int randomSize = 0;

                // Level 5 can only shrink a ball, level 6 can only grow one, and level 7 up can do
                // either. The 0.2 is added to or taken from the scale directly.
                if (currentLevel == 5)
                {
                    randomSize = RXRandom.Range(0, 3);

                    if (randomSize == 1)
                        ball.scale -= 0.2f;
                }

                else if (currentLevel == 6)
                {
                    randomSize = RXRandom.Range(0, 3);

                    if (randomSize == 1)
                        ball.scale += 0.2f;
                }

                else if (currentLevel >= 7)
                {
                    randomSize = RXRandom.Range(0, 3);

                    if (randomSize == 1)
                        ball.scale += 0.2f;

                    else if (randomSize == 0)
                        ball.scale -= 0.2f;
                }

                // Columns run -64, -192, -320 and -448. The next step, -576, falls below -448 and
                // wraps back to -64, so the side uses four columns.
                currentX -= 128.0f * scale;

                if (currentX < -448.0f * scale)
                    currentX = -64.0f * scale;
            }

            // Right side mirrors the left: its columns run 64, 192, 320 and 448, and it gets the
            // larger count exactly when the left does not.
            currentX = 64.0f * scale;
            count = !bLeftHasMore ? currentLevel + RXRandom.Range(3, 5) : currentLevel + RXRandom.Range(1,3);
            for (int i = 0; i < count; i++)
            {
                bJustLeft = RXRandom.Range(0, 2) == 1;

                if (currentLevel >= 6)
                {
                    int random = RXRandom.Range(0, 3);
                    if (random == 0)
                        type = "Black";
                    else if (random == 1)
                        type = "Red";
                    else
                        type = "Yellow";
                }
                else if (currentLevel >= 3)
                    type = RXRandom.Range(0, 2) == 1 ? "Red" : "Black";
                else
                    type = "Black";

                IpadGameBall ball = new IpadGameBall(type, bJustLeft);

                ball.x = currentX;
                ball.y = ball.Height + (RXRandom.Range(-rows, rows) * ball.Height);
                gameContainer.AddChild(ball);
                rightList.Add(ball);

                // CHALLENGE - Scale the ball size randomly
                int randomSize = 0;

                if (currentLevel == 5)
                {
                    randomSize = RXRandom.Range(0, 3);

                    if (randomSize == 1)
                        ball.scale -= 0.2f;
                }

                else if (currentLevel == 6)
                {
                    randomSize = RXRandom.Range(0, 3);

                    if (randomSize == 1)
                        ball.scale += 0.2f;
                }

                else if (currentLevel >= 7)
                {
                    randomSize = RXRandom.Range(0, 3);

                    if (randomSize == 1)
                        ball.scale += 0.2f;

                    else if (randomSize == 0)
                        ball.scale -= 0.2f;
                }

                currentX += 128.0f * scale;

                if (currentX > 448.0f * scale)
                    currentX = 64.0f * scale;
            }
            
            // Set last so taps and Update only act on a fully built level.
            bGameRunning = true;

        }

        public override void HandleAddedToContainer(FContainer container)
        {
            base.HandleAddedToContainer(container);
            // Receives touches only while in the display tree; HandleRemovedFromContainer
            // unregisters it.
            Futile.touchManager.AddMultiTouchTarget(this);
        }

        public override void HandleRemovedFromContainer()
        {
            base.HandleRemovedFromContainer();
            Futile.touchManager.RemoveMultiTouchTarget(this);

            // The room music is restored only if the minigame track is still playing, so leaving
            // from the start view does not restart music.
            if (SoundManager.Instance.MusicPath == "Minigame_1")
            {
                SoundManager.Instance.FadeMusicOut();
                SoundManager.Instance.PlayMusic("PensiveMusic_1",true,0.4f);
            }
        }

        public void HandleMultiTouch(FTouch[] touches)
        {

            if (bGameRunning && GameManager.Instance.InteractionEnabled)
            {
                // The settings button's hit rect is tested in its own local space, so each touch
                // is converted there first.
                FButton settingsButton = GameManager.Instance.SettingsButton;
                foreach (FTouch touch in touches)
                {
                    // Check if the user was trying to click on the Settings button
                    Vector2 settingsButtonLocalPos = settingsButton.GlobalToLocal(touch.position);
                    // Touches that land on the settings button are ignored. Only the Began phase
                    // counts, so a held or moving finger is never judged a second time, and only
                    // while the level is live, so a second finger in the same frame is not either.
                    if (!settingsButton.hitRect.Contains(settingsButtonLocalPos) && touch.phase == TouchPhase.Began && bGameRunning)
                    {
                        // Both marks are shown whatever the outcome, revealing which side was
                        // right; LevelComplete and LevelLost clear bGameRunning, so later touches
                        // this frame fail the check.
                        gameContainer.AddChild(correctTick);
                        gameContainer.AddChild(wrongX);

                        // Screen x below 0 is the left half. If both sides ever held equal counts,
                        // either tap would lose.
                        if(touch.position.x < 0.0f)                       
                        {                          
                            if (leftList.Count > rightList.Count)                         
                                LevelComplete();                        
                            else                         
                                LevelLost();
                            
                        }
                        else if (touch.position.x >= 0.0f)
                        {
                            if (rightList.Count > leftList.Count)                      
                                LevelComplete();                        
                            else                         
                                LevelLost();                            
                        }
                    }
                }
            }
        }

        private void ViewStartButtonReleased(FButton obj)
        {
            
            // Both handlers are detached so neither button fires again during the 1.5 second zoom.
            startButton.SignalRelease -= ViewStartButtonReleased;
            exitButton.SignalRelease -= ExitButtonReleased;
            ZoomIn();
        }

        private void ExitButtonReleased(FButton obj)
        {
            exitButton.SignalRelease -= ExitButtonReleased;
            GameManager.Instance.BackToGorillaRoomGeneric();
            
        }

        private void ExitMiniGame(AbstractTween tween)
        {
            // The treat is shown only once; a second completion skips it and only returns to the
            // room.
            if(!GorillaRoom.Instance.GotTreat)
                GorillaRoom.Instance.ShowTreat();

            GameManager.Instance.BackToGorillaRoomGeneric();
        }

        /// <summary>
        /// Puts the title art and both buttons back into gameContainer at level 1, with Start armed
        /// to go straight to ShowLevelStart.
        /// </summary>
        private void BackToTitleScreen(AbstractTween obj)
        {
            currentLevel = 1;
            
            bGameRunning = false;
            background.alpha = 1.0f;
            background.SetElementByName("TitleScreen.png");
            background.scale = 1.0f * Helper.Instance.ScaleFactor;
            startButton.alpha = 1.0f;
            exitButton.alpha = 1.0f;
            startButton.SignalRelease += ShowLevelStart;

            gameContainer.AddChild(background);
            gameContainer.AddChild(startButton);
            gameContainer.AddChild(exitButton);
        }

        /// <summary>
        /// Runs after the Game Over message: level 1 again, with the Retry-art start button and the
        /// exit button both rearmed and shown.
        /// </summary>
        private void RestartGame(AbstractTween obj)
        {
            currentLevel = 1;
            
            bGameRunning = false;
            startButton.SignalRelease += ShowLevelStart;
            exitButton.SignalRelease += ExitButtonReleased;
            gameContainer.AddChild(exitButton);
            gameContainer.AddChild(startButton);
        }

        private void ZoomIn()
        {
            // Growing to four times size while fading to transparent reads as zooming into the
            // screen; ZoomInComplete runs when it ends.
            Go.to(viewContainer, 1.5f, new TweenConfig().floatProp("scale", 4.0f, false)
                                                        .floatProp("alpha",0.0f,false)
                                                        .onComplete(ZoomInComplete));
        }

        private void ZoomInComplete(AbstractTween obj)
        {
            
            SoundManager.Instance.PlayMusic("Minigame_1", true, 0.4f);
            SoundManager.Instance.StopRoomLoop();
            LaunchMiniGameTitleScreen();
        }

        /// <summary>
        /// The view is discarded for good, and startButton is replaced by a new Retry-art button
        /// that has no handler until RestartGame subscribes one.
        /// </summary>
        private void LaunchMiniGameTitleScreen()
        {
            viewContainer.RemoveFromContainer();
            startButton.RemoveFromContainer();
            exitButton.RemoveFromContainer();

            startButton = new FButton("RetryButtonUp.png", "RetryButtonDown.png");
            startButton.scale *= Helper.Instance.ScaleFactor;
            exitButton.x = 0f;
            gameContainer.AddChild(background);
            ShowLevelStart(null);
        }

        /// <summary>
        /// The default null lets it be called directly as well as from a button signal.
        /// Unsubscribing all three first keeps handlers from piling up across levels; in C#,
        /// removing a handler that was never added does nothing.
        /// </summary>
        private void ShowLevelStart(FButton obj = null)
        {
            
            startButton.SignalRelease -= ShowLevelStart;
            nextButton.SignalRelease -= ShowLevelStart;
            exitButton.SignalRelease -= ExitButtonReleased;
            startButton.RemoveFromContainer();
            exitButton.RemoveFromContainer();
            background.alpha = 1.0f;
            messageLabel.alpha = 1.0f;
            ClearLists();

            // At level 1 the marks were never added or were already removed by GameFaded; at later
            // levels they are still on screen from the last tap.
            if(currentLevel != 1)
            {
                correctTick.RemoveFromContainer();
                wrongX.RemoveFromContainer();
            }
                
            nextButton.RemoveFromContainer();
            // The background is hidden while the level label shows, and LaunchMiniGame shows it
            // again with the game art.
            background.alpha = 0.0f;
            gameContainer.AddChild(messageLabel);

            // Levels 1 through 10 are played; completing level 10 makes currentLevel 11 and takes
            // the else branch.
            if (currentLevel <= 10)
            {
                messageLabel.text = "Level " + currentLevel;
                messageLabel.alpha = 1.0f;
                Go.to(messageLabel, 1.0f, new TweenConfig().floatProp("alpha", 0.0f, false).setDelay(1.0f).onComplete(LaunchMiniGame));
            }
           else
            {
                messageLabel.text = GorillaRoom.Instance.GotTreat == true ? "No more treats today!" : "You get a treat!";
                messageLabel.alpha = 1.0f;
                Go.to(messageLabel, 1.0f, new TweenConfig().floatProp("alpha", 0.0f, false).setDelay(1.0f).onComplete(ExitMiniGame));
            }
        }

        private void LaunchMiniGame(AbstractTween tween)
        {
                
                // The same sprite is reused with new art and stretched to the screen before the
                // balls are placed.
                background.SetElementByName("iPadGameBackground.png");
                background.width = Futile.screen.width;
                background.height = Futile.screen.height;
                background.alpha = 1.0f;
                InitLevel();
            
        }

        private void LevelLost()
        {
            SoundManager.Instance.PlaySFX("minigameWrong", 0.3f);
            bGameRunning = false;
            // After a one-second pause the whole gameContainer fades, taking the balls and marks
            // out together.
            Go.to(gameContainer,1.0f,new TweenConfig().floatProp("alpha",0.0f,false)
                                                        .setDelay(1.0f)
                                                        .onComplete(GameFaded)); 
                                    
        }

        private void GameFaded(AbstractTween obj)
        {
            // The alpha is restored because the fade acted on the whole container that also holds
            // messageLabel and the background.
            gameContainer.alpha = 1.0f;
            background.alpha = 0.0f;
            ClearLists();
            correctTick.RemoveFromContainer();
            wrongX.RemoveFromContainer();
            messageLabel.text = "Game Over!";
            messageLabel.alpha = 1.0f;
            Go.to(messageLabel,1.0f,new TweenConfig().floatProp("alpha",0.0f,false)
                                                        .setDelay(1.0f)
                                                        .onComplete(RestartGame));
        }

        /// <summary>
        /// currentLevel rises before Next is pressed, so ShowLevelStart shows the new level number.
        /// </summary>
        private void LevelComplete()
        {
            SoundManager.Instance.PlaySFX("minigameCorrect", 0.3f);
            bGameRunning = false;
            gameContainer.AddChild(nextButton);
            currentLevel++;
            nextButton.SignalRelease += ShowLevelStart;
        }
        
        /// <summary>
        /// Ball motion only advances while a level is live, so balls freeze once a tap is judged.
        /// </summary>
        public void Update()
        {
            if(bGameRunning)
            {
                foreach (IpadGameBall ball in leftList)
                    ball.Update();

                foreach (IpadGameBall ball in rightList)
                    ball.Update();
            }
        }
    }
}
