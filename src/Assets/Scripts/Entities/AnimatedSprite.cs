using System;
using UnityEngine;

namespace Assets.Scripts.Entities
{
	/// <summary>
	/// Flipbook sprite: shows "&lt;path&gt;&lt;frame&gt;.png", frames numbered from 1 to
	/// totalRunningFrames, advanced by Animate once per game tick.
	/// </summary>
	class AnimatedSprite : FContainer
	{
		public delegate void CompleteHandler(EventArgs e);
		public event CompleteHandler SwitchAnimationSignal;
		public event CompleteHandler MidAnimationSignal;
		public EventArgs e;

		//Sprite
		protected FSprite mSprite;
		
		//Internal
		protected string name = string.Empty;
		protected bool bLoop = false;

		protected int loopStartFrame = -1;
		protected int frameToDoSomething = 0;	//used to check against a certian frame; useful for transitions i.e. in title screen

		protected int startFrame = 1;
		protected int currentFrame = 1;
		protected int animationFPS = 0;
		protected int totalRunningFrames = 0;	//Used for checking against total frames during loops as well as transitions
		protected int animationCounter = 0;
		protected int animationMax = 0;

		protected bool bPlaying = false;
		private bool bDispatchWhenComplete = false;
		private bool bStopAtEnd = false;
		private bool bResetAfterPlay = false;

		protected string path = string.Empty;

		public AnimatedSprite(string frameName, string file, int totalFrames, int fps, bool play)
		{
			name = frameName;
			path = file;
			totalRunningFrames = totalFrames;
			animationFPS = fps;
			// Ticks per frame assuming 60 ticks a second, in integer division: fps 10 gives 6, fps
			// 8 gives 7; fps 0 throws, fps above 60 gives 0.
			animationMax = 60/animationFPS;
			bPlaying = play;
			currentFrame = 1;

			mSprite = new FSprite(path + currentFrame.ToString() + ".png");
			this.AddChild(mSprite);
		}


		//---------------------------------------------------
		// Getters and Setters
		//---------------------------------------------------
		public float AnchorX
		{
			get { return mSprite.anchorX; }
			set { mSprite.anchorX = value; }
		}

		public float AnchorY
		{
			get { return mSprite.anchorY; }
			set { mSprite.anchorY = value; }
		}

		public float Top
		{
			get { return y + mSprite.height / 2; }
		}

		public float Bottom
		{
			get { return y - mSprite.height / 2; }
		}

		public float Left
		{
			get { return x - mSprite.width / 2; }
		}

		public float Right
		{
			get { return x + mSprite.width / 2; }
		}

		public float Width
		{
			get { return mSprite.width; }
		}

		public float Height
		{
			get { return mSprite.height; }
		}

		public float HalfWidth
		{
			get { return mSprite.width / 2; }
		}

		public float HalfHeight
		{
			get { return mSprite.height / 2; }
		}

		public float Scale
		{
			get { return mSprite.scale; }
			set { mSprite.scale = value; }
		}

		public Rect TextureRectangle
		{
			get { return mSprite.textureRect; }
		}

		public string Name
		{
			get { return name; }
		}

		public int CurrentFrame
		{
			get { return currentFrame; }
			set { currentFrame = value; }
		}

		public int FrameToDoSomething
		{
			get { return frameToDoSomething; }
			set { frameToDoSomething = value; }
		}
		//---------------------------------------------------
		// Public Functions
		//---------------------------------------------------

		//Public
		public void Play()
		{
			bPlaying = true;
		}

		/// <summary>
		/// The stop flag stays set after this call until something clears it; PlayFromStart and
		/// Reset leave it as it is.
		/// </summary>
		public void PlayFrom(int frame, bool stopAtEnd = false)
		{
			ChangeFrame(frame);
			bStopAtEnd = stopAtEnd;
			Play();
		}

		public void Stop()
		{
			bPlaying = false;
			bLoop = false;
		}

		public void PlayOnceAndReset()
		{
			PlayAndStop(false);
			bResetAfterPlay = true;
		}

		public void Reset()
		{
			currentFrame = 1;
			bLoop = false;
		}

		public void PlayFromStart()
		{
			currentFrame = 1;
			bPlaying = true;
			bLoop = false;
		}

		public void PlayOnceAndSwitch()
		{
			PlayFromStart();
			bDispatchWhenComplete = true;
			bLoop = false;
		}

		public void PlayAndStop(bool dispatch)
		{
			bDispatchWhenComplete = dispatch;
			PlayFromStart();
			bStopAtEnd = true;
			bLoop = false;
		}

		public void ChangeFrame(int value)
		{
			currentFrame = value;
			SetFrame();
		}

		private void SetFrame()
		{
			mSprite.SetElementByName(path + currentFrame.ToString() + ".png");
		}

		/// <summary>
		/// With playFromStart the sprite first runs from frame 1; loopStartFrame is recorded for
		/// the loop point either way.
		/// </summary>
		public void LoopFromFrame(int frameToLoopFrom, bool playFromStart = false)
		{
			if (playFromStart)
			{
				PlayFromStart();//play in intro (for it to end on a certain frame) then loop from frame thereafter. currentFrame will be 1 by then.
			}
			else
			{
				currentFrame = frameToLoopFrom;
				SetFrame();
			}

			bLoop = true;
			loopStartFrame = frameToLoopFrom;
		}

		/// <summary>
		/// Call once per tick. A frame advances only when the counter exceeds animationMax, so each
		/// frame lasts animationMax + 1 ticks: fps 10 gives 7 ticks.
		/// </summary>
		public void Animate()
		{
			//Play if the switch is turned on, and not paused
			if (bPlaying)
			{
				//for time control
				animationCounter++;

				//Check if the timer is at rollover
				if (animationCounter > animationMax)
				{
					//Increment the frame and check if it's at the limit, if so roll it back over
					currentFrame++;
					
					// The frame field defaults to 0 and currentFrame never equals 0 here, so this
					// fires only once a frame is set; a handler must be attached by then.
					if(currentFrame == frameToDoSomething)
					{
						MidAnimationSignal(e);
					}
					
					if (currentFrame > totalRunningFrames)
					{
						// A play with neither flag set wraps back and keeps playing: to
						// loopStartFrame when looping, else to startFrame.
						if (bDispatchWhenComplete || bStopAtEnd)
						{
							bPlaying = false;

							if (bDispatchWhenComplete)
							{
								// The completion signal wins over the reset-after-play flag, so
								// with both set no reset happens here.
								SwitchAnimationSignal(e);
							}
							else if(bResetAfterPlay)
							{
								this.ChangeFrame(1);
								bResetAfterPlay = false;
							}
						}
						 
						// Runs whether or not playback stopped, so a finished sprite rests on
						// that frame's number while still showing the last image until SetFrame
						// runs again.
						currentFrame = bLoop ? loopStartFrame : startFrame;
					}

					//Reset the animation timer
					animationCounter = 0;
					
					// Keeps out-of-range frame names from being requested after the wrap above.
					if (currentFrame <= totalRunningFrames)
					{
						SetFrame();
					}
				}
			}
		}
	}
}
