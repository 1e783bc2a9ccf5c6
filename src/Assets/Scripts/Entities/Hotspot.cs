/*
 * Base for on-screen objects the player can interact with. It holds a name, flags for window,
 * interactive, reactive and collectible behaviour, and a bounding box kept in local units. Every
 * constructor multiplies the container scale by the helper's scale factor, so the box and the
 * children scale together. Only the image constructor creates mSprite, and subclasses can also set
 * the protected field themselves; the size properties, SetElement and RemoveSprite read it without
 * a null check. SetBoundingBox can also add a tinted outline sprite that shows the box.
 */
using UnityEngine;

using Assets.Scripts.Utilities;

namespace Assets.Scripts.Entities
{
	class Hotspot : FContainer
	{
		//---------------------------------------------------
		// Fields
		//---------------------------------------------------
		//Sprites
		protected FSprite boxOutline;
		protected FSprite mSprite;

		//Fields
		protected string name = string.Empty;
		protected Rect boundingBox;
		private Color outlineColor = Color.yellow;

		//Booleans to check if we need to interact or not
		protected bool bIsWindow;
		protected bool bInteractive;
		protected bool bReactive;
		protected bool bCollectible;

		//---------------------------------------------------
		// Constructors
		//---------------------------------------------------
		public Hotspot(string _name)
		{
			name = _name;
			this.scale *= Helper.Instance.ScaleFactor;
		}

		/// <summary>
		/// The window form is always interactive and draws its outline in red instead of yellow.
		/// </summary>
		public Hotspot(string _name, bool isWindow)
		{
			name = _name;
			bIsWindow = isWindow;
			bInteractive = true;
			this.scale *= Helper.Instance.ScaleFactor;
			outlineColor = Color.red;
		}

		public Hotspot(string _name, bool isInteractive, bool isReactive, bool isCollectible)
		{
			name = _name;
			bInteractive = isInteractive;
			bReactive = isReactive;
			bCollectible = isCollectible;
			this.scale *= Helper.Instance.ScaleFactor;
		}

		public Hotspot(string _name, string imagePath, bool isInteractive, bool isReactive, bool isCollectible)
		{
			name = _name;
			bInteractive = isInteractive;
			bReactive = isReactive;
			bCollectible = isCollectible;

			mSprite = new FSprite(imagePath);
			this.AddChild(mSprite);
			this.scale *= Helper.Instance.ScaleFactor;
		}

		//---------------------------------------------------
		// Getters and Setters
		//---------------------------------------------------
		public Rect BoundingBox
		{
			get { return boundingBox; }
		}

		/// <summary>
		/// For a box of (-133, -166, 260, 270) at scale 2 and position (100, 50), the result is
		/// (-166, -282, 520, 540).
		/// </summary>
		public Rect LocalRect
		{
			// The box in the parent's space: scaled like the hotspot, then moved by its position.
			get { return new Rect(x + boundingBox.x * scaleX, y + boundingBox.y * scaleY, boundingBox.width * scaleX, boundingBox.height * scaleY); }
		}

		public string Name
		{
			get { return name; }
		}

		public bool IsWindow
		{
			get { return bIsWindow; }
			set { bIsWindow = value; }
		}

		public bool Interactive
		{
			get { return bInteractive; }
			set { bInteractive = value; }
		}

		public bool Reactive
		{
			get { return bReactive; }
			set { bReactive = value; }
		}

		public bool Collectible
		{
			get { return bCollectible; }
			set { bCollectible = value; }
		}

		public float Scale
		{
			// With a sprite, only the sprite is scaled, so the container's scale and LocalRect
			// stay as they were; without one, the container itself is scaled.
			get
			{
				if (mSprite != null)
				{
					return mSprite.scale;
				}
				return scale;
			}
			set
			{
				if (mSprite != null)
				{
					mSprite.scale = value;
				}
				else
				{
					scale = value;
				}
			}
		}

		public float Width
		{
			get {return mSprite.width;}
		}
		
		public float Height
		{
			get {return mSprite.height;}
		}

		public float HalfWidth
		{
			get { return mSprite.width / 2; }
		}

		public float HalfHeight
		{
			get { return mSprite.height / 2; }
		}

		//---------------------------------------------------
		//Public Functions
		//---------------------------------------------------
		public void SetElement(string path)
		{
			mSprite.SetElementByName(path);
		}

		public void RemoveSprite()
		{
			mSprite.RemoveFromContainer();
		}

		public void DrawHitBox()
		{
			// The corners come from LocalRect, and the four edges are drawn in red with
			// Debug.DrawLine whatever outlineColor is set to.
			Vector3 topLeft = new Vector3(0,0,0);
			Vector3 topRight = new Vector3(0,0,0);
			Vector3 botLeft = new Vector3(0,0,0);
			Vector3 botRight = new Vector3(0,0,0);
			
			topLeft.x = LocalRect.xMin;
			topLeft.y = LocalRect.yMin;
			topRight.x = LocalRect.xMax;
			topRight.y = LocalRect.yMin;
			botLeft.x = LocalRect.xMin;
			botLeft.y = LocalRect.yMax;
			botRight.x = LocalRect.xMax;
			botRight.y = LocalRect.yMax;
			
			Debug.DrawLine(topLeft, topRight, Color.red);
			Debug.DrawLine(topRight, botRight, Color.red);
			Debug.DrawLine(botRight, botLeft, Color.red);
			Debug.DrawLine(botLeft, topLeft, Color.red);
		}

		/// <summary>
		/// Left and bottom are the lower-left corner in local units; LocalRect scales the same rect
		/// into the parent's space.
		/// </summary>
		public void SetBoundingBox(float left, float bottom, float width, float height, bool drawBox = false)
		{
			boundingBox = new Rect(left, bottom, width, height);

			if(drawBox)
			{
				// The old outline is removed first, so redrawing leaves a single outline child;
				// when drawBox is false, any earlier outline stays as it was.
				if(boxOutline != null)
				{
					boxOutline.RemoveFromContainer();
				}
				boxOutline = new FSprite("Outline.png");
				boxOutline.width = width;
				boxOutline.height = height;
				// Offsetting by half the size puts the outline's centre at the box's centre, so
				// its edges line up with left and bottom.
				boxOutline.x = left + boxOutline.width/2;
				boxOutline.y = bottom + boxOutline.height/2;
				boxOutline.color = outlineColor;

				this.AddChild(boxOutline);
			}
		}

		public void DrawDebugBox()
		{
			this.DrawHitBox();
		}
	}
}
