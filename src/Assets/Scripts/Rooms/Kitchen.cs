/*
 * Builds the kitchen as a lazily created singleton room with three views, left, centre and right,
 * each an FContainer stacked in bottomLayer, where only alpha decides which one shows. An arrow
 * press fades the current view out with a shared alpha tween. When the fade finishes it calls
 * MoveLeft or MoveRight, which fade the next view in, set roomInView and toggle hotspot
 * visibility; bTransitioningViews blocks touches in between. HandleMultiTouch turns taps into
 * collecting items or opening the cupboard, phone view, to-do list and lockers, and turns
 * inventory drops onto the pipe, locker, outlet and charger into puzzle steps. Leaving the room
 * calls ResetRooms, which returns everything to the centre view.
 */
using UnityEngine;
using Assets.Scripts.Entities;
using Assets.Scripts.Utilities;

namespace Assets.Scripts.Rooms
{
	/// <summary>
	/// Implements FMultiTouchableInterface so HandleMultiTouch receives the frame's touches; the
	/// hotspots list is filled here in creation order, and both touch loops walk it backwards.
	/// </summary>
	class Kitchen : Room, FMultiTouchableInterface
	{
		//states
		private enum RoomInView { LEFT, CENTER, RIGHT } ;
		
		/// <summary>
		/// Set once by ShowMetalKey after the wrench fixes the pipe; from then on OpenCupboard
		/// shows the key instead of making the pipe interactive, and ResetRooms hides the key
		/// rather than disabling the pipe.
		/// </summary>
		private bool bUsedWrench = false;
		/// <summary>
		/// True from an arrow release until MoveLeft or MoveRight runs at the end of the fade;
		/// while true, HandleMultiTouch ignores every touch.
		/// </summary>
		private bool bTransitioningViews = false;
		
		//items that are shown/hidden
		private FSprite blackBackground;
		private FSprite openCupboard;
		private FSprite openLocker;
		private FSprite leftBackground;
		private FSprite rightBackground;
		private FSprite padlock;
		private FSprite rightPadlock;
		private FSprite cellPhoneView;
		private FSprite toDoList;

		//arrow navigation
		private FButton leftArrow;
		private FButton rightArrow;
		
		//extra fcontainers for tweening different views
		private FContainer leftRoom;
		private FContainer centerRoom;
		private FContainer rightRoom;

		//hotspots
		private Hotspot lockerOne;
		private Hotspot lockerTwo;
		private Hotspot lockerThree;
		private Hotspot lockerFour;
		private Hotspot lockerFive;
		private Hotspot lockerSix;
		private Hotspot outletHotspot;
		private Hotspot chargerWithoutPhone;
		private Hotspot chargerWithPhone;
		private Hotspot chargingPhone;
		private Hotspot toDoHotspot;
		private Hotspot metalKey;
		private Hotspot cupboardHotspot;
		private Hotspot pipeHotspot;
		private Hotspot cellPhoneWithoutBattery;
		private Hotspot coat;
		
		/// <summary>
		/// Names the container at alpha 1; the Move methods read it to choose the transition and
		/// then set it to the new view.
		/// </summary>
		private RoomInView roomInView;
		
		//Tweens
		TweenConfig fadeOutTween = new TweenConfig()
			.floatProp("alpha",0,false);
		
		/// <summary>
		/// Name of the locker whose door sprite is shown, or empty for none; OpenLocker compares
		/// against it so tapping the open locker again does nothing, and only DisableLockers clears
		/// it.
		/// </summary>
		private string lockerThatIsOpen = string.Empty;

	
		private static Kitchen instance = null;
		/// <summary>
		/// Builds the kitchen on first access and returns that same object until Reset clears it,
		/// so puzzle state such as bUsedWrench and the placed charger survives leaving and
		/// re-entering the room.
		/// </summary>
		public static Kitchen Instance {
			get {
				if (instance == null) {
					instance = new Kitchen ();
				}
				return instance;
			}
		}

		/// <summary>
		/// After this the next Instance call constructs a fresh kitchen with every puzzle step
		/// undone.
		/// </summary>
		public static void Reset() {
			instance = null;
		}

		/// <summary>
		/// Fixed offsets are multiplied by scaleFactor so the layout keeps its proportions; e.g.
		/// with scaleFactor 0.5 the padlock sits 148 units right of RoomCenter instead of 296.
		/// </summary>
		public Kitchen () : base("kitchen") {
			background = new FSprite ("KitchenBackground.png");
			PlaceBackground ();

			leftBackground = new FSprite ("Kitchen_Left.png");
			rightBackground = new FSprite ("Kitchen_Right.png");
			openCupboard = new FSprite ("Kitchen_Cupboard_Unfixed.png");
			openCupboard.scale *= scaleFactor;
			openLocker = new FSprite("Kitchen_Locker.png");
			openLocker.scale *= scaleFactor;
			padlock = new FSprite ("Kitchen_Padlock.png");
			padlock.x = RoomCenter.x + 296 * scaleFactor;
			padlock.y = RoomCenter.y + 31 * scaleFactor;
			padlock.scale *= scaleFactor;
			rightPadlock = new FSprite ("Kitchen_LockerPadlock.png");
			rightPadlock.x = RoomCenter.x-55*scaleFactor;
			rightPadlock.y =
			RoomCenter.y - 25*scaleFactor;
			rightPadlock.scale *= scaleFactor;

			PlaceAnotherBackground (leftBackground);
			PlaceAnotherBackground (rightBackground);
			blackBackground = new FSprite ("BlackBackground.png");
			blackBackground.width = Futile.screen.width;
			blackBackground.height = Futile.screen.height;

			// All three views stay in bottomLayer at once, left below centre below right; only
			// alpha selects the visible one, so hotspots in a faded view must be hidden separately
			// because the touch tests check isVisible, not alpha.
			leftRoom = new FContainer ();
			centerRoom = new FContainer ();
			rightRoom = new FContainer ();
			bottomLayer.AddChild (leftRoom);
			bottomLayer.AddChild (centerRoom);
			bottomLayer.AddChild (rightRoom);
			// The background placed by PlaceBackground is moved into centerRoom so it fades with
			// the centre view.
			background.RemoveFromContainer ();
			centerRoom.AddChild (background);
			leftRoom.AddChild (leftBackground);
			rightRoom.AddChild (rightBackground);
			// The kitchen opens on the centre view.
			leftRoom.alpha = 0;
			rightRoom.alpha = 0;

			//cupboard stuff
			openCupboard.isVisible = false;
			openCupboard.x = RoomCenter.x - 19*scaleFactor;
			openCupboard.y = RoomCenter.y - 223*scaleFactor;
			leftRoom.AddChild(openCupboard);
			// The cupboard, pipe and key hotspots share the open cupboard's position and differ
			// only in their boxes; all start hidden until MoveLeft, OpenCupboard or ShowMetalKey
			// reveal them.
			cupboardHotspot = new Hotspot ("cupboard", true, false, false);
			cupboardHotspot.x = openCupboard.x;
			cupboardHotspot.y = openCupboard.y;
			cupboardHotspot.SetBoundingBox (-300, -60, 575, 225);
			leftRoom.AddChild (cupboardHotspot);
			cupboardHotspot.isVisible = false;
			hotspots.Add (cupboardHotspot);

			pipeHotspot = new Hotspot ("pipe",false,true,false);
			pipeHotspot.x = openCupboard.x;
			pipeHotspot.y = openCupboard.y;
			pipeHotspot.SetBoundingBox (-75, 10, 150, 100);
			leftRoom.AddChild (pipeHotspot);
			pipeHotspot.isVisible = false;
			hotspots.Add (pipeHotspot);

			metalKey = new Hotspot("metalKey", "Kitchen_MetalKey.png", true,false,true);
			metalKey.x = RoomCenter.x - 96 * scaleFactor;
			metalKey.y = RoomCenter.y - 208 * scaleFactor;
			metalKey.SetBoundingBox(-50,-50,100,100);
			hotspots.Add(metalKey);
			metalKey.isVisible = false;
			leftRoom.AddChild(metalKey);

			// The outlet is the only centre hotspot visible from the start; dropping the charger
			// on it shows chargerWithoutPhone, and dropping the phone on that charger shows
			// chargerWithPhone and chargingPhone.
			outletHotspot = new Hotspot ("outlet", false, true, false);
			outletHotspot.x = RoomCenter.x - 267 * scaleFactor;
			outletHotspot.y = RoomCenter.y - 129 * scaleFactor;
			outletHotspot.SetBoundingBox (-17, 29, 35, 60);
			centerRoom.AddChild (outletHotspot);
			outletHotspot.isVisible = true;
			hotspots.Add (outletHotspot);

			chargerWithoutPhone = new Hotspot("chargerWithoutPhone", "Kitchen_ChargerWithoutPhone.png", false, true, false);
			chargerWithoutPhone.x = RoomCenter.x - 244*scaleFactor;
			chargerWithoutPhone.y = RoomCenter.y - 113 *scaleFactor;
			chargerWithoutPhone.SetBoundingBox(-50, -50, 100, 100);
			centerRoom.AddChild(chargerWithoutPhone);
			chargerWithoutPhone.isVisible = false;
			hotspots.Add(chargerWithoutPhone);
			
			chargerWithPhone = new Hotspot("chargerWithPhone", "Kitchen_ChargerWithPhone.png", false, true, false);
			chargerWithPhone.x = RoomCenter.x - 228*scaleFactor;
			chargerWithPhone.y = RoomCenter.y - 76 *scaleFactor;
			chargerWithPhone.SetBoundingBox(-50, -50, 100, 100);
			centerRoom.AddChild(chargerWithPhone);
			chargerWithPhone.isVisible = false;
			hotspots.Add(chargerWithPhone);

			chargingPhone = new Hotspot ("chargingPhone", true);
			chargingPhone.x = RoomCenter.x - 203 * scaleFactor;
			chargingPhone.y = RoomCenter.y - 4 * scaleFactor;
			chargingPhone.SetBoundingBox (-37, -37, 75, 75);
			centerRoom.AddChild (chargingPhone);
			chargingPhone.isVisible = false;
			hotspots.Add(chargingPhone);

			// Phone image shown by OpenCellPhoneView above the black sheet and hidden again by
			// DownArrowReleased.
			cellPhoneView = new FSprite ("CellPhoneView.png");
			cellPhoneView.scale *= scaleFactor;
			cellPhoneView.x = RoomCenter.x;
			cellPhoneView.y = RoomCenter.y;
			centerRoom.AddChild (cellPhoneView);
			cellPhoneView.isVisible = false;

			InitRightRoom ();

			roomInView = RoomInView.CENTER;
			
			// The arrows go on topLayer rather than into a view container, so they never fade with
			// the views; e.g. with background.x 0, width 1024 and scaleFactor 1, the right arrow
			// sits at x 974.
			leftArrow = new FButton("LeftArrowUp.png", "LeftArrowDown.png");
			rightArrow = new FButton ("RightArrowUp.png", "RightArrowDown.png");
			leftArrow.scale *= scaleFactor;
			rightArrow.scale *= scaleFactor;
			leftArrow.x = background.x + 50 * scaleFactor;
			rightArrow.x = background.x + background.width - 50 * scaleFactor;
			leftArrow.SignalRelease += LeftArrowReleased;
			rightArrow.SignalRelease += RightArrowReleased;
			topLayer.AddChild (leftArrow);
			topLayer.AddChild (rightArrow);
			/* padlock has to go in a container,
			 * because it has signal release and that kills for some reason
			 * the rest of the stuff in the room*/
			centerRoom.AddChild (padlock);
		}

		/// <summary>
		/// Fills rightRoom in child order: padlock, open-door sprite, locker hotspots, lockerOne's
		/// phone and coat, the to-do hotspot and the to-do list, so later items draw over earlier
		/// ones. Every hotspot starts hidden until MoveRight shows the lockers.
		/// </summary>
		private void InitRightRoom()
		{
			rightRoom.AddChild (rightPadlock);
			openLocker.isVisible = false;
			rightRoom.AddChild (openLocker);

			// lockerOne is the only locker built with this flag set; OpenLockerOne later makes it
			// interactive and no longer reactive.
			lockerOne = new Hotspot ("lockerOne", false, true, false);
			lockerOne.x = RoomCenter.x - 89 * scaleFactor;
			lockerOne.y = RoomCenter.y - 24 * scaleFactor;
			lockerOne.SetBoundingBox (-64, -250, 128, 563);
			rightRoom.AddChild (lockerOne);
			lockerOne.isVisible = false;
			hotspots.Add (lockerOne);

			// The other lockers are spaced about 130 units times scaleFactor apart and share
			// lockerOne's box and height.
			lockerTwo = new Hotspot ("lockerTwo", true, false, false);
			lockerTwo.x = RoomCenter.x + 50 * scaleFactor;
			lockerTwo.y = RoomCenter.y - 24 * scaleFactor;
			lockerTwo.SetBoundingBox (-64, -250, 128, 563);
			rightRoom.AddChild (lockerTwo);
			lockerTwo.isVisible = false;
			hotspots.Add (lockerTwo);

			lockerThree = new Hotspot ("lockerThree", true, false, false);
			lockerThree.x = RoomCenter.x + 181 * scaleFactor;
			lockerThree.y = RoomCenter.y - 24 * scaleFactor;
			lockerThree.SetBoundingBox (-64, -250, 128, 563);
			rightRoom.AddChild (lockerThree);
			lockerThree.isVisible = false;
			hotspots.Add (lockerThree);

			lockerFour = new Hotspot ("lockerFour", true, false, false);
			lockerFour.x = RoomCenter.x + 310 *scaleFactor;
			lockerFour.y = RoomCenter.y - 24*scaleFactor;
			lockerFour.SetBoundingBox (-64, -250, 128, 563);
			rightRoom.AddChild (lockerFour);
			lockerFour.isVisible = false;
			hotspots.Add (lockerFour);

			lockerFive = new Hotspot ("lockerFive", true, false, false);
			lockerFive.x = RoomCenter.x + 444 *scaleFactor;
			lockerFive.y = RoomCenter.y - 24 *scaleFactor;
			lockerFive.SetBoundingBox (-64, -250, 128, 563);
			rightRoom.AddChild (lockerFive);
			lockerFive.isVisible = false;
			hotspots.Add (lockerFive);

			cellPhoneWithoutBattery = new Hotspot ("cellPhoneWithoutBattery", "Kitchen_CellPhoneWithoutBattery.png",true,false,true);
			cellPhoneWithoutBattery.scale = 0.5f * scaleFactor;
			cellPhoneWithoutBattery.x = RoomCenter.x - 119 * scaleFactor;
			cellPhoneWithoutBattery.y = RoomCenter.y + 131 * scaleFactor;		
			cellPhoneWithoutBattery.SetBoundingBox(-50, -50, 100, 100);
			rightRoom.AddChild(cellPhoneWithoutBattery);
			cellPhoneWithoutBattery.isVisible = false;
			hotspots.Add(cellPhoneWithoutBattery);
			
			coat = new Hotspot("coat", "Kitchen_Coat.png", true, false, true);
			// The coat takes lockerOne's x and sits 100 units times scaleFactor below its centre,
			// so it moves with that locker.
			coat.x = lockerOne.x;
			coat.y = lockerOne.y - 100*scaleFactor;
			coat.SetBoundingBox(-50, -150, 100, 300);
			rightRoom.AddChild(coat);
			coat.isVisible = false;
			hotspots.Add(coat);

			toDoHotspot = new Hotspot ("toDo", true);
			toDoHotspot.x = RoomCenter.x-408*scaleFactor;
			toDoHotspot.y = RoomCenter.y+130*scaleFactor;
			toDoHotspot.SetBoundingBox(-95, -118, 335, 233);
			rightRoom.AddChild(toDoHotspot);
			toDoHotspot.isVisible = false;
			hotspots.Add(toDoHotspot);

			toDoList = new FSprite("ToDoListView.png");
			// Rotated a quarter turn and centred on RoomCenter; ShowToDoList raises it above the
			// black sheet.
			toDoList.rotation = 90;
			toDoList.x = RoomCenter.x;
			toDoList.y = RoomCenter.y;
			toDoList.scale *= scaleFactor;
			rightRoom.AddChild (toDoList);
			toDoList.isVisible = false;
		}

		public override void HandleAddedToContainer (FContainer container)
		{
			base.HandleAddedToContainer (container);
		}
		
		public override void HandleRemovedFromContainer ()
		{
			base.HandleRemovedFromContainer ();
			// Leaving the room always restores the centre view, so the next entry into the
			// singleton starts there.
			ResetRooms();
		}
		
		/// <summary>
		/// MoveLeft and ResetRooms call this when leaving the right view, so no locker, phone or
		/// coat catches taps in the faded container.
		/// </summary>
		private void DisableLockers()
		{
			lockerOne.isVisible = false;
			lockerTwo.isVisible = false;
			lockerThree.isVisible = false;
			lockerFour.isVisible = false;
			lockerFive.isVisible = false;
			openLocker.isVisible = false;
			lockerThatIsOpen = string.Empty;
			cellPhoneWithoutBattery.isVisible = false;
			coat.isVisible = false;
		}
		
		/// <summary>
		/// Shows only the five locker hotspots; the phone and coat appear only when OpenLocker
		/// opens lockerOne.
		/// </summary>
		private void EnableLockers()
		{
			lockerOne.isVisible = true;
			lockerTwo.isVisible = true;
			lockerThree.isVisible = true;
			lockerFour.isVisible = true;
			lockerFive.isVisible = true;
		}

		/// <summary>
		/// Ignored while interaction is off or hints show. Both arrows are unsubscribed first so no
		/// second press can start another fade before the Move callback runs; the matching Move
		/// case subscribes the needed arrow again.
		/// </summary>
		private void RightArrowReleased (FButton obj)
		{
			if (GameManager.Instance.InteractionEnabled &&
				!HintManager.Instance.Enabled) {
				SoundManager.Instance.PlaySFX("arrowClick",0.5f);
				leftArrow.SignalRelease -= LeftArrowReleased;
				rightArrow.SignalRelease -= RightArrowReleased;
				bTransitioningViews = true;
				
				// fadeOutTween is one shared config, so onComplete is set right before each Go.to,
				// and the finished fade calls the direction just pressed.
				switch (roomInView) {
				case RoomInView.CENTER:
					//careful with the create delegate
					//discussed with http://forum.unity3d.com/threads/58814-when-do-i-need-delegate-MoveLeft-Debug.Log("LEFT MOVING")
					Go.to(centerRoom, 0.5f, fadeOutTween.onComplete(MoveRight));
					break;
				case RoomInView.LEFT:
					Go.to(leftRoom, 0.5f, fadeOutTween.onComplete(MoveRight));
					break;
				case RoomInView.RIGHT:
					Go.to(rightRoom, 0.5f, fadeOutTween.onComplete(MoveRight));
					break;
				}		
			}
		}

		/// <summary>
		/// Mirrors RightArrowReleased: fades whichever view shows and lets MoveLeft choose the next
		/// one from roomInView.
		/// </summary>
		private void LeftArrowReleased (FButton obj)
		{
			if (GameManager.Instance.InteractionEnabled &&
				!HintManager.Instance.Enabled) {
				SoundManager.Instance.PlaySFX("arrowClick",0.5f);
				leftArrow.SignalRelease -= LeftArrowReleased;
				rightArrow.SignalRelease -= RightArrowReleased;
				bTransitioningViews = true;
				
				switch (roomInView) {
					case RoomInView.CENTER:
						//careful with the create delegate
						//discussed with http://forum.unity3d.com/threads/58814-when-do-i-need-delegate-MoveLeft-Debug.Log("LEFT MOVING")
						Go.to(centerRoom, 0.5f, fadeOutTween.onComplete(MoveLeft));
					break;
					case RoomInView.LEFT:
						Go.to(leftRoom, 0.5f, fadeOutTween.onComplete(MoveLeft));
					break;
					case RoomInView.RIGHT:
						Go.to(rightRoom, 0.5f, fadeOutTween.onComplete(MoveLeft));
					break;
				}
			}
		}

		/// <summary>
		/// Runs when the fade completes, or with a null tween by default. From centre it reveals
		/// the right view, shows the lockers and to-do hotspot and re-arms only the left arrow;
		/// from left it returns to centre.
		/// </summary>
		private void MoveRight(AbstractTween obj=null)
		{
			switch (roomInView) {
			case RoomInView.CENTER:
				rightRoom.alpha = 1;
				roomInView = RoomInView.RIGHT;
				// centerRoom is now at alpha 0, but these hotspots would still count as visible
				// for touches, so they are hidden.
				outletHotspot.isVisible = false;
				chargingPhone.isVisible = false;
				toDoHotspot.isVisible = true;
				EnableLockers();
				DisableArrow ("right");
				leftArrow.SignalRelease += LeftArrowReleased;
				break;
			case RoomInView.LEFT:
				centerRoom.alpha = 1;
				outletHotspot.isVisible = true;
				// Everything from the left view is hidden so none of it takes taps in the faded
				// leftRoom, and the cupboard closes, so the next visit shows the closed-cupboard
				// hotspot again.
				if (cupboardHotspot.isVisible)
				{
					cupboardHotspot.isVisible = false;
				}
				if (openCupboard.isVisible)
				{
					openCupboard.isVisible = false;
					pipeHotspot.isVisible = false;
				}
				if (metalKey.isVisible) {
					metalKey.isVisible = false;
				} 
				// The phone hotspot comes back only once the phone is on the charger.
				if (chargerWithPhone.isVisible) {
					chargingPhone.isVisible = true;
				}
				roomInView = RoomInView.CENTER;
				EnableArrow ("left");
				rightArrow.SignalRelease += RightArrowReleased;
				break;
			case RoomInView.RIGHT:
				break;
			}
			// Cleared in every case, including the RIGHT case that changes nothing else, so
			// touches resume.
			bTransitioningViews = false;
		}

		/// <summary>
		/// From centre it shows the left view and, unless the cupboard is open, its closed-cupboard
		/// hotspot. From right it returns to centre, and DisableLockers also closes any open
		/// locker.
		/// </summary>
		private void MoveLeft(AbstractTween obj=null)
		{
			switch (roomInView) {
			case RoomInView.CENTER:
				leftRoom.alpha = 1;
				roomInView = RoomInView.LEFT;
				if (!openCupboard.isVisible)
				{
					cupboardHotspot.isVisible = true;
				}
				outletHotspot.isVisible = false;
				chargingPhone.isVisible = false;
				DisableArrow ("left");
				rightArrow.SignalRelease += RightArrowReleased;
				break;
			case RoomInView.LEFT:
				break;
			case RoomInView.RIGHT:
				centerRoom.alpha = 1;
				outletHotspot.isVisible = true;
				toDoHotspot.isVisible = false;
				if (chargerWithPhone.isVisible) {
					chargingPhone.isVisible = true;
				}
				roomInView = RoomInView.CENTER;
				EnableArrow ("right");
				leftArrow.SignalRelease += LeftArrowReleased;
				DisableLockers ();
				break;
			}
			bTransitioningViews = false;
		}

		/// <summary>
		/// Any value other than "left" selects the right arrow.
		/// </summary>
		private void DisableArrow(string side)
		{
			if (side == "left") {
				leftArrow.SignalRelease -= LeftArrowReleased;
				leftArrow.isVisible = false;
				}
			else {
				rightArrow.SignalRelease -= RightArrowReleased;
				rightArrow.isVisible = false;
				}
		}

		private void EnableArrow(string side)
		{
			if (side == "left") {
				leftArrow.SignalRelease += LeftArrowReleased;
				leftArrow.isVisible = true;
				}
			else {
				rightArrow.SignalRelease += RightArrowReleased;
				rightArrow.isVisible = true;
				}
		}
		
		/// <summary>
		/// Returns the kitchen to the centre view with the cupboard and lockers closed. Before the
		/// wrench, the pipe is made non-interactive and OpenCupboard enables it again; after it,
		/// the key is hidden and OpenCupboard shows it again. Only the arrow hidden by the current
		/// side view is re-enabled.
		/// </summary>
		private void ResetRooms()
		{
			if (pipeHotspot.isVisible) {
				pipeHotspot.isVisible = false;
			}
			if (!bUsedWrench) {
				pipeHotspot.Interactive = false;
			} else if (metalKey.isVisible) {
				metalKey.isVisible = false;
			}
			if (roomInView == RoomInView.LEFT) {
				leftRoom.alpha = 0;
				EnableArrow ("left");
			} else if (roomInView == RoomInView.RIGHT) {
				rightRoom.alpha = 0;
				EnableArrow ("right");
			}
			centerRoom.alpha = 1;
			if (chargerWithPhone.isVisible) {
				chargingPhone.isVisible = true;
			}
			toDoHotspot.isVisible = false;
			outletHotspot.isVisible = true;
			roomInView = RoomInView.CENTER;
			openCupboard.isVisible = false;
			cupboardHotspot.isVisible = false;
			CloseLocker ();
			DisableLockers ();
		}

		/// <summary>
		/// Swaps the closed-cupboard hotspot for the open sprite and the pipe; once bUsedWrench is
		/// set, the pipe stays non-interactive and the key is shown instead.
		/// </summary>
		private void OpenCupboard()
		{
			pipeHotspot.isVisible = true;
			openCupboard.isVisible = true;
			if (!bUsedWrench) {
				pipeHotspot.Interactive = true;
			}
			cupboardHotspot.isVisible = false;
			if (bUsedWrench) {
				ShowMetalKey ();
			}
		}
		
		/// <summary>
		/// Also sets bUsedWrench, since the key appears only after the pipe is fixed.
		/// </summary>
		private void ShowMetalKey()
		{
			metalKey.isVisible = true;
			bUsedWrench = true;
		}
		
		private void PlaceCharger()
		{
			chargerWithoutPhone.isVisible = true;
		}
		
		/// <summary>
		/// MoveLeft, MoveRight and ResetRooms test chargerWithPhone.isVisible to restore
		/// chargingPhone when the centre view comes back.
		/// </summary>
		private void PlacePhone()
		{
			chargerWithPhone.isVisible = true;
			chargingPhone.isVisible = true;	
		}

		/// <summary>
		/// Runs when the metal key is dropped on lockerOne: the locker stops taking drops and
		/// starts taking taps, both padlock sprites leave their containers, and the locker opens at
		/// once.
		/// </summary>
		private void OpenLockerOne()
		{
			lockerOne.Reactive = false;
			lockerOne.Interactive = true;
			padlock.RemoveFromContainer();
			rightPadlock.RemoveFromContainer();
			OpenLocker ("lockerOne");
		}

		/// <summary>
		/// Does nothing for the locker already open or while the to-do list covers the view.
		/// Otherwise it closes the previous locker and moves the single door sprite beside the
		/// chosen hotspot; e.g. with scaleFactor 1, lockerTwo at RoomCenter.x + 50, RoomCenter.y -
		/// 24 puts the door at RoomCenter.x - 7, RoomCenter.y + 9.
		/// </summary>
		private void OpenLocker(string lockerName)
		{
			if (lockerName != lockerThatIsOpen && !toDoList.isVisible) {
				CloseLocker ();
				lockerThatIsOpen = lockerName;
				SoundManager.Instance.PlaySFX ("openLocker", 0.4f);
				switch (lockerThatIsOpen) {
				case "lockerOne":
					if (!cellPhoneWithoutBattery.isVisible) {
						cellPhoneWithoutBattery.isVisible = true;
					}
					if (!coat.isVisible)
					{
						coat.isVisible = true;
					}
					break;
				case "lockerTwo":
					break;
				case "lockerThree":
					break;
				case "lockerFour":
					break;
				case "lockerFive":
					break;
				}
				Hotspot locker = GetHotspotByName (lockerThatIsOpen);
				openLocker.isVisible = true;
				openLocker.x = locker.x - 57 * scaleFactor;
				openLocker.y = locker.y + 33 * scaleFactor;
			}
		}

		/// <summary>
		/// Hides lockerOne's contents when that locker is open and always hides the door sprite,
		/// but leaves lockerThatIsOpen set; OpenLocker overwrites it right after, and
		/// DisableLockers clears it.
		/// </summary>
		private void CloseLocker()
		{
			if (lockerThatIsOpen != string.Empty) {
				switch (lockerThatIsOpen) {
				case "lockerOne":
					if (cellPhoneWithoutBattery.isVisible) {
						cellPhoneWithoutBattery.isVisible = false;
					}
					if (coat.isVisible)
					{
						coat.isVisible = false;
					}
					break;
				case "lockerTwo":
					break;
				case "lockerThree":
					break;
				case "lockerFour":
					break;
				case "lockerFive":
					break;
				}

			}
			openLocker.isVisible = false;
		}

		/// <summary>
		/// Opens the list over a screen-sized black sheet added last to rightRoom, then moves the
		/// list in front of it. Both arrows are disabled so the view cannot change while the list
		/// shows, and DownArrowReleased undoes each step.
		/// </summary>
		private void ShowToDoList()
		{
			DisableArrow("left");
			DisableArrow("right");
			toDoHotspot.isVisible = false;
			toDoList.isVisible = true;
			rightPadlock.isVisible = false;
			// The open locker's items are under the black sheet, so they take no taps.
			cellPhoneWithoutBattery.Interactive = false;
			coat.Interactive = false;
			rightRoom.AddChild(blackBackground);
			toDoList.MoveToFront();
		}

		/// <summary>
		/// Follows the same pattern in centerRoom: the black sheet goes on top and the phone view
		/// is brought in front of it, with the charging phone and padlock hidden until
		/// DownArrowReleased closes the view.
		/// </summary>
		private void OpenCellPhoneView()
		{
			DisableArrow("left");
			DisableArrow("right");
			centerRoom.AddChild(blackBackground);
			chargingPhone.isVisible = false;
			cellPhoneView.isVisible = true;
			cellPhoneView.MoveToFront();
			padlock.isVisible = false;
		}
		
		/// <summary>
		/// Acts only when downArrow is fully opaque; it closes an open phone view or to-do list
		/// first and otherwise falls back to the base behaviour.
		/// </summary>
		protected override void DownArrowReleased (FButton obj)
		{
			if (downArrow.alpha == 1) {
				if (cellPhoneView.isVisible) {
					cellPhoneView.isVisible = false;
					chargingPhone.isVisible = true;
					padlock.isVisible = true;
					blackBackground.RemoveFromContainer();
					EnableArrow("left");
					EnableArrow("right");
				} else if (toDoList.isVisible) {
					toDoHotspot.isVisible = true;
					toDoList.isVisible = false;
					rightPadlock.isVisible = true;
					cellPhoneWithoutBattery.Interactive = true;
					coat.Interactive = true;
					blackBackground.RemoveFromContainer();
					// Only the left arrow returns, since the list opens from the right view, where
					// the right arrow stays hidden.
					EnableArrow("left");
				} else {
					base.DownArrowReleased(obj);
				}
			}

		}

		public override void HandleMultiTouch (FTouch[] touches)
		{ 
			//if an object is showing visible/enabled to be interacted with
			//AND
			//the bottom view is showing the LEFT left&right arrows are interactive were visible so perform checks using that
			//AND
			//the window view isnt showing THEN the app can property handle the touch event.
			//Otherwise some of the setup and delegation for the click events (registered to triggermechanisms)
			//get screwed up with lower z depth items grabbing the events. Its tricky to manage 
			if (GameManager.Instance.InteractionEnabled &&
				bRoomEnabled &&
				!bInWindowView &&
				!bTransitioningViews && 
				!HintManager.Instance.Enabled) {
				foreach (FTouch touch in touches) {
					if (touch.phase == TouchPhase.Began) {
						// Walks hotspots from last added to first and does not stop at a hit, so
						// every interactive, visible hotspot under the touch is handled.
						for (int i = hotspots.Count - 1; i >= 0; --i) {
							var hotspot = hotspots [i];
	
						//This next bit is the code in HandleSingleTouch
						if (hotspot.Interactive && hotspot.isVisible) {
								Vector2 p = hotspot.GlobalToLocal(touch.position);
								if (hotspot.BoundingBox.Contains (p)) {
									if (hotspot.Collectible) {
										RemoveHotspot (hotspot, true);
										Inventory.Instance.AddItem (hotspot.Name);
									} else {
										if (hotspot.Name == "cupboard") { 
											OpenCupboard ();
										}
										else if (hotspot.Name == "chargingPhone") {
											OpenCellPhoneView ();
										}
										else if (hotspot.Name == "toDo") {
											ShowToDoList();
										}
										else if (roomInView == RoomInView.RIGHT)
										{
											// Any other tappable hotspot is treated as a locker
											// name, but only in the right view.
											OpenLocker (hotspot.Name);
										}
										Debug.Log (hotspot.Name);
									}
								}
							}
						}
					
					} else if (touch.phase == TouchPhase.Ended) {
						// Set by the first hotspot that accepts the dragged item. It stops later
						// hotspots from acting on the same drop and decides between returning the
						// item and closing the inventory.
						bool handled = false;
						if (Inventory.Instance.ItemBeingDragged != null) {
							for (int i = hotspots.Count - 1; i >= 0; --i) {
								var hotspot = hotspots [i];
								
								if(!handled) {
								Vector2 p = hotspot.GlobalToLocal (touch.position);
								// A wrong item on a matching hotspot leaves handled false, so the
								// search goes on to lower hotspots.
								if (hotspot.Reactive && hotspot.isVisible && hotspot.BoundingBox.Contains (p)) {
										if (hotspot.Name == "pipe") {
											if (Inventory.Instance.ItemBeingDragged.Name == "wrench") {
												Inventory.Instance.RemoveItemBeingDraggedFromInventory ();
												// Fixing the pipe removes its hotspot, swaps the
												// cupboard to the fixed image and makes the key
												// appear.
												pipeHotspot.Interactive = false;
												RemoveHotspot (hotspot, true);
												openCupboard.SetElementByName("Kitchen_Cupboard_Fixed.png");
												ShowMetalKey ();
												SoundManager.Instance.PlaySFX("pipeTighten",0.3f);
												handled = true;
											}
										} else if (hotspot.Name == "lockerOne") {
											if (Inventory.Instance.ItemBeingDragged.Name == "metalKey") {
												Inventory.Instance.RemoveItemBeingDraggedFromInventory ();
												OpenLockerOne ();
												handled = true;
											}
										} else if (hotspot.Name == "outlet") {
											if (Inventory.Instance.ItemBeingDragged.Name == "charger") {
												Inventory.Instance.RemoveItemBeingDraggedFromInventory ();
												RemoveHotspot (hotspot, false);
												PlaceCharger ();
												handled = true;
											}
										} else if (hotspot.Name == "chargerWithoutPhone") {
											// The charger stays visible in the faded centre view, so
											// it takes the phone only while that view shows.
											if (Inventory.Instance.ItemBeingDragged.Name == "cellPhone" && roomInView == RoomInView.CENTER) {
												Inventory.Instance.RemoveItemBeingDraggedFromInventory ();
												RemoveHotspot (hotspot, false);
												PlacePhone ();
												handled = true;
											}
										}
									}
								}
							}
							// A drop on no valid target hands the item back through
							// ResetItemBeingDragged; a used item closes the inventory instead.
							if (!handled) {
								Inventory.Instance.ResetItemBeingDragged ();
							} else {
								Inventory.Instance.CloseInventory ();
							}
						}
					}
				}
			}
		}

	}
}
