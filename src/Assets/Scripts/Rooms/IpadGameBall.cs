using Assets.Scripts.Utilities;

namespace Assets.Scripts.Rooms
{
    /// <summary>
    /// A coloured ball of the iPad game. It moves sideways, starting in the given direction, and
    /// turns at the edges of the half of the screen it is on.
    /// </summary>
    class IpadGameBall : FContainer
    {
        private FSprite ball;
        private bool bMovingLeft;
        private float speed;

        public IpadGameBall(string colour, bool startsLeft)
        {
            this.scale *= Helper.Instance.ScaleFactor;
            speed = 2f * Helper.Instance.ScaleFactor;
            bMovingLeft = startsLeft;

            ball = new FSprite("iPad" + colour + "Ball.png");
            AddChild(ball);
        }

        public float Height
        {
            get { return ball.height * scale; }
        }

        public void Update()
        {
            float halfWidth = ball.width * scale / 2;
            // Negative x is the left half; each half runs from the screen edge to the centre.
            float leftEdge = x < 0 ? -Futile.screen.halfWidth : 0;
            float rightEdge = x < 0 ? 0 : Futile.screen.halfWidth;

            x += bMovingLeft ? -speed : speed;

            if (x - halfWidth <= leftEdge)
            {
                x = leftEdge + halfWidth;
                bMovingLeft = false;
            }
            else if (x + halfWidth >= rightEdge)
            {
                x = rightEdge - halfWidth;
                bMovingLeft = true;
            }
        }
    }
}
