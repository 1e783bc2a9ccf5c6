/*
 * Lazily created singleton Futile container that keeps the player's collected items in a bar along
 * the bottom or right side of the screen, and lets the player drag, double-tap and combine them.
 * Init builds the bar, the bottom-mode buttons and every item sprite up front, so it must run
 * before AddItem or any touch handling. AddItem then places a prebuilt sprite into the items list
 * and inventoryContainer, records the name in itemsUsedDictionary, re-lays the row with AlignItems
 * and asks ItemCollectedManager to show it. A touch that begins on an item makes it
 * itemBeingDragged and moves slide it; ResetItemBeingDragged later either merges it with the item
 * it was dropped on through CheckForItemCombination or snaps it back. Update advances the
 * double-tap timer and the item display, so it has to be called regularly.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Assets.Scripts.Managers;
using Assets.Scripts.Utilities;

namespace Assets.Scripts.Entities
{
	/// <summary>
	/// Implements FSingleTouchableInterface so the Futile touch manager delivers touches once
	/// HandleAddedToContainer registers it.
	/// </summary>
	class Inventory : FContainer, FSingleTouchableInterface
	{
		/// <summary>
		/// Created on first read of Instance and dropped by Reset.
		/// </summary>
		private static Inventory instance = null;
		
		#region Properties
		
		/// <summary>
		/// A fresh object from here has no bar or items yet; Init has to be called on it before
		/// use.
		/// </summary>
		public static Inventory Instance
		{
			get
			{
				if(instance == null)
				{
					instance = new Inventory();
				}
				
				return instance;
			}
		}
		
		public bool SideInventory
		{
			get
			{
				return bSideInventory;
			}
		}
		
		public bool IsEnabled
		{
			get
			{
				return bIsEnabled;
			}
			
			set
			{
				bIsEnabled = value;
			}
		}
		
		/// <summary>
		/// inventoryBar is null until Init runs, so this is only usable after Init.
		/// </summary>
		public float InventoryBarWidth
		{
			get
			{
				return inventoryBar.width;
			}
		}
		
		public bool HasHat
		{
			get
			{
				return bHasHat;
			}
		}
		
		public bool HasCoat
		{
			get
			{
				return bHasCoat;
			}
		}
		
		public InventoryItem ItemBeingDragged
		{
			get
			{
				return itemBeingDragged;
			}
		}
		
		/// <summary>
		/// Turns true when the opening slide starts, not when it ends; Moving covers the time the
		/// slide is running.
		/// </summary>
		public bool InventoryOpen
		{
			get
			{
				return bInventoryShowing;
			}
		}
		
		public bool Moving
		{
			get
			{
				return bInventoryMoving;
			}
		}
		
		#endregion
		
		// Whether this is the side inventory or the bottom one
		private bool bSideInventory = false;
		
		// Whether the player has the Hat and Coat to escape with
		private bool bHasHat = false;
		private bool bHasCoat = false;
		
		// The manager that shows the items you pick up
		private ItemCollectedManager itemCollectedManager;
		
		// Buttons and stuff
		private FButton inventoryClosedButton;
		/// <summary>
		/// inventoryOpenedButton is a plain sprite that fades in over the closed button; presses
		/// only reach inventoryClosedButton. Both exist only in bottom mode.
		/// </summary>
		private FSprite inventoryOpenedButton, inventoryBar;
		/// <summary>
		/// Supplied through SetDownArrow and faded by OpenInventory and CloseInventory, so it has
		/// to be set before either of those runs.
		/// </summary>
		private FButton downArrow;
		private FContainer inventoryContainer;
		
		// Whether this inventory is enabled
		private bool bIsEnabled = true;
		
		// Keeps track of what items got used
		private Dictionary<string, bool> itemsUsedDictionary = new Dictionary<string, bool>();
		
		// Item being dragged
		private InventoryItem itemBeingDragged;
		
		// All possible inventory items
		private InventoryItem bananas,
							charger,
							treat,
							wormFarm,
							birdSeed,
							ironKey,
							pieceOfString,
							fishHook,
							wormAndHook,
							cleaningSupplies, 
							hookAndString, 
							hookStringAndWorms, 
							wrench,
							metalKey,
							fish,
							cellPhoneBattery,
							cellPhone,
							cellPhoneWithoutBattery;
							
		// All items currently in the inventory
		List<InventoryItem> items;
		
		// Double tap for inspect
		private InventoryItem tappedItem;
		/// <summary>
		/// Started by the first tap on an item; its completion clears bTappedOnce, which closes the
		/// double-tap window.
		/// </summary>
		private Timer doubleTapTimer;
		private bool bTappedOnce = false;
		
		private bool bInventoryShowing = false;
		/// <summary>
		/// Set true as each slide starts and flipped back by InventoryDoneMoving when the container
		/// tween finishes.
		/// </summary>
		private bool bInventoryMoving = false;
		
		// Total amount of items that we own
		private int totalItemsOwned = 0;
		
		/// <summary>
		/// Copied once from Helper in the constructor; Init and AlignItems scale sizes and gaps by
		/// it.
		/// </summary>
		private float scaleFactor = 1;
		public Inventory ()
		{
			scaleFactor = Helper.Instance.ScaleFactor;
			
			doubleTapTimer = new Timer();
			itemCollectedManager = new ItemCollectedManager();
		}
		
		// Resets everything, just in case a new level is loaded before the old one is deallocated
		public static void Reset()
		{
			// Only drops the static reference; the next read of Instance builds a new,
			// uninitialised inventory.
			instance = null;
		}
		
		// Initialization
		public void Init(bool side)
		{
			bSideInventory = side;
			
			inventoryContainer = new FContainer();
			AddChild(inventoryContainer);
			
			// If this is a side, VERTICAL inventory
			if(bSideInventory)
			{
				// Setup the inventory bar
				inventoryBar = new FSprite("SideInventoryBar.png");
				inventoryBar.alpha = .75f;
				// In side mode the bar fills the strip to the right of a 1024-wide play area. With
				// screen width 1136 and scale 1 the bar is 112 wide, and its x of 568 - 56 = 512
				// puts it from 456 to 568.
				inventoryBar.width = Futile.screen.width - 1024 * scaleFactor;
				inventoryBar.height = Futile.screen.height;
				inventoryContainer.AddChild(inventoryBar);
				
				inventoryBar.x = Futile.screen.halfWidth - inventoryBar.width / 2;
				
				// Centres the collected-item display over the play area: with the numbers above,
				// -568 + (1136 - 112) / 2 = -56, the middle of -568..456.
				itemCollectedManager.x = -Futile.screen.halfWidth + (Futile.screen.width - inventoryBar.width) / 2;
			}
			//If we're the bottom, horizontal inventory
			else
			{
				// Setup the inventory bar
				inventoryBar = new FSprite("BottomInventoryBar.png");
				inventoryBar.scale *= scaleFactor;
				inventoryBar.alpha = .75f;
				inventoryContainer.AddChild(inventoryBar);
				
				// Puts the bar's top edge at the bottom of the screen, so it stays hidden until
				// OpenInventory raises inventoryContainer by one bar height. With halfHeight 320
				// and bar height 100, y = -370 and the bar spans -420..-320.
				inventoryBar.y = -Futile.screen.halfHeight - inventoryBar.height / 2;
				
				// Make and position the button
				inventoryClosedButton = new FButton("InventoryButtonClosed.png");
				inventoryClosedButton.scale *= Helper.Instance.ScaleFactor;
				// Centres the button 35 scaled units in from the bottom-right corner of the
				// screen.
				inventoryClosedButton.x = Futile.screen.halfWidth - 35 * scaleFactor;
				inventoryClosedButton.y = -Futile.screen.halfHeight + 35 * scaleFactor;
				inventoryClosedButton.SignalPress += InventoryButtonPressed;
				AddChild(inventoryClosedButton);
				
				inventoryOpenedButton = new FSprite("InventoryButtonOpen.png");
				inventoryOpenedButton.scale *= Helper.Instance.ScaleFactor;
				inventoryOpenedButton.x = inventoryClosedButton.x;
				inventoryOpenedButton.y = inventoryClosedButton.y;
				// Starts invisible; OpenInventory fades it in as the bar rises.
				inventoryOpenedButton.alpha = 0;
				AddChild(inventoryOpenedButton);
			}
			
			// Added after inventoryContainer so the collected-item display draws above the bar and
			// items.
			AddChild(itemCollectedManager);
			
			// Initialize items
			items = new List<InventoryItem>();
			
			// Bananas
			bananas = new InventoryItem("banana_Inventory.png", "bananas");
			
			// Bird Seed
			birdSeed = new InventoryItem("birdSeed_Inventory.png", "birdSeed");
			
			// Cell phone
			cellPhone = new InventoryItem("cellPhone_Inventory.png", "cellPhone");
			
			// Cell phone battery
			cellPhoneBattery = new InventoryItem("cellPhoneBattery_Inventory.png", "cellPhoneBattery");
			
			// Cell phone without battery
			cellPhoneWithoutBattery = new InventoryItem("cellPhoneWithoutBattery_Inventory.png", "cellPhoneWithoutBattery");
			
			// Charger
			charger = new InventoryItem("charger_Inventory.png", "charger");
			
			// Cleaning Supplies
			cleaningSupplies = new InventoryItem("cleaningSupplies_Inventory.png", "cleaningSupplies");
			
			// Fish
			fish = new InventoryItem("fish_Inventory.png", "fish");
			
			// Fish hook
			fishHook = new InventoryItem("fishHook_Inventory.png", "fishHook");
			
			// Hook and string
			hookAndString = new InventoryItem("hookAndString_Inventory.png", "hookAndString");
			
			// Hook string and worms
			hookStringAndWorms = new InventoryItem("hookStringAndWorms_Inventory.png", "hookStringAndWorms");
			
			// Iron Key
			ironKey = new InventoryItem("ironKey_Inventory.png", "ironKey");
			
			// Metal key
			metalKey = new InventoryItem("metalKey_Inventory.png", "metalKey");
			
			// Piece of string
			pieceOfString = new InventoryItem("string_Inventory.png", "string");
			
			// Worm and hook
			wormAndHook = new InventoryItem("wormAndHook_Inventory.png", "wormAndHook");
			
			// Treats
			treat = new InventoryItem("treat_Inventory.png", "treat");
			
			// Worm farm
			wormFarm = new InventoryItem("wormFarm_Inventory.png", "wormFarm");
			
			// Wrench
			wrench = new InventoryItem("wrench_Inventory.png", "wrench");
		}
		
		public override void HandleAddedToContainer (FContainer container)
		{
			base.HandleAddedToContainer (container);
			
			// While the inventory is in a container, it receives single touches;
			// HandleRemovedFromContainer undoes this.
			Futile.touchManager.AddSingleTouchTarget(this);	
		}
		
		public override void HandleRemovedFromContainer ()
		{
			base.HandleRemovedFromContainer ();
			
			Futile.touchManager.RemoveSingleTouchTarget(this);	
		}
		
		/// <summary>
		/// Brings the new arrow in line with the current state: hidden while open, and shown again
		/// while closed if it was fully hidden. Any other alpha is left as it is.
		/// </summary>
		public void SetDownArrow(ref FButton arrow)
		{
			downArrow = arrow;
			
			if(bInventoryShowing)
			{
				downArrow.alpha = 0;
			}
			else if(downArrow.alpha == 0)
			{
				downArrow.alpha = 1;
			}
		}
		
		private void InventoryButtonPressed(FButton obj)
		{
			// Presses are ignored while GameManager has interaction switched off.
			if(GameManager.Instance.InteractionEnabled)
			{
				if(bInventoryShowing)
				{	
					CloseInventory();
				}
				else
				{
					OpenInventory();
				}
			}
		}
		
		public void OpenInventory()
		{
			// Ignored while a slide is running, in side mode where the bar never slides, and while
			// hints are enabled.
			if(!bInventoryMoving && !bSideInventory && !HintManager.Instance.Enabled)
			{
				// Each tween moves relative to the current y by one bar height over 0.75 s, so
				// open and close cancel out only because the moving guard stops a new slide before
				// the last one ends.
				Go.to (inventoryOpenedButton, 0.75f, new TweenConfig()
					.floatProp("alpha", 1)
					.floatProp("y", inventoryOpenedButton.y + inventoryBar.height)
					.setEaseType(EaseType.CubicInOut));
					
				Go.to (inventoryClosedButton, 0.75f, new TweenConfig()
					.floatProp("y", inventoryClosedButton.y + inventoryBar.height)
					.setEaseType(EaseType.CubicInOut));
					
				Go.to (downArrow, 0.75f, new TweenConfig()
					.floatProp("alpha", 0)
					);
					
				// Only this tween has an onComplete, so each open or close produces one
				// InventoryDoneMoving call.
				Go.to(inventoryContainer, .75f, new TweenConfig()
					.floatProp("y", inventoryContainer.y + inventoryBar.height)
					.setEaseType(EaseType.CubicInOut)
					.onComplete(InventoryDoneMoving)
					);
					
				bInventoryShowing = true;
				bInventoryMoving = true;
			}
		}
		
		public void CloseInventory()
		{
			if(!bInventoryMoving && !bSideInventory && !HintManager.Instance.Enabled)
			{
				Go.to (inventoryOpenedButton, 0.75f, new TweenConfig()
					.floatProp("alpha", 0)
					.floatProp("y", inventoryOpenedButton.y - inventoryBar.height)
					.setEaseType(EaseType.CubicInOut));
					
				Go.to (inventoryClosedButton, 0.75f, new TweenConfig()
					.floatProp("y", inventoryClosedButton.y - inventoryBar.height)
					.setEaseType(EaseType.CubicInOut));
					
				Go.to (downArrow, 0.75f, new TweenConfig()
					.floatProp("alpha", 1)
					);
				
				Go.to(inventoryContainer, .75f, new TweenConfig()
					.floatProp("y", inventoryContainer.y - inventoryBar.height)
					.setEaseType(EaseType.CubicInOut)
					.onComplete(InventoryDoneMoving)
					);
					
				bInventoryShowing = false;
				bInventoryMoving = true;
			}
		}
		
		private void InventoryDoneMoving(AbstractTween obj)
		{
			// Toggles instead of clearing; every slide sets the flag true and finishes with
			// exactly one callback, so the toggle returns it to false.
			bInventoryMoving = !bInventoryMoving;
		}
		
		#region Touch Handling
		/// <summary>
		/// Returning true claims the touch for this target; false leaves it to other targets. No
		/// new drag starts while one is in progress or a slide is running.
		/// </summary>
		public bool HandleSingleTouchBegan (FTouch touch)
		{
			bool bHitItem = false;
			
			if(bIsEnabled && !bInventoryMoving && itemBeingDragged == null)
			{
				MoveToFront ();
				
				// Look if we hit one of the inventory items!
				for(int i = items.Count - 1; i >= 0; i--)
				{
					InventoryItem item = items[i];
					
					if(item.Interactive == true)
					{						
						// The touch is tested against the box in the item's own local space, so
						// item position and container offset don't matter.
						Vector2 localPosition = item.GlobalToLocal(touch.position);
						
						// Found an item!
						if(item.BoundingBox.Contains(localPosition))
						{
							SoundManager.Instance.PlaySFX("selectItem", 0.5f);
							
							MoveToFront();
							
							// The loop does not stop at a hit, so when boxes overlap the hit found
							// last, at the lowest index, becomes the dragged item.
							itemBeingDragged = item;
							itemBeingDragged.MoveToFront();
							
							bHitItem = true;
						}
					}
				}
			}
			
			return bHitItem;
		}
		
		/// <summary>
		/// The touch is converted into inventoryContainer space because items are its children, so
		/// the item follows the finger even when the container is raised. In bottom mode with the
		/// bar closed nothing moves.
		/// </summary>
		public void HandleSingleTouchMoved (FTouch touch)
		{
			if(bInventoryShowing || bSideInventory)
			{
				// Just slide the item!
				Vector2 touchPos = inventoryContainer.GlobalToLocal(touch.position);
				
				itemBeingDragged.x = touchPos.x;
				itemBeingDragged.y = touchPos.y;
			}
		}
		
		/// <summary>
		/// Detects double taps only; it does not clear itemBeingDragged, which
		/// ResetItemBeingDragged or RemoveItemBeingDraggedFromInventory do. Nothing happens while
		/// the display is already showing an item.
		/// </summary>
		public void HandleSingleTouchEnded (FTouch touch)
		{			
			Debug.Log("Touch Ended");
			
			// Only let them inspect if it's not showing already
			if(itemCollectedManager.ItemBeingShown == string.Empty)
			{
				// Look if they tapped on one of the inventory items!
				bool bFoundItem = false;
				
				for(int i = items.Count - 1; i >= 0; i--)
				{
					if(!bFoundItem)
					{
						InventoryItem item = items[i];
						
						if(item.Interactive == true)
						{
							Vector2 localPosition = item.GlobalToLocal(touch.position);
							
							// Found an item!
							if(item.BoundingBox.Contains(localPosition))
							{
								// The first tap stores the item and starts a 500 ms window. A
								// second tap on the same item inside it shows the item again; a
								// tap on a different item in that window does nothing.
								if(!bTappedOnce)	// First tap...begin timer and wait for double!
								{
									bTappedOnce = true;
									tappedItem = item;
									doubleTapTimer.Start(500, 1);
									// Subscribed on each first tap and unsubscribed in
									// DoubleTapTimerComplete, so there is at most one subscription
									// at a time.
									doubleTapTimer.DispatchComplete += DoubleTapTimerComplete;
								}
								else if(item == tappedItem)  // Make sure it's the same item
								{
									// bTappedOnce is not cleared here; the timer still clears it
									// when the window ends.
									itemCollectedManager.GotItem(item.Name);
								}
								
								// Only the first hit, searching from the end of the list, is
								// handled.
								bFoundItem = true;
							}
						}
					}
				}
			}
		}
		
		public void HandleSingleTouchCanceled (FTouch touch)
		{
		}
		#endregion
		
		public void Update()
		{
			doubleTapTimer.Update();
			itemCollectedManager.Update();
		}
		
		
		// Resets the flag after half a second
		private void DoubleTapTimerComplete(Timer t, EventArgs e)
		{
			doubleTapTimer.DispatchComplete -= DoubleTapTimerComplete;
			
			bTappedOnce = false;
			
			Debug.Log("Reset");
		}
		
		// Gets whether we have gotten some item in the inventory before
		public bool HasGotten(string itemName)
		{
			// True for any name ever added, even after the item was removed, because removal sets
			// the value to true but keeps the key; AddItem relies on this to refuse a second copy.
			return itemsUsedDictionary.ContainsKey(itemName);
		}
		
		// Gets whether we have used some item in the inventory already
		public bool HasUsed(string itemName)
		{
			// Names that were never added report false, the same as items held but not used.
			bool bResult = false;
			
			if(itemsUsedDictionary.ContainsKey(itemName))
			{
				bResult = itemsUsedDictionary[itemName];
			}
			
			return bResult;
		}
		
		// Homes the position and sets it to null
		public void ResetItemBeingDragged()
		{
			// The combination is tried first; if it happened, the dragged item has already been
			// removed and itemBeingDragged is null, so it must not be homed.
			bool bCombo = CheckForItemCombination();
			
			if(!bCombo)
			{
				itemBeingDragged.Position = itemBeingDragged.InventoryPosition;
			}
			
			itemBeingDragged = null;
		}
		
		// Removes the item from the inventory
		public void RemoveItemBeingDraggedFromInventory()
		{
			Debug.Log("Removing: " + itemBeingDragged.Name);
			
			// Marks it used while keeping the key, so HasGotten stays true and it can't be added
			// again.
			itemsUsedDictionary[itemBeingDragged.Name] = true;
			
			itemBeingDragged.RemoveFromContainer();
			items.Remove(itemBeingDragged);
			
			itemBeingDragged = null;
			
			totalItemsOwned--;
			
			// Closes the gap the removed item left in the row.
			AlignItems();
		}
		
		// Removes an item from the inventory
		private void RemoveItem(string itemName)
		{
			// Removes every item with that name, walking backwards so removals don't skip entries;
			// a name not in the list changes nothing.
			InventoryItem item;
			
			// Look for the item with that name
			for(int i = items.Count - 1; i >= 0; i--)
			{
				item = items[i];
				
				if(item.Name == itemName)
				{
					Debug.Log("Removing: " + item.Name);
					
					itemsUsedDictionary[item.Name] = true;
					
					item.RemoveFromContainer();
					items.Remove(item);
					
					totalItemsOwned--;
					
					AlignItems();
				}
			}
		}
		
		// Checks whether the dragged item was dropped on an item it combines with
		private bool CheckForItemCombination()
		{
			// For each item from the end, switches on the dragged item's name and merges when that
			// item is its partner and the item's LocalRect contains the dragged item's position.
			// The pairs are string with fishHook or wormAndHook, fishHook with wormFarm, wormFarm
			// with hookAndString, and the two phone halves. Once a merge happens, bCombo stops the
			// switch from running again, which matters because itemBeingDragged is then null and
			// the list has shrunk.
			bool bCombo = false;
			
			// Look if we hit one of the inventory items!
			for(int i = items.Count - 1; i >= 0; i--)
			{
				if(!bCombo)
				{
					InventoryItem item = items[i];
					
					switch(itemBeingDragged.Name)
					{
						case "string":
						
							// Hook and string
							if(item.Name == "fishHook")
							{
								if(item.LocalRect.Contains(itemBeingDragged.Position))
								{
									// The result is added before the parts are removed; the
									// dragged part goes first, which clears itemBeingDragged, then
									// the partner by name.
									AddItem ("hookAndString");
									RemoveItemBeingDraggedFromInventory();
									RemoveItem ("fishHook");
									bCombo = true;
								}
							}
							// Hook, string and worms
							else if(item.Name == "wormAndHook")
							{
								if(item.LocalRect.Contains(itemBeingDragged.Position))
								{
									AddItem ("hookStringAndWorms");
									RemoveItemBeingDraggedFromInventory();
									RemoveItem ("wormAndHook");
									bCombo = true;
								}
							}
						
							break;
							
						case "fishHook":
						
							// Hook and String
							if(item.Name == "string")
							{
								if(item.LocalRect.Contains(itemBeingDragged.Position))
								{
									AddItem ("hookAndString");
									RemoveItemBeingDraggedFromInventory();
									RemoveItem ("string");
									bCombo = true;
								}
							}
							// Worm and Hook
							else if(item.Name == "wormFarm")
							{
								if(item.LocalRect.Contains(itemBeingDragged.Position))
								{
									AddItem ("wormAndHook");
									RemoveItemBeingDraggedFromInventory();
									RemoveItem ("wormFarm");
									bCombo = true;
								}
							}
							
							break;
							
						case "wormFarm":
						
							// Hook, string and worms
							if(item.Name == "hookAndString")
							{
								if(item.LocalRect.Contains(itemBeingDragged.Position))
								{
									AddItem ("hookStringAndWorms");
									RemoveItemBeingDraggedFromInventory();
									RemoveItem ("hookAndString");
									bCombo = true;
								}
							}
							// Worm and Hook
							else if(item.Name == "fishHook")
							{
								if(item.LocalRect.Contains(itemBeingDragged.Position))
								{
									AddItem ("wormAndHook");
									RemoveItemBeingDraggedFromInventory();
									RemoveItem ("fishHook");
									bCombo = true;
								}
							}
						
							break;
							
						case "hookAndString":
						
							// Hook, string and worms
							if(item.Name == "wormFarm")
							{
								if(item.LocalRect.Contains(itemBeingDragged.Position))
								{
									AddItem ("hookStringAndWorms");
									RemoveItemBeingDraggedFromInventory();
									RemoveItem ("wormFarm");
									bCombo = true;
								}
							}
						
							break;
							
						case "wormAndHook":
						
							// Hook, string and worms
							if(item.Name == "string")
							{
								if(item.LocalRect.Contains(itemBeingDragged.Position))
								{
									AddItem ("hookStringAndWorms");
									RemoveItemBeingDraggedFromInventory();
									RemoveItem ("string");
									bCombo = true;
								}
							}
						
							break;
						
						
						// Cell phones
						case "cellPhoneWithoutBattery":
						
							if(item.Name == "cellPhoneBattery")
							{
								if(item.LocalRect.Contains(itemBeingDragged.Position))
								{
									AddItem ("cellPhone");
									RemoveItemBeingDraggedFromInventory();
									// The dragged half has already been removed by this point, so
									// removing it again by name finds nothing; only the battery
									// call changes the list.
									RemoveItem ("cellPhoneWithoutBattery");
									RemoveItem ("cellPhoneBattery");
									bCombo = true;
								}
							}
						
							break;
							
						case "cellPhoneBattery":
							
							if(item.Name == "cellPhoneWithoutBattery")
							{
								if(item.LocalRect.Contains(itemBeingDragged.Position))
								{
									AddItem ("cellPhone");
									RemoveItemBeingDraggedFromInventory();
									RemoveItem ("cellPhoneWithoutBattery");
									RemoveItem ("cellPhoneBattery");
									bCombo = true;
								}
							}
						
							break;
					}
				}
			}
			
			return bCombo;
		}
		
		// Adds an item of that name to the inventory, setting up its position
		public void AddItem(string itemName)
		{
			// Can only get one of each!
			if(!HasGotten(itemName))
			{
				// "coat" and "oldHat" only set a flag and show a line of text; they never enter
				// items. An unrecognised name adds no sprite, but is still recorded, counted and
				// shown below.
				switch(itemName)
				{
				case "bananas":
		            items.Add(bananas);
					inventoryContainer.AddChild(bananas);
		            break;
		        case "birdSeed":
		            items.Add(birdSeed);
					inventoryContainer.AddChild(birdSeed);
		            break;
		        case "cellPhone":
		            items.Add(cellPhone);
					inventoryContainer.AddChild(cellPhone);
		            break;
		        case "cellPhoneBattery":
		            items.Add(cellPhoneBattery);
					inventoryContainer.AddChild(cellPhoneBattery);
		            break;
		        case "cellPhoneWithoutBattery":
					items.Add(cellPhoneWithoutBattery);
					inventoryContainer.AddChild(cellPhoneWithoutBattery);
		            break;
		        case "charger":
		            items.Add(charger);
					inventoryContainer.AddChild(charger);
		            break;
		        case "cleaningSupplies":
		            items.Add(cleaningSupplies);
					inventoryContainer.AddChild(cleaningSupplies);
		            break;
				// Coat
				case "coat":
		            bHasCoat = true;
		            GameManager.Instance.ShowTextOverlay ("This coat should help me make a clean getaway");
		            break;
		        case "fish":
		            items.Add(fish);
					inventoryContainer.AddChild(fish);
		            break;
		        case "fishHook":
		            items.Add(fishHook);
					inventoryContainer.AddChild(fishHook);
		            break;
		        case "hookAndString":
		            items.Add(hookAndString);
					inventoryContainer.AddChild(hookAndString);
		            break;
		        case "hookStringAndWorms":
		            items.Add(hookStringAndWorms);
					inventoryContainer.AddChild(hookStringAndWorms);
		            break;
		        case "ironKey":
					items.Add(ironKey);
					inventoryContainer.AddChild(ironKey);
		            break;
		        case "metalKey":
					items.Add(metalKey);
					inventoryContainer.AddChild(metalKey);
		            break;
				// Hat
		        case "oldHat":
					bHasHat = true;
		            GameManager.Instance.ShowTextOverlay ("I knew I'd look good in this hat");
		            break;
		        case "string":
					items.Add(pieceOfString);
					inventoryContainer.AddChild(pieceOfString);
		            break;
		        case "treat":
		            items.Add(treat);
					inventoryContainer.AddChild(treat);
		            break;
		        case "wormAndHook":
		            items.Add(wormAndHook);
					inventoryContainer.AddChild(wormAndHook);
		            break;
		        case "wormFarm":
					items.Add(wormFarm);
					inventoryContainer.AddChild (wormFarm);
		            break;
		        case "wrench":
					items.Add (wrench);
					inventoryContainer.AddChild (wrench);
		            break;
		        }
				
				// Add cannot hit a duplicate key here because the HasGotten check above already
				// rejects names that were added before.
				itemsUsedDictionary.Add(itemName, false);
				
				AlignItems();
				
				totalItemsOwned++;
				
				// Shows the newly collected item through the collected-item display.
				itemCollectedManager.GotItem(itemName);
			}
		}
		
		/// <summary>
		/// Lays out items in list order, so the newest item goes at the end of the row; in bottom
		/// mode items share the bar's y and move with the container.
		/// </summary>
		private void AlignItems()
		{
			InventoryItem item;
			
			// Items are packed from the left screen edge (bottom bar) or the top edge (side bar).
			// Each centre is the previous centre plus the previous half size, its own half size
			// and a gap of 25, all times scaleFactor. With scale 1, width 1024 and half widths 40
			// then 30, the first item sits at -512 + 0 + 40 + 25 = -447 and the second at
			// -447 + 40 + 30 + 25 = -352.
			float totalExtentsSoFar = bSideInventory ? Futile.screen.halfHeight : -Futile.screen.halfWidth;
			float prevItemExtent = 0;
			float offset = 25 * scaleFactor;
			
			for(int i = 0; i < items.Count; i++)
			{
				item = items[i];
				
				if(!bSideInventory)
				{
					item.SetPosition(totalExtentsSoFar + prevItemExtent + item.HalfWidth * scaleFactor + offset, inventoryBar.y);
					
					totalExtentsSoFar = item.x;
					prevItemExtent = item.HalfWidth * scaleFactor;
				}
				else
				{
					// The side layout runs downwards from the top edge: with halfHeight 320, scale
					// 1 and a half height of 40, the first item is centred at 320 - 0 - 40 - 25 =
					// 255 on the bar's x.
					item.SetPosition(inventoryBar.x, totalExtentsSoFar - prevItemExtent - item.HalfHeight * scaleFactor - offset);
					
					totalExtentsSoFar = item.y;
					prevItemExtent = item.HalfHeight * scaleFactor;
				}
			}
		}
	}
}
