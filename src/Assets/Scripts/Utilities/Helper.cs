namespace Assets.Scripts.Utilities
{
    /// <summary>
    /// Values shared across the game. Built on first use, which can come from a field initialiser
    /// before any MonoBehaviour runs.
    /// </summary>
    class Helper
    {
        private static Helper instance = null;

        public static Helper Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Helper();
                }
                return instance;
            }
        }

        /// <summary>
        /// Screen height over the 768 the art was made for; 1 until GameManager.Start sets it.
        /// </summary>
        private float scaleFactor = 1f;
        public float ScaleFactor
        {
            get { return scaleFactor; }
            set { scaleFactor = value; }
        }

        /// <summary>
        /// The frame rate last measured by the FPS counter.
        /// </summary>
        private int fps = 0;
        public int FPS
        {
            get { return fps; }
            set { fps = value; }
        }
    }
}
