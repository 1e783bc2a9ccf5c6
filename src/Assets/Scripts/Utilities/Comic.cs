using System;
using UnityEngine;
using Assets.Scripts.Entities;

namespace Assets.Scripts.Utilities
{
    /// <summary>
    /// Full-screen comic; an ended touch inside the comic closes it through GameManager. The touch
    /// target is registered in the constructor and removed when the comic leaves its container.
    /// </summary>
    public class Comic : FContainer, FMultiTouchableInterface
    {
        private FSprite blackBackground;
        private FSprite comic;

        private Hotspot comicBox;

        public Comic(string name)
        {            
            blackBackground = new FSprite("BlackBackground.png");
            blackBackground.scale *= Helper.Instance.ScaleFactor;
            blackBackground.width = Futile.screen.width;
            blackBackground.height = Futile.screen.height;
            AddChild(blackBackground);

            comic = new FSprite(name + "_Comic.png");
            comic.scale *= Helper.Instance.ScaleFactor;
            comic.rotation = 90;
            AddChild(comic);

            comicBox = new Hotspot("comic");
            // The box matches the comic's scaled bounds and is rotated like the comic at scale 1,
            // so hit tests use the box's own coordinates.
            comicBox.SetBoundingBox(comic.x - (comic.width / 2), comic.y - (comic.height / 2), comic.width, comic.height, false);
            comicBox.rotation = 90;
            comicBox.scale = 1;
            AddChild(comicBox);

            Futile.touchManager.AddMultiTouchTarget(this);
        }

        public override void HandleRemovedFromContainer()
        {
 	        base.HandleRemovedFromContainer();

            Futile.touchManager.RemoveMultiTouchTarget(this);
        }

        #region FMultiTouchableInterface implementation
        public void HandleMultiTouch(FTouch[] touches)
        {
            foreach (FTouch touch in touches)
            {
                if (touch.phase == TouchPhase.Ended)
                {
                    // The touch is converted into the box's space, rotated like the comic but
                    // unscaled, to match the box's scaled coordinates.
                    Vector2 touchPos = comicBox.GlobalToLocal(touch.position);

                    if (comicBox.BoundingBox.Contains(touchPos))
                    {
                        GameManager.Instance.CloseComic(this);
                    }
                }
            }
        }
        #endregion
    }
}
