/*
 * Counts ticks at a fixed interval, measured with Unity's Time.time, and only advances when its
 * owner calls Update each frame. Start resets all counters. The first Update after it records the
 * start time, and each interval is measured from there. Once enough time has elapsed, Tick raises
 * DispatchTick. When the count reaches a nonzero total, Tick marks the timer complete, stops it
 * and raises DispatchComplete. A total of zero never completes.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Utilities
{
    class Timer
    {
        public delegate void TickHandler(Timer t, EventArgs e);
        public delegate void CompleteHandler(Timer t, EventArgs e);
        public event TickHandler DispatchTick;
        public event CompleteHandler DispatchComplete;

        /// <summary>
        /// Passed unchanged to both events and stays null unless a caller sets it.
        /// </summary>
        public EventArgs e;

        private bool bRunning = false;
        public bool Running { get { return bRunning; } }

        private bool bComplete = false;
        public bool Complete { get { return bComplete; } }

        private int currentTicks = 0;
        /// <summary>
        /// A value of -1 means the next Update records a new start.
        /// </summary>
        private int startTime = -1;
        private int totalTicks = 0;
        private int totalMilliseconds = 0;     //how many milliseconds between ticks


        public void Start(int milliseconds, int ticks)
        {
            bComplete = false;
            bRunning = true;
            startTime = -1;
            totalMilliseconds = milliseconds;
            totalTicks = ticks;
            currentTicks = 0;
        }

        public void Stop()
        {
            bRunning = false;
        }

        public void Pause()
        {

        }

        private void Tick()
        {
            startTime = -1;          // reset timer start
            currentTicks++;      // increase number of ticks

            // Start(500, 3) completes on the third tick and raises DispatchComplete, but not a
            // third DispatchTick.
            if ((totalTicks != 0) && (currentTicks >= totalTicks))    // timeout!
            {
                Stop();
                bRunning = false;
                bComplete = true;
                if (DispatchComplete != null)
                {
                    DispatchComplete(this, e);
                }
            }

            if (!bComplete && DispatchTick != null)
            {
                DispatchTick(this, e);
            }
        }



        public void Update()
        {
            if (bRunning)
            {
                if (startTime == -1)
                {
                    startTime = (int)(Time.time * 1000);    // start with first update
                }
                int elapsed = Math.Abs((int)(Time.time * 1000) - startTime);
                if (elapsed >= totalMilliseconds)
                {
                    startTime = (int)Time.time;
                    // Tick sets startTime back to -1, so the next Update records a fresh start.
                    Tick();           // time to perform an action
                }
            }
        }

    }
}
