/*
 * Runs the whole game from one Unity MonoBehaviour: it sets up the Futile stage, tracks which
 * screen is showing and moves between screens, and handles in-app purchases, ads and overlay
 * panels. Every screen change goes through ChangeScreen, which runs Exit for the old screen,
 * updates currentScreen, then runs Enter for the new one. That change is either immediate or
 * deferred until a black fade tween completes. Exit and Enter also unload and load each screen's
 * texture atlases and attach or detach the hint and settings button handlers. Purchase state is
 * cached in fields and stored in PlayerPrefs. The ad and hint flags are reloaded from PlayerPrefs
 * before they are compared or changed.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Entities;
using Assets.Scripts.Rooms;
using Assets.Scripts.Screens;
using Assets.Scripts.Utilities;
using UnityEngine;

public class GameManager : MonoBehaviour
{
	/// <summary>
	/// PlayerPrefs key holding 0 once ads have been removed; if the key is absent, ads are on.
	/// </summary>
	const string ADS_ENABLED = "AdsRemoved";
	/// <summary>
	/// PlayerPrefs key holding 1 once every hint is owned; if the key is absent, the player does
	/// not own all hints.
	/// </summary>
	const string HAS_ALL_HINTS = "HasAllHints";
	/// <summary>
	/// Store product ids, used both in product requests and when matching purchases in the Google
	/// inventory.
	/// </summary>
	public const string ALL_HINTS  = "zoo.all.hints";
	public const string ONE_HINT = "zoo.one.hint";

	/// <summary>
	/// Screens the manager can switch between; Exit, Enter, LoadAtlases, UnloadAtlases and Update
	/// all switch on this value, so a new screen needs a case in each of them.
	/// </summary>
	public enum ScreenType
	{
		LOADING       = 0,
		HINT          = 1,
		LOGO          = 2,
		TITLE         = 3,
		FOOD_ROOM     = 4,
		GORILLA_ROOM  = 5,
		BIRD_ROOM     = 6,
		YOUR_ROOM     = 7,
		PENGUIN_ROOM  = 8,
		STORAGE_ROOM  = 9,
		KITCHEN       = 10,
		LONG_HALLWAY  = 11,
		SHORT_HALLWAY = 12,
		WINDOW_VIEW   = 13,
		IPAD          = 14,
		ALARM         = 15,
		DOOR          = 16,
		GAME_COMPLETE = 17,
		CREDITS       = 18,
		SETTINGS      = 19,
		DEMO_END      = 20
	}

	/// <summary>
	/// Assigned in Start rather than Awake, so Instance reads null until this object's Start has
	/// run.
	/// </summary>
	private static GameManager instance = null;
	public static GameManager Instance
	{
		get
		{
			return instance;
		}
	}

	/// <summary>
	/// Cleared while modal panels (settings, past hints, comics, the cheat screen) are open, and by
	/// ResetEverything; the hint button ignores taps while it is false.
	/// </summary>
	private bool bInteractionEnabled = true;
	public bool InteractionEnabled
	{
		get
		{
			return bInteractionEnabled;
		}
		set
		{
			bInteractionEnabled = value;
		}
	}

	/// <summary>
	/// Screen currently shown; Exit, UnloadAtlases and DisableRoom read it before it is replaced,
	/// and Enter and LoadAtlases read it after.
	/// </summary>
	private ScreenType currentScreen;
	/// <summary>
	/// Target screen held while a fade is in progress, read by SceneFadedOut when the fade
	/// completes.
	/// </summary>
	private ScreenType newScreen;

	FSprite blackOverlay;
	/// <summary>
	/// Parent for the active screen's display objects; ShakeScreen moves this container, so
	/// overlays and the black fade do not shake.
	/// </summary>
	FContainer currentScene;
	FContainer overlayContainer;
	FContainer blackOverlayContainer;
	public FuseBoxx fuseBoxx;

	TitleScreen titleScreen;
	DemoEndScreen demoEndScreen;
	GameCompleteScreen gameCompleteScreen;
	CreditsScreen creditsScreen;
	SettingsPage settingsScreen;
	PastHintsScreen pastHintsScreen;
	LogoScreen logoScreen;
	IpadGame iPadGame;

	FButton hintButton;
	FButton settingsButton;
	public FButton SettingsButton
	{
		get
		{
			return settingsButton;
		}
	}
	TextOverlay textOverlay;

	//For screen shaking
	int shakeCounter;
	int shakeMax;

	/// <summary>
	/// Settings button x when a side inventory is shown, computed once in Start and restored by
	/// MoveSettingsButton(false).
	/// </summary>
	float settingsPositionForSideInventory;

	bool bSideInventory = false;

	/// <summary>
	/// Defaults to "long"; other code reads and sets it through the property below.
	/// </summary>
	string hallwayToReturnTo = "long";
	public string HallwayToReturnTo
	{
		get
		{
			return hallwayToReturnTo;
		}
		set
		{
			hallwayToReturnTo = value;
		}
	}

	bool bDoorUnlocked = false;

	bool bHasInternet = false;
	public bool HasInternet
	{
		get
		{
			return bHasInternet;
		}
	}

	bool productListAvailable = false;
	public bool ProductListAvailable { get { return productListAvailable; } }

	bool bAdsEnabled = true;
	public bool AdsEnabled { get { return bAdsEnabled; } }

	bool bHasAllHints = false;
	int doorsEntered = 0;

	/// <summary>
	/// Delays the game-complete transition after the door sound; it only progresses because Update
	/// calls doorSFXTimer.Update every frame.
	/// </summary>
	Timer doorSFXTimer = new Timer();
	/// <summary>
	/// Shared tween config that fades blackOverlayContainer to full opacity; ChangeScreen attaches
	/// its completion callback each time the config is used.
	/// </summary>
	TweenConfig fadeOutTween = new TweenConfig().floatProp("alpha", 1.0f, false);

	bool bCheatOpen = false;
	CheatScreen cheatScreen;

	Vector2 firstClick;

	string logOutput = string.Empty;

	/// <summary>
	/// Appends value plus a newline to the in-memory log; passing clear empties the log first, so
	/// only this entry remains.
	/// </summary>
	public void LogOutput(string value, bool clear = false)
	{
		if(clear)
		{
			logOutput = string.Empty;
		}
		logOutput += value; logOutput += "\n";
	}

	void Awake()
	{
		// Caps the frame rate before the store is initialised and connectivity is checked.
		Application.targetFrameRate = 60;

		string base64EncodedPublicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
		IAP.init(base64EncodedPublicKey);
		LogOutput("Init'ed");
		// A successful ping also requests the product list when none is cached yet.
		PingConnection();
	}

	/// <summary>
	/// Asks the store for product data on both hint products, listed as consumable. The callback
	/// sets productListAvailable to whether a list came back. The method returns the flag as it is
	/// when the method returns, so the result reflects this request only if the callback has
	/// already run.
	/// </summary>
	public bool RequestProductList()
	{
		string[] skus = {ONE_HINT, ALL_HINTS};
		string[] consumables = {ONE_HINT, ALL_HINTS};

		IAP.requestProductData(consumables, skus, (List<IAPProduct> productList) => {
			if(productList != null)
			{
				productListAvailable = true;
				LogOutput("Product List available - GameManager");
			}
			else
			{
				productListAvailable = false;
				LogOutput("Product List not available - GameManager");
			}
		});

		return productListAvailable;
	}

	/// <summary>
	/// Reloads the ad flag from PlayerPrefs: ads are on unless the key exists and holds 0. Returns
	/// the refreshed value.
	/// </summary>
	bool CheckIfAdsAreEnabled()
	{
		bAdsEnabled = true;

		if(PlayerPrefs.HasKey(ADS_ENABLED))
		{
			if(PlayerPrefs.GetInt(ADS_ENABLED) == 0)
			{
				bAdsEnabled = false;
				LogOutput("Ads Are Not Enabled - CheckIfAdsAreEnabled()");
			}
		}

		return bAdsEnabled;
	}

	/// <summary>
	/// Reloads the all-hints flag from PlayerPrefs: true only when the key exists and holds exactly
	/// 1.
	/// </summary>
	public bool CheckIfHasAllHints()
	{
		bHasAllHints = false;

		if(PlayerPrefs.HasKey(HAS_ALL_HINTS))
		{
			if(PlayerPrefs.GetInt(HAS_ALL_HINTS) == 1)
			{
				bHasAllHints = true;
				LogOutput("Has All Hints - CheckIfHasAllHints()");
			}
		}

		return bHasAllHints;
	}

	/// <summary>
	/// Persists the all-hints flag, writing only when the stored value differs. Setting it to true
	/// writes 1; setting it to false deletes the key, which CheckIfHasAllHints reads as false.
	/// </summary>
	public void SetHasAllHints(bool value)
	{
		if(CheckIfHasAllHints() != value)
		{
			bHasAllHints = value;

			if(bHasAllHints)
			{
				if(PlayerPrefs.HasKey(HAS_ALL_HINTS))
				{
					if(PlayerPrefs.GetInt(HAS_ALL_HINTS) != 1)
					{
						PlayerPrefs.SetInt(HAS_ALL_HINTS, 1);
					}
				}
				else
				{
					PlayerPrefs.SetInt(HAS_ALL_HINTS, 1);
				}
			}
			else
			{
				if(PlayerPrefs.HasKey(HAS_ALL_HINTS))
				{
					PlayerPrefs.DeleteKey(HAS_ALL_HINTS);
				}
			}
		}
	}

	/// <summary>
	/// Persists the ad flag in the inverse way to the hints flag. Disabling ads writes 0, and
	/// enabling them deletes the key, which CheckIfAdsAreEnabled treats as "on".
	/// </summary>
	public void SetAdsEnabled(bool value)
	{
		if(CheckIfAdsAreEnabled() != value)
		{
			bAdsEnabled = value;

			if(bAdsEnabled)
			{
				if(PlayerPrefs.HasKey(ADS_ENABLED))
				{
					PlayerPrefs.DeleteKey(ADS_ENABLED);
				}
			}
			else
			{
				if(PlayerPrefs.HasKey(ADS_ENABLED))
				{
					if(PlayerPrefs.GetInt(ADS_ENABLED) != 0)
					{
						PlayerPrefs.SetInt(ADS_ENABLED, 0);
					}
				}
				else
				{
					PlayerPrefs.SetInt(ADS_ENABLED, 0);
				}
			}
		}
	}

	public void RestorePurchases()
	{
		QueryInventory();
	}

	/// <summary>
	/// Starts a Google Play inventory query and subscribes one handler for success and one for
	/// failure; each handler unsubscribes both so the pair stays single-use.
	/// </summary>
	public void QueryInventory()
	{
		string[] skus  = {ALL_HINTS, ONE_HINT};
		GoogleIAB.queryInventory(skus);

		GoogleIABManager.queryInventorySucceededEvent += GoogleQueryInventorySucceeded;
		GoogleIABManager.queryInventoryFailedEvent += GoogleQueryInventoryFailed;
	}

	void GoogleQueryInventoryFailed(string obj)
	{
		GoogleIABManager.queryInventorySucceededEvent -= GoogleQueryInventorySucceeded;
		GoogleIABManager.queryInventoryFailedEvent -= GoogleQueryInventoryFailed;
	}

	/// <summary>
	/// Rebuilds purchase state from the returned purchases. Any purchased one-hint or all-hints
	/// product turns ads off, and an all-hints purchase also grants every hint. If no matching
	/// purchase is found, including when the list is empty, ads are turned back on.
	/// </summary>
	void GoogleQueryInventorySucceeded (List<GooglePurchase> arg1, List<GoogleSkuInfo> arg2)
	{
		GoogleIABManager.queryInventorySucceededEvent -= GoogleQueryInventorySucceeded;
		GoogleIABManager.queryInventoryFailedEvent -= GoogleQueryInventoryFailed;

		GooglePurchase p;
		bool productPurchased = false;
		for(int i = 0; i < arg1.Count; i++)
		{
			LogOutput("in\n");
			p = arg1[i];
			if(p.productId == ONE_HINT || p.productId == ALL_HINTS)
			{
				if(p.purchaseState == GooglePurchase.GooglePurchaseState.Purchased)
				{
					if(p.productId == ALL_HINTS)
					{
						bHasAllHints = true;
						LogOutput("All hints was found in inventory");
						SetHasAllHints(true);
					}
					productPurchased = true;
					SetAdsEnabled(false);
				}
			}
		}

		if(!productPurchased)
		{
			LogOutput("Ads Are enabled. No items found in inventory.");
			SetAdsEnabled(true);
		}
	}

	/// <summary>
	/// Requests consumption of a product and subscribes a pair of handlers, each of which
	/// unsubscribes both when it fires.
	/// </summary>
	void ConsumeProduct(string productToCheck)
	{
		GoogleIAB.consumeProduct(productToCheck);

		GoogleIABManager.consumePurchaseFailedEvent += ConsumeProductFailed;
		GoogleIABManager.consumePurchaseSucceededEvent += ConsumeProductSucceeded;
	}

	void ConsumeProductSucceeded (GooglePurchase obj)
	{
		LogOutput("Consume Product Succeeded - " + obj.productId);
		GoogleIABManager.consumePurchaseFailedEvent -= ConsumeProductFailed;
		GoogleIABManager.consumePurchaseSucceededEvent -= ConsumeProductSucceeded;
	}

	void ConsumeProductFailed (string obj)
	{
		LogOutput ("Consume Product Failed - " + obj);
		GoogleIABManager.consumePurchaseFailedEvent -= ConsumeProductFailed;
		GoogleIABManager.consumePurchaseSucceededEvent -= ConsumeProductSucceeded;
	}

	/// <summary>
	/// Buys a product only after checking connectivity and the product list. The cached internet
	/// flag is used if set; otherwise a new ping is tried. On success, all hints are persisted and
	/// unlocked for the all-hints product, or one hint is shown for the one-hint product, and ads
	/// are disabled in both cases.
	/// </summary>
	public void PurchaseProduct(string product)
	{
		bool bProductListOkay = false;

		if(bHasInternet)
		{
			if(productListAvailable)
			{
				LogOutput("Product List Is Available");
				bProductListOkay = true;
			}
			else
			{
				// Relies on RequestProductList's immediate return value; if the store replies
				// later, this attempt does not proceed.
				if(RequestProductList())
				{
					bProductListOkay = true;
				}
			}
		}
		else
		{
			if(PingConnection())
			{
				if(RequestProductList())
				{
					bProductListOkay = true;
				}
			}
			else
			{
				LogOutput("There Is No Internet - PurchaseProduct()");
			}
		}

		if(bProductListOkay)
		{
			IAP.purchaseNonconsumableProduct(product, (bool didSucceed) =>
			{
				LogOutput("purchasing product " + product + " result: " + didSucceed);
				if(didSucceed == true)
				{
					if(product == ALL_HINTS)
					{
						SetHasAllHints(true);
						HintManager.Instance.AllHintsPurchased();
					}
					else if(product == ONE_HINT)
					{
						HintManager.Instance.ShowSingleHint();
					}

					SetAdsEnabled(false);
				}
			});
		}
	}

	// Use this for initialization
	void Start ()
	{
		// Sets the singleton here, so other objects that read GameManager.Instance must do so
		// after this Start.
		instance = this;

		// One resolution level at 1024 with the origin at screen centre, so positions below are
		// offsets from the middle of the screen.
		FutileParams fparams = new FutileParams(true, true, false, false);
		fparams.AddResolutionLevel(1024.0f, 1.0f, 1.0f, string.Empty);
		fparams.shouldLerpToNearestResolutionLevel = false;
		fparams.origin = new Vector2(0.5f, 0.5f);
		Futile.instance.Init(fparams);

		Futile.shouldRemoveAtlasElementFileExtensions = false;

		//Set up side scaling here
		//Do check for target resolution, and set side scale.
		//If it is not the desired resolution, set some flags here for side scrolling inventory and things like that
		if(Futile.screen.height != 768.0f)
		{
			Helper.Instance.ScaleFactor = Futile.screen.height / 768.0f;
			Debug.Log("Scale Factor: " + Helper.Instance.ScaleFactor);

			//each room will need to look at this
			float stageRatio = Futile.screen.width / Futile.screen.height;
			// Rounds the aspect ratio to one decimal before comparing. A 1024x768 screen gives
			// 1.333, which rounds to 1.3, so there is no side inventory. A 1920x1080 screen gives
			// 1.777, which rounds to 1.8, so a side inventory is used.
			stageRatio = (float)Math.Round(stageRatio, 1);
			bSideInventory = stageRatio != 1.3f;
		}

		//Load common atlases here, that will be used throughout game
		Futile.atlasManager.LoadAtlas("Atlases/GorillaAnimationsAtlasOne");
		Futile.atlasManager.LoadAtlas("Atlases/GorillaAnimationsAtlasTwo");
		Futile.atlasManager.LoadAtlas("Atlases/GeneralBackgroundsAtlasOne");
		Futile.atlasManager.LoadAtlas("Atlases/ScreensAtlasOne");
		Futile.atlasManager.LoadAtlas("Atlases/InventoryAtlasOne");
		Futile.atlasManager.LoadAtlas("Atlases/ItemCollectedAtlas");
		Futile.atlasManager.LoadAtlas("Atlases/AlarmsAtlas");
		Futile.atlasManager.LoadAtlas("Atlases/UIAtlasOne");

		Futile.atlasManager.LoadFont("Dimbo72", "Dimbo_72_0.png", "Atlases/Dimbo_72", 0, 0);
		Futile.atlasManager.LoadFont("DimboBlack72", "Dimbo_Black_72_0.png", "Atlases/Dimbo_Black_72", 0, 0);

		// Containers are added to the stage in order: scene, then overlay, then black fade. Later
		// children draw above earlier ones, so the fade covers everything and overlays cover the
		// scene.
		currentScene = new FContainer();
		Futile.stage.AddChild(currentScene);

		//Init the inventory
		Inventory.Instance.Init(bSideInventory);

		overlayContainer = new FContainer();
		Futile.stage.AddChild(overlayContainer);

		blackOverlayContainer = new FContainer();
		// Starts transparent; ChangeScreen fades it to opaque, and SceneFadedOut snaps it back to
		// 0.
		blackOverlayContainer.alpha = 0.0f;
		Futile.stage.AddChild(blackOverlayContainer);

		blackOverlay = new FSprite("BlackBackground.png");
		blackOverlay.width = Futile.screen.width;
		blackOverlay.height = Futile.screen.height;
		blackOverlayContainer.AddChild(blackOverlay);

		hintButton = new FButton("HintButtonUp.png", "HintButtonDown.png");
		hintButton.scale *= Helper.Instance.ScaleFactor;
		// Places the hint button in the top-left corner, 60 scaled pixels in from each edge; it
		// stays hidden until the title screen is left.
		hintButton.x = -Futile.screen.halfWidth + 60*Helper.Instance.ScaleFactor;
		hintButton.y = Futile.screen.halfHeight - 60*Helper.Instance.ScaleFactor;
		hintButton.isVisible = false;
		PlaceInFrontOfEverything(hintButton);

		settingsScreen = new SettingsPage();
		pastHintsScreen = new PastHintsScreen();

		settingsButton = new FButton("SettingsButtonUp.png", "SettingsButtonDown.png");
		settingsButton.scale *= Helper.Instance.ScaleFactor;

		// Puts the settings button at the right edge of the scaled 1024-wide play area instead of
		// the screen edge. At 1920x1080, 1024*1.40625 = 1440, leaving a 480-pixel strip, so x =
		// 960 - 480 minus half the scaled button width and a 10*1.40625 margin.
		settingsPositionForSideInventory = Futile.screen.halfWidth - (Futile.screen.width - 1024.0f * Helper.Instance.ScaleFactor) - settingsButton.hitRect.width/2*Helper.Instance.ScaleFactor - 10*Helper.Instance.ScaleFactor;
		settingsButton.x = bSideInventory ? settingsPositionForSideInventory : Futile.screen.halfWidth - settingsButton.hitRect.width/2*Helper.Instance.ScaleFactor - 10*Helper.Instance.ScaleFactor;
		settingsButton.y = Futile.screen.halfHeight - settingsButton.hitRect.height/2*Helper.Instance.ScaleFactor - 10*Helper.Instance.ScaleFactor;
		settingsButton.isVisible = false;
		PlaceInFrontOfEverything(settingsButton);

		textOverlay = new TextOverlay();
		if(Inventory.Instance.SideInventory)
		{
			// Centres the text overlay over the part of the screen not taken by the inventory bar.
			textOverlay.x = -Futile.screen.halfWidth + (Futile.screen.width - Inventory.Instance.InventoryBarWidth)/2;
		}

		PlaceInFrontOfEverything(HintManager.Instance);

		cheatScreen = new CheatScreen();
		cheatScreen.Disable();
		PlaceInFrontOfEverything(cheatScreen);
		
		// LOADING has no Exit work, so the first ChangeScreen only loads and attaches the logo.
		currentScreen = ScreenType.LOADING;

		ChangeScreen(ScreenType.LOGO, false);
	}

	/// <summary>
	/// Every overlay shares one container, so a node added later draws above earlier overlays.
	/// </summary>
	public void PlaceInFrontOfEverything(FNode node)
	{
		overlayContainer.AddChild(node);
	}

	public void RemoveFromOverlay(FNode node)
	{
		overlayContainer.RemoveChild(node);
	}

	/// <summary>
	/// Ignores taps while interaction is off or an inventory item is being dragged. It unsubscribes
	/// itself so the hint panel cannot be opened twice, and slides the button 150 scaled pixels
	/// left; CloseHintManager reverses both steps.
	/// </summary>
	void HintButtonReleased(FButton obj)
	{
		if(bInteractionEnabled && Inventory.Instance.ItemBeingDragged == null)
		{
			HintManager.Instance.Enable();
			hintButton.SignalRelease -= HintButtonReleased;
			Go.to(hintButton, 0.25f, new TweenConfig().floatProp("x", hintButton.x - 150*Helper.Instance.ScaleFactor, false));
		}
	}

	/// <summary>
	/// Starts a chain of 0.1-second tweens to random offsets of the current scene.
	/// ShakeMoveComplete continues the chain, so the scene shakes but overlays do not.
	/// </summary>
	public void ShakeScreen(int max)
	{
		shakeCounter = 0;
		shakeMax = max;
		Go.to(currentScene, 0.1f, new TweenConfig().floatProp("x", RXRandom.Range(-10, 11), false).floatProp("y", RXRandom.Range(-10, 11), false).onComplete(ShakeMoveComplete));
	}

	void ShakeMoveComplete(AbstractTween obj)
	{
		// The chain runs shakeMax + 1 moves. With max 3, the counter reaches 1, 2 and 3 and starts
		// a new tween each time; at 4 it stops and resets the position to 0,0.
		shakeCounter++;
		if(shakeCounter <= shakeMax)
		{
			Go.to(currentScene, 0.1f, new TweenConfig().floatProp("x", RXRandom.Range(-10, 11), false).floatProp("y", RXRandom.Range(-10, 11), false).onComplete(ShakeMoveComplete));
		}
		else
		{
			currentScene.x = 0.0f;
			currentScene.y = 0.0f;
		}
	}

	/// <summary>
	/// Sets bHasInternet from whether the web request reports an error. A reachable connection also
	/// triggers a product list request when none is available.
	/// </summary>
	public bool PingConnection()
	{
		WWW www = new WWW("www.google.com");

		if(www.error != null)
		{
			Debug.Log("===== INTERNET OFF =====");
			LogOutput("===== INTERNET OFF =====");
			bHasInternet = false;
		}
		else
		{
			Debug.Log("===== INTERNET ON =====");
			LogOutput("===== INTERNET ON =====");
			bHasInternet = true;

			if(!productListAvailable)
			{
				RequestProductList();
			}
		}

		return bHasInternet;
	}

	/// <summary>
	/// Counts room entries made through EnterDoor(string); every third one tries to show an ad and
	/// restarts the count.
	/// </summary>
	public void DoorEntered()
	{
		doorsEntered++;
		if(doorsEntered == 3)
		{
			ShowAd();
			doorsEntered = 0;
		}
	}

	/// <summary>
	/// Ads are only requested while the cached ad flag is on; purchases and inventory restores turn
	/// it off.
	/// </summary>
	public void ShowAd()
	{
		if(bAdsEnabled)
		{
			FuseAPI.CheckAdAvailable();
		}
	}

	void ProcessInput()
	{
		// The backquote key toggles the cheat screen, and interaction is switched to the opposite
		// state so the game does not respond while the cheat screen is open.
		if(Input.GetKeyDown(KeyCode.BackQuote))
		{
			bCheatOpen = !bCheatOpen;

			if(bCheatOpen)
			{
				bInteractionEnabled = false;
				cheatScreen.Enable();
			}
			else
			{
				bInteractionEnabled = true;
				cheatScreen.Disable();
			}
		}
	}
	
	public void ToTitleScreen()
	{
		ChangeScreen(ScreenType.TITLE, false);
	}

	/// <summary>
	/// Resets every room's static state and rebuilds the inventory with the same side-layout flag.
	/// It leaves interaction disabled and the exit door locked.
	/// </summary>
	void ResetEverything()
	{
		Alarm.Reset();
		Door.Reset();
		YourRoom.Reset();
		GorillaRoom.Reset();
		BirdRoom.Reset();
		PenguinRoom.Reset();
		StorageRoom.Reset();
		Kitchen.Reset();
		FoodRoom.Reset();
		ShortHallway.Reset();
		LongHallway.Reset();
		Inventory.Reset();
		Inventory.Instance.Init(bSideInventory);

		bInteractionEnabled = false;
		bDoorUnlocked = false;
	}

	public void LaunchGame()
	{
		ChangeScreen(ScreenType.LONG_HALLWAY, true);
	}

	/// <summary>
	/// The fade to the title is only started here, so the reset below runs before the old screen is
	/// removed.
	/// </summary>
	public void ResetGame()
	{
		ChangeScreen(ScreenType.TITLE, true);
		ResetEverything();
	}

	/// <summary>
	/// Switches to the title immediately with no fade, after restarting sound, then resets all game
	/// state.
	/// </summary>
	public void HardReset()
	{
		SoundManager.Instance.HardRestart();
		ChangeScreen(ScreenType.TITLE, false);
		ResetEverything();
	}

	public void ToCredits()
	{
		ChangeScreen(ScreenType.CREDITS, true);
	}

	public void OpenComic(string name)
	{
		bInteractionEnabled = false;

		Comic comic = new Comic(name);
		PlaceInFrontOfEverything(comic);
	}

	/// <summary>
	/// Setting the parameter to null affects only this local copy; the caller's reference is
	/// unchanged.
	/// </summary>
	public void CloseComic(Comic comic)
	{
		comic.RemoveFromContainer();
		comic = null;
		bInteractionEnabled = true;
	}

	/// <summary>
	/// Only has an effect with a side inventory. It moves the settings button between the true
	/// screen edge and the play-area edge computed in Start; the iPad screen uses the screen edge.
	/// </summary>
	public void MoveSettingsButton(bool toEdge)
	{
		if(Inventory.Instance.SideInventory)
		{
			float value = 0.0f;

			if(toEdge)
			{
				value = Futile.screen.halfWidth - settingsButton.hitRect.width/2*Helper.Instance.ScaleFactor - 10*Helper.Instance.ScaleFactor;
			}
			else
			{
				value = settingsPositionForSideInventory;
			}

			settingsButton.x = value;
		}
	}

	/// <summary>
	/// Unsubscribes itself while settings are open so the button cannot reopen them; CloseSettings
	/// subscribes it again.
	/// </summary>
	void OpenSettings(FButton button)
	{
		bInteractionEnabled = false;

		//Remove the button's acceptance of clicking, and move it to the settings screen
		settingsButton.SignalRelease -= OpenSettings;
		settingsScreen.Open();
		PlaceInFrontOfEverything(settingsScreen);
	}

	public void CloseSettings()
	{
		//Remove the screen, make the button clickable again.
		settingsScreen.RemoveFromContainer();
		bInteractionEnabled = true;
		settingsButton.SignalRelease += OpenSettings;
	}

	/// <summary>
	/// Mirrors HintButtonReleased: re-arms the button and slides it back 150 scaled pixels, which
	/// keeps the two moves balanced.
	/// </summary>
	public void CloseHintManager()
	{
		HintManager.Instance.Disable();
		hintButton.SignalRelease += HintButtonReleased;
		Go.to(hintButton, 0.25f, new TweenConfig().floatProp("x", hintButton.x + 150*Helper.Instance.ScaleFactor, false));
	}

	public void OpenPastHints()
	{
		bInteractionEnabled = false;

		pastHintsScreen.Enable();
		PlaceInFrontOfEverything(pastHintsScreen);
	}

	public void ClosePastHints()
	{
		bInteractionEnabled = true;

		pastHintsScreen.Disable();
		pastHintsScreen.RemoveFromContainer();
	}

	public void ShowTextOverlay(string text)
	{
		textOverlay.SetText(text);
		PlaceInFrontOfEverything(textOverlay);
	}

	public void ToiPad()
	{
		ChangeScreen(ScreenType.IPAD, false);
	}

	public void BackToGorillaRoomGeneric()
	{
		ChangeScreen(ScreenType.GORILLA_ROOM, false);
	}

	/// <summary>
	/// Disables the current room before the fade starts, so it stops reacting during the
	/// transition.
	/// </summary>
	public void BackToLongHallwayGeneric()
	{
		DisableRoom();
		ChangeScreen(ScreenType.LONG_HALLWAY, true);
	}

	public void BackToShortHallwayGeneric()
	{
		DisableRoom();
		ChangeScreen(ScreenType.SHORT_HALLWAY, true);
	}
	
	public void ToWindowView()
	{
		DisableRoom();
		ChangeScreen(ScreenType.WINDOW_VIEW, true);
	}

	/// <summary>
	/// Marks the exit as unlocked so later door entries go straight to UseDoor, then tries the door
	/// immediately.
	/// </summary>
	public void UnlockExit()
	{
		bDoorUnlocked = true;
		UseDoor();
	}

	/// <summary>
	/// Leaving requires both the coat and the hat. With both, the unlock sound plays and the timer
	/// delays the game-complete screen. Otherwise the short hallway is shown with its fail message
	/// flag set.
	/// </summary>
	void UseDoor()
	{
		if(Inventory.Instance.HasCoat && Inventory.Instance.HasHat)
		{
			SoundManager.Instance.PlaySFX("doorUnlockAnimals", 0.5f);
			doorSFXTimer.Start(1000, 1);
			doorSFXTimer.DispatchComplete += EnterDoor;
		}
		else
		{
			ShortHallway.Instance.ShowFailMessage = true;
			ChangeScreen(ScreenType.SHORT_HALLWAY, true);
		}
	}

	/// <summary>
	/// Unsubscribes before changing screen, so the transition runs once per timer start.
	/// </summary>
	private void EnterDoor (Timer t, EventArgs e)
	{
		doorSFXTimer.DispatchComplete -= EnterDoor;
		ChangeScreen(ScreenType.GAME_COMPLETE, true);
	}

	/// <summary>
	/// Fades to black over one second and only then switches to the demo end screen.
	/// </summary>
	public void EndDemo()
	{
		Go.to(blackOverlayContainer, 1.0f, new TweenConfig().floatProp("alpha", 1.0f, false).onComplete(ShowDemoEnd));
	}

	void ShowDemoEnd(AbstractTween obj)
	{
		// Stops the inventory from receiving touches on the demo end screen.
		Futile.touchManager.RemoveSingleTouchTarget(Inventory.Instance);
		ChangeScreen(ScreenType.DEMO_END, true);
	}
	
	/// <summary>
	/// Maps a room name to its screen after counting the entry and disabling the current room. An
	/// unrecognised name changes no screen, but the count and the disable have already happened.
	/// </summary>
	public void EnterDoor(string goToRoom)
	{
		DoorEntered();
		DisableRoom();

		switch(goToRoom)
		{
		case "food":
			ChangeScreen(ScreenType.FOOD_ROOM, true);
			break;
		case "gorilla":
			ChangeScreen(ScreenType.GORILLA_ROOM, true);
			break;
		case "bird":
			ChangeScreen(ScreenType.BIRD_ROOM, true);
			break;
		case "your":
			ChangeScreen(ScreenType.YOUR_ROOM, true);
			break;
		case "penguin":
			ChangeScreen(ScreenType.PENGUIN_ROOM, true);
			break;
		case "storage":
			ChangeScreen(ScreenType.STORAGE_ROOM, true);
			break;
		case "kitchen":
			ChangeScreen(ScreenType.KITCHEN, true);
			break;
		case "alarm":
			ChangeScreen(ScreenType.ALARM, true);
			break;
		case "door":
			if(bDoorUnlocked)
			{
				UseDoor();
			}
			else
			{
				ChangeScreen(ScreenType.DOOR, true);
			}
			break;
		}
	}

	/// <summary>
	/// Only rooms and hallways have an Enabled flag here; other screens are left unchanged.
	/// </summary>
	void DisableRoom()
	{
		switch(currentScreen)
		{
		case ScreenType.FOOD_ROOM:
			FoodRoom.Instance.Enabled = false;
			break;
		case ScreenType.GORILLA_ROOM:
			GorillaRoom.Instance.Enabled = false;
			break;
		case ScreenType.BIRD_ROOM:
			BirdRoom.Instance.Enabled = false;
			break;
		case ScreenType.YOUR_ROOM:
			YourRoom.Instance.Enabled = false;
			break;
		case ScreenType.PENGUIN_ROOM:
			PenguinRoom.Instance.Enabled = false;
			break;
		case ScreenType.STORAGE_ROOM:
			StorageRoom.Instance.Enabled = false;
			break;
		case ScreenType.KITCHEN:
			Kitchen.Instance.Enabled = false;
			break;
		case ScreenType.LONG_HALLWAY:
			LongHallway.Instance.Enabled = false;
			break;
		case ScreenType.SHORT_HALLWAY:
			ShortHallway.Instance.Enabled = false;
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Unloads the atlases used by the screen being left; it must run before currentScreen changes.
	/// Both hallways share one atlas, so moving between them unloads it and reloads it in Enter.
	/// </summary>
	void UnloadAtlases()
	{
		switch(currentScreen)
		{
		case ScreenType.LOGO:
		case ScreenType.TITLE:
		case ScreenType.GAME_COMPLETE:
			break;
		case ScreenType.FOOD_ROOM:
			Futile.atlasManager.UnloadAtlas("Atlases/FoodRoomAtlasOne");
			break;
		case ScreenType.GORILLA_ROOM:
			Futile.atlasManager.UnloadAtlas("Atlases/GorillaRoomAtlasOne");
			Futile.atlasManager.UnloadAtlas("Atlases/GorillaRoomBackgroundAtlas");
			break;
		case ScreenType.BIRD_ROOM:
			Futile.atlasManager.UnloadAtlas("Atlases/BirdRoomBackgroundAtlasOne");
			Futile.atlasManager.UnloadAtlas("Atlases/BirdRoomAtlasOne");
			break;
		case ScreenType.YOUR_ROOM:
			Futile.atlasManager.UnloadAtlas("Atlases/YourRoomAtlasOne");
			break;
		case ScreenType.PENGUIN_ROOM:
			Futile.atlasManager.UnloadAtlas("Atlases/PenguinRoomAtlasOne");
			Futile.atlasManager.UnloadAtlas("Atlases/PenguinRoomBackgroundsAtlasOne");
			break;
		case ScreenType.STORAGE_ROOM:
			Futile.atlasManager.UnloadAtlas("Atlases/StorageRoomBackgroundAtlasOne");
			break;
		case ScreenType.KITCHEN:
			Futile.atlasManager.UnloadAtlas("Atlases/KitchenAtlasOne");
			Futile.atlasManager.UnloadAtlas("Atlases/KitchenAtlasTwo");
			break;
		case ScreenType.LONG_HALLWAY:
		case ScreenType.SHORT_HALLWAY:
			Futile.atlasManager.UnloadAtlas("Atlases/HallwayAtlasOne");
			break;
		case ScreenType.WINDOW_VIEW:
			Futile.atlasManager.UnloadAtlas("Atlases/HallwayAtlasTwo");
			break;
		case ScreenType.IPAD:
			Futile.atlasManager.UnloadAtlas("Atlases/iPadAtlasOne");
			break;
		default:
			break;
		}

		// Clears the renderer after atlases are released.
		Futile.stage.renderer.Clear();
	}

	/// <summary>
	/// Loads the atlases for currentScreen; it must list the same atlas names as UnloadAtlases so
	/// each one is released when the screen is left.
	/// </summary>
	void LoadAtlases()
	{
		switch(currentScreen)
		{
		case ScreenType.LOGO:
		case ScreenType.TITLE:
		case ScreenType.GAME_COMPLETE:
			break;
		case ScreenType.FOOD_ROOM:
			Futile.atlasManager.LoadAtlas("Atlases/FoodRoomAtlasOne");
			break;
		case ScreenType.GORILLA_ROOM:
			Futile.atlasManager.LoadAtlas("Atlases/GorillaRoomAtlasOne");
			Futile.atlasManager.LoadAtlas("Atlases/GorillaRoomBackgroundAtlas");
			break;
		case ScreenType.BIRD_ROOM:
			Futile.atlasManager.LoadAtlas("Atlases/BirdRoomBackgroundAtlasOne");
			Futile.atlasManager.LoadAtlas("Atlases/BirdRoomAtlasOne");
			break;
		case ScreenType.YOUR_ROOM:
			Futile.atlasManager.LoadAtlas("Atlases/YourRoomAtlasOne");
			break;
		case ScreenType.PENGUIN_ROOM:
			Futile.atlasManager.LoadAtlas("Atlases/PenguinRoomAtlasOne");
			Futile.atlasManager.LoadAtlas("Atlases/PenguinRoomBackgroundsAtlasOne");
			break;
		case ScreenType.STORAGE_ROOM:
			Futile.atlasManager.LoadAtlas("Atlases/StorageRoomBackgroundAtlasOne");
			break;
		case ScreenType.KITCHEN:
			Futile.atlasManager.LoadAtlas("Atlases/KitchenAtlasOne");
			Futile.atlasManager.LoadAtlas("Atlases/KitchenAtlasTwo");
			break;
		case ScreenType.LONG_HALLWAY:
		case ScreenType.SHORT_HALLWAY:
			Futile.atlasManager.LoadAtlas("Atlases/HallwayAtlasOne");
			break;
		case ScreenType.WINDOW_VIEW:
			Futile.atlasManager.LoadAtlas("Atlases/HallwayAtlasTwo");
			break;
		case ScreenType.IPAD:
			Futile.atlasManager.LoadAtlas("Atlases/iPadAtlasOne");
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// With Fade, the target is saved and the swap waits until the black overlay is fully opaque.
	/// Without Fade, the old screen exits and the new one enters in the same call.
	/// </summary>
	void ChangeScreen(ScreenType _newScreen, bool Fade)
	{
		if(Fade)
		{
			newScreen = _newScreen;
			Go.to(blackOverlayContainer, 0.5f, fadeOutTween.onComplete(SceneFadedOut));
		}
		else
		{
			Exit();

			currentScreen = _newScreen;

			Enter();
		}
	}

	/// <summary>
	/// Runs the swap while the screen is black, then makes the overlay transparent at once, so the
	/// new screen appears without fading in.
	/// </summary>
	void SceneFadedOut(AbstractTween obj)
	{
		Exit();

		currentScreen = newScreen;

		Enter();

		blackOverlayContainer.alpha = 0.0f;
	}
	
	/// <summary>
	/// Detaches the outgoing screen and restores anything it hid. Leaving the title shows the hint
	/// and settings buttons, hooks up their handlers, changes the music and tries an ad.
	/// </summary>
	void Exit()
	{
		switch(currentScreen)
		{
		case ScreenType.LOADING:
			break;
		case ScreenType.LOGO:
			logoScreen.RemoveFromContainer();
			// Ad state is read from PlayerPrefs when the logo is left, before the title or any ad
			// can appear.
			CheckIfAdsAreEnabled();
			break;
		case ScreenType.TITLE:
			titleScreen.RemoveFromContainer();
			titleScreen = null;
			hintButton.isVisible = true;
			hintButton.SignalRelease += HintButtonReleased;
			settingsButton.SignalRelease += OpenSettings;
			settingsButton.isVisible = true;
			SoundManager.Instance.FadeMusicOut();
			SoundManager.Instance.PlayMusic("PensiveMusic_1", true, 0.4f);
			ShowAd();
			break;
		case ScreenType.HINT:
			break;
		case ScreenType.FOOD_ROOM:
			FoodRoom.Instance.RemoveFromContainer();
			break;
		case ScreenType.GORILLA_ROOM:
			GorillaRoom.Instance.RemoveFromContainer();
			break;
		case ScreenType.BIRD_ROOM:
			BirdRoom.Instance.RemoveFromContainer();
			break;
		case ScreenType.YOUR_ROOM:
			YourRoom.Instance.RemoveFromContainer();
			break;
		case ScreenType.PENGUIN_ROOM:
			PenguinRoom.Instance.RemoveFromContainer();
			break;
		case ScreenType.STORAGE_ROOM:
			StorageRoom.Instance.RemoveFromContainer();
			break;
		case ScreenType.KITCHEN:
			Kitchen.Instance.RemoveFromContainer();
			break;
		case ScreenType.LONG_HALLWAY:
			LongHallway.Instance.RemoveFromContainer();
			break;
		case ScreenType.SHORT_HALLWAY:
			ShortHallway.Instance.RemoveFromContainer();
			break;
		case ScreenType.ALARM:
			Alarm.Instance.RemoveFromContainer();
			break;
		case ScreenType.DOOR:
			Door.Instance.RemoveFromContainer();
			break;
		case ScreenType.GAME_COMPLETE:
			gameCompleteScreen.RemoveFromContainer();
			gameCompleteScreen = null;
			break;
		case ScreenType.WINDOW_VIEW:
			WindowView.Instance.RemoveFromContainer();
			break;
		case ScreenType.IPAD:
			// The iPad game is rebuilt on each visit, so its reference is cleared here and the
			// hint button and settings position are restored.
			iPadGame.RemoveFromContainer();
			iPadGame = null;

			hintButton.isVisible = true;
			hintButton.SignalRelease += HintButtonReleased;

			MoveSettingsButton(false);
			break;
		case ScreenType.CREDITS:
			creditsScreen.RemoveFromContainer();
			creditsScreen = null;
			ShowAd();
			break;
		}

		UnloadAtlases();
	}
	
	/// <summary>
	/// Loads atlases before attaching the screen, so its sprites can find their elements. Rooms and
	/// hallways are shared instances that are re-attached, while the title, iPad, credits, demo end
	/// and game-complete screens are created on each entry.
	/// </summary>
	void Enter()
	{
		LoadAtlases();

		switch(currentScreen)
		{
		case ScreenType.LOADING:
			break;
		case ScreenType.LOGO:
			logoScreen = new LogoScreen();
			currentScene.AddChild(logoScreen);
			break;
		case ScreenType.TITLE:
			titleScreen = new TitleScreen();
			currentScene.AddChild(titleScreen);
			hintButton.isVisible = false;
			// Removing a handler that is not subscribed has no effect in C#, so these removals are
			// harmless if the handlers are already off.
			hintButton.SignalRelease -= HintButtonReleased;
			settingsButton.isVisible = false;
			settingsButton.SignalRelease -= OpenSettings;
			break;
		case ScreenType.HINT:
			break;
		case ScreenType.FOOD_ROOM:
			currentScene.AddChild(FoodRoom.Instance);
			break;
		case ScreenType.GORILLA_ROOM:
			currentScene.AddChild(GorillaRoom.Instance);
			break;
		case ScreenType.BIRD_ROOM:
			currentScene.AddChild(BirdRoom.Instance);
			break;
		case ScreenType.YOUR_ROOM:
			currentScene.AddChild(YourRoom.Instance);
			break;
		case ScreenType.PENGUIN_ROOM:
			currentScene.AddChild(PenguinRoom.Instance);
			break;
		case ScreenType.STORAGE_ROOM:
			currentScene.AddChild(StorageRoom.Instance);
			break;
		case ScreenType.KITCHEN:
			currentScene.AddChild(Kitchen.Instance);
			break;
		case ScreenType.LONG_HALLWAY:
			currentScene.AddChild(LongHallway.Instance);
			break;
		case ScreenType.SHORT_HALLWAY:
			currentScene.AddChild(ShortHallway.Instance);
			break;
		case ScreenType.ALARM:
			currentScene.AddChild(Alarm.Instance);
			break;
		case ScreenType.DOOR:
			currentScene.AddChild(Door.Instance);
			break;
		case ScreenType.GAME_COMPLETE:
			hintButton.isVisible = false;
			hintButton.SignalRelease -= HintButtonReleased;
			settingsButton.isVisible = false;
			settingsButton.SignalRelease -= OpenSettings;
			gameCompleteScreen = new GameCompleteScreen();
			currentScene.AddChild(gameCompleteScreen);
			break;
		case ScreenType.WINDOW_VIEW:
			currentScene.AddChild(WindowView.Instance);
			break;
		case ScreenType.IPAD:
			iPadGame = new IpadGame();
			currentScene.AddChild(iPadGame);

			hintButton.isVisible = false;
			hintButton.SignalRelease -= HintButtonReleased;

			MoveSettingsButton(true);
			break;
		case ScreenType.CREDITS:
			creditsScreen = new CreditsScreen();
			currentScene.AddChild(creditsScreen);
			break;
		case ScreenType.DEMO_END:
			demoEndScreen = new DemoEndScreen();
			currentScene.AddChild(demoEndScreen);
			break;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Shared systems tick every frame regardless of screen; after them, only the active
		// screen's Update runs. The logo, hint and game-complete screens get no per-frame call.
		doorSFXTimer.Update();
		Inventory.Instance.Update();
		ProcessInput();

		if(bCheatOpen)
		{
			cheatScreen.Update();
		}

		switch(currentScreen)
		{
		case ScreenType.LOADING:
		case ScreenType.TITLE:
			break;
		case ScreenType.FOOD_ROOM:
			FoodRoom.Instance.Update();
			break;
		case ScreenType.GORILLA_ROOM:
			GorillaRoom.Instance.Update();
			break;
		case ScreenType.BIRD_ROOM:
			BirdRoom.Instance.Update();
			break;
		case ScreenType.YOUR_ROOM:
			YourRoom.Instance.Update();
			break;
		case ScreenType.PENGUIN_ROOM:
			PenguinRoom.Instance.Update();
			break;
		case ScreenType.STORAGE_ROOM:
			StorageRoom.Instance.Update();
			break;
		case ScreenType.KITCHEN:
			Kitchen.Instance.Update();
			break;
		case ScreenType.LONG_HALLWAY:
			LongHallway.Instance.Update();
			break;
		case ScreenType.SHORT_HALLWAY:
			ShortHallway.Instance.Update();
			break;
		case ScreenType.ALARM:
			Alarm.Instance.Update();
			break;
		case ScreenType.DOOR:
			Door.Instance.Update();
			break;
		case ScreenType.WINDOW_VIEW:
			WindowView.Instance.Update();
			break;
		case ScreenType.IPAD:
			iPadGame.Update();
			break;
		case ScreenType.CREDITS:
			creditsScreen.Update();
			break;
		case ScreenType.DEMO_END:
			demoEndScreen.Update();
			break;
		}
	}

	void OnGUI()
	{
	}
}
