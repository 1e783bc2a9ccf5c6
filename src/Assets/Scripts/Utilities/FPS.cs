/*
 * Displays a smoothed frame rate near the top of the screen and stores it in Helper.FPS. Each
 * Update adds one sample. When updateInterval seconds have passed, the samples are averaged, shown
 * and published, then reset.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Utilities
{
    class FPS : FContainer
    {
        public float updateInterval = 0.5f;

        private float accum = 0;
        private int frames = 0;
        /// <summary>
        /// Counts down from updateInterval; a change to updateInterval takes effect at the next
        /// reset.
        /// </summary>
        private float timeleft;

        private FLabel guiText;

        public FPS()
        {
            float scaleFactor = Helper.Instance.ScaleFactor;

            guiText = new FLabel("Dimbo72", "FPS");
            guiText.scale *= scaleFactor;
            // Sits two-thirds of a scaled text height below the top edge.
            guiText.y = Futile.screen.halfHeight - (guiText.textRect.height / 1.5f) * scaleFactor;
            AddChild(guiText);

            timeleft = updateInterval;
        }

        public void Update()
        {
            timeleft -= Time.deltaTime;
            // Each sample is timeScale / deltaTime. At 60 fps with timeScale 1, about 30 samples
            // of 60 fill 0.5 s, and their average is 60.
            accum += Time.timeScale / Time.deltaTime;
            ++frames;

            if (timeleft <= 0.0)
            {
                float fps = accum / frames;
                guiText.text = String.Format("{0:F2} FPS", fps);
                // The stored value is truncated, so 59.8 becomes 59.
                Helper.Instance.FPS = (int)fps;

                timeleft = updateInterval;
                accum = 0;
                frames = 0;
            }
        }
    }
}
