/*
 * Shows one room's scene inside a window frame, with optional animal stickers and a down arrow
 * that leads back to a hallway. The constructor stacks three child containers: a full-screen black
 * backdrop, the room, and then the frame, stickers and arrow. SetRoomImage loads a room's atlases
 * through AtlasManager and puts that room singleton in the middle layer, and Update then forwards
 * each frame to it. Leaving a container detaches the room and hides the stickers. Leaving the
 * stage unloads the atlases picked by the stored key.
 */
using Assets.Scripts.Managers;
using Assets.Scripts.Rooms;
using Assets.Scripts.Utilities;
using UnityEngine;

namespace Assets.Scripts.Entities
{
	/// <summary>
	/// Single screen reused for every room. The constructor builds the sprites once; SetRoomImage
	/// sets up each opening and removal tears it down.
	/// </summary>
	internal class WindowView : FContainer
	{
		private static WindowView instance;

		private FButton downArrow;

		/// <summary>
		/// Key from the last SetRoomImage call, which HandleRemovedFromStage switches on. Before
		/// any SetRoomImage call it matches no case, so nothing is unloaded.
		/// </summary>
		private string roomView = string.Empty;

		private FContainer bottomLayer;

		private FContainer middleLayer;

		private FContainer topLayer;

		private FSprite window;

		private FSprite blackBackground;

		private FSprite sticker;

		private FSprite stickerName;

		private FSprite stickerTwo;

		private FSprite stickerNameTwo;

		private FSprite welcomeSticker;

		private Room roomBeingViewed;

		/// <summary>
		/// Read once at construction; every sprite scale and fixed offset such as 80, 25, 386 and
		/// 264 is multiplied by it.
		/// </summary>
		private float scaleFactor;

		public static WindowView Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new WindowView();
				}
				return instance;
			}
		}

		public WindowView()
		{
			this.scaleFactor = Helper.Instance.ScaleFactor;
			this.InitLayers();
			this.blackBackground = new FSprite("BlackBackground.png");
			this.blackBackground.width = Futile.screen.width;
			this.blackBackground.height = Futile.screen.height;
			this.bottomLayer.AddChild(this.blackBackground);
			this.window = new FSprite("windowPane.png");
			// Anchor (0, 1) pins the frame's top-left corner to the screen's top-left at
			// (-halfWidth, halfHeight), so window.x + window.width / 2 below is the frame's
			// horizontal centre.
			this.window.anchorX = 0f;
			this.window.anchorY = 1f;
			this.window.x = -Futile.screen.halfWidth;
			this.window.y = Futile.screen.halfHeight;
			this.window.scale *= this.scaleFactor;
			this.topLayer.AddChild(this.window);
			this.sticker = new FSprite("gorillaWindowSticker.png");
			this.sticker.scale *= this.scaleFactor;
			this.topLayer.AddChild(this.sticker);
			this.stickerName = new FSprite("gorillaStickerName.png");
			this.stickerName.scale *= this.scaleFactor;
			this.stickerName.SetAnchor(0f, -1f);
			this.topLayer.AddChild(this.stickerName);
			this.stickerTwo = new FSprite("penguinWindowSticker02.png");
			this.stickerTwo.scale *= this.scaleFactor;
			this.topLayer.AddChild(this.stickerTwo);
			this.stickerNameTwo = new FSprite("penguinStickerName02.png");
			this.stickerNameTwo.scale *= this.scaleFactor;
			this.stickerNameTwo.SetAnchor(0f, -1f);
			this.topLayer.AddChild(this.stickerNameTwo);
			this.welcomeSticker = new FSprite("welcomeSticker.png");
			this.welcomeSticker.scale *= this.scaleFactor;
			// Centred over the frame, with its top edge 80 scaled units below the screen top: with
			// halfHeight 384, height 60 and scale 1, y = 384 - 30 - 80 = 274.
			this.welcomeSticker.x = this.window.x + this.window.width / 2f;
			this.welcomeSticker.y = Futile.screen.halfHeight - this.welcomeSticker.height / 2f - 80f * this.scaleFactor;
			this.topLayer.AddChild(this.welcomeSticker);
			this.welcomeSticker.isVisible = false;
			this.sticker.isVisible = false;
			this.stickerName.isVisible = false;
			this.stickerNameTwo.isVisible = false;
			this.stickerTwo.isVisible = false;
			this.downArrow = new FButton("DownArrow_Up.png", "DownArrow_Down.png");
			this.downArrow.scale *= this.scaleFactor;
			this.downArrow.x = this.window.x + this.window.width / 2f;
			this.downArrow.y = -Futile.screen.halfHeight + 25f * this.scaleFactor;
			this.topLayer.AddChild(this.downArrow);
		}

		/// <summary>
		/// The arrow handler is attached on each add and detached on removal, so the reused
		/// singleton keeps one handler per opening. With the side inventory, the inventory moves
		/// into this view and stays disabled while the view is shown.
		/// </summary>
		public override void HandleAddedToContainer(FContainer container)
		{
			base.HandleAddedToContainer(container);
			this.downArrow.SignalRelease += DownArrowReleased;
			if (Inventory.Instance.SideInventory)
			{
				base.AddChild(Inventory.Instance);
				Inventory.Instance.IsEnabled = false;
			}
		}

		/// <summary>
		/// Undoes the add and SetRoomImage: it detaches the room, clears its flag, hides every
		/// sticker so the next room starts blank, and returns the side inventory enabled. Atlases
		/// stay loaded until HandleRemovedFromStage.
		/// </summary>
		public override void HandleRemovedFromContainer()
		{
			base.HandleRemovedFromContainer();
			this.downArrow.SignalRelease -= DownArrowReleased;
			this.roomBeingViewed.RemoveFromContainer();
			this.roomBeingViewed.InWindowView = false;
			this.welcomeSticker.isVisible = false;
			this.sticker.isVisible = false;
			this.stickerName.isVisible = false;
			this.stickerTwo.isVisible = false;
			this.stickerNameTwo.isVisible = false;
			if (Inventory.Instance.SideInventory)
			{
				Inventory.Instance.RemoveFromContainer();
				Inventory.Instance.IsEnabled = true;
			}
		}

		/// <summary>
		/// While hints are enabled, the tap is ignored and the handler stays attached. Otherwise
		/// the handler detaches itself first, so a repeat tap does nothing. It then returns to the
		/// long hallway only for exactly "long", and to the short hallway for any other value.
		/// </summary>
		private void DownArrowReleased(FButton obj)
		{
			if (!HintManager.Instance.Enabled)
			{
				this.downArrow.SignalRelease -= DownArrowReleased;
				SoundManager.Instance.PlaySFX("arrowClick", 0.5f);
				if (GameManager.Instance.HallwayToReturnTo == "long")
				{
					GameManager.Instance.BackToLongHallwayGeneric();
					return;
				}
				GameManager.Instance.BackToShortHallwayGeneric();
			}
		}

		public override void HandleRemovedFromStage()
		{
			base.HandleRemovedFromStage();
			// These cases must mirror SetRoomImage so each room's atlases are released. An
			// unrecognized view releases nothing.
			switch (this.roomView)
			{
				case "gorillaWindow":
					AtlasManager.Instance.UnloadAtlases("gorillaRoom");
					break;
				case "yourWindow":
					AtlasManager.Instance.UnloadAtlases("yourRoom");
					break;
				case "birdWindow":
					AtlasManager.Instance.UnloadAtlases("birdRoom");
					break;
				case "foodWindow":
					AtlasManager.Instance.UnloadAtlases("foodRoom");
					break;
				case "kitchenWindow":
					AtlasManager.Instance.UnloadAtlases("kitchen");
					break;
				case "penguinWindow":
					AtlasManager.Instance.UnloadAtlases("penguinRoom");
					break;
				case "storageWindow":
					AtlasManager.Instance.UnloadAtlases("storageRoom");
					break;
			}
			Futile.stage.renderer.Clear();
		}

		/// <summary>
		/// Children added later draw above earlier ones, so this order puts the backdrop under the
		/// room and the frame over both.
		/// </summary>
		private void InitLayers()
		{
			this.bottomLayer = new FContainer();
			this.middleLayer = new FContainer();
			this.topLayer = new FContainer();
			base.AddChild(this.bottomLayer);
			base.AddChild(this.middleLayer);
			base.AddChild(this.topLayer);
		}

		/// <summary>
		/// The sticker's lower-left corner sits 386 scaled units left of and 264 below the frame's
		/// centre. For example, with scale 1, frame centre (-112, 84) and a 100×80 sticker: left is
		/// -498 and bottom is -180. The sticker then sits at (-448, -140), and its label at its
		/// lower-right corner (-398, -180).
		/// </summary>
		private void AddSticker(string _sticker)
		{
			this.welcomeSticker.isVisible = true;
			this.sticker.isVisible = true;
			this.stickerName.isVisible = true;
			float left = this.window.x + this.window.width / 2f - 386f * this.scaleFactor;
			float bottom = this.window.y - this.window.height / 2f - 264f * this.scaleFactor;
			switch (_sticker)
			{
				case "gorilla":
					this.sticker.SetElementByName("gorillaWindowSticker.png");
					break;
				case "toucan":
					this.sticker.SetElementByName("toucanWindowSticker.png");
					break;
				case "penguin":
					this.sticker.SetElementByName("penguinWindowSticker.png");
					break;
			}
			this.sticker.x = left + this.sticker.width / 2f;
			this.sticker.y = bottom + this.sticker.height / 2f;
			this.stickerName.SetElementByName(_sticker + "StickerName.png");
			this.stickerName.x = this.sticker.x + this.sticker.width / 2f;
			this.stickerName.y = this.sticker.y - this.sticker.height / 2f;
			// For penguin, a second sticker is stacked on the first, bottom edge on its top edge,
			// with its label at that sticker's bottom edge and the first label's x.
			if (_sticker == "penguin")
			{
				this.stickerTwo.x = this.sticker.x;
				this.stickerTwo.y = this.sticker.y + this.sticker.height / 2f + this.stickerTwo.height / 2f;
				this.stickerNameTwo.x = this.stickerName.x;
				this.stickerNameTwo.y = this.stickerTwo.y - this.stickerTwo.height / 2f;
				this.stickerTwo.isVisible = true;
				this.stickerNameTwo.isVisible = true;
			}
		}

		/// <summary>
		/// Only the gorilla, bird and penguin views get stickers, shown as gorilla, toucan and
		/// penguin.
		/// </summary>
		public void SetRoomImage(string view)
		{
			this.roomView = view;
			switch (this.roomView)
			{
				case "gorillaWindow":
					AtlasManager.Instance.LoadAtlases("gorillaRoom");
					this.roomBeingViewed = GorillaRoom.Instance;
					this.AddSticker("gorilla");
					break;
				case "yourWindow":
					AtlasManager.Instance.LoadAtlases("yourRoom");
					this.roomBeingViewed = YourRoom.Instance;
					break;
				case "birdWindow":
					AtlasManager.Instance.LoadAtlases("birdRoom");
					this.roomBeingViewed = BirdRoom.Instance;
					this.AddSticker("toucan");
					break;
				case "foodWindow":
					AtlasManager.Instance.LoadAtlases("foodRoom");
					this.roomBeingViewed = FoodRoom.Instance;
					break;
				case "kitchenWindow":
					AtlasManager.Instance.LoadAtlases("kitchen");
					this.roomBeingViewed = Kitchen.Instance;
					break;
				case "penguinWindow":
					AtlasManager.Instance.LoadAtlases("penguinRoom");
					this.roomBeingViewed = PenguinRoom.Instance;
					this.AddSticker("penguin");
					break;
				case "storageWindow":
					AtlasManager.Instance.LoadAtlases("storageRoom");
					this.roomBeingViewed = StorageRoom.Instance;
					break;
			}
			this.roomBeingViewed.InWindowView = true;
			this.middleLayer.AddChild(this.roomBeingViewed);
		}

		public void Update()
		{
			// SetRoomImage must be called first.
			this.roomBeingViewed.Update();
		}
	}
}
