/*
 * Draws each player's immediate-mode HUD, the loading blackout, and the pause and first-run setup
 * menus on every OnGUI pass, placing each element inside that player's camera viewport and scaling
 * it from a 1280x720 reference. SetupGUIScript must run before the first OnGUI: it caches the
 * player actors from the SceneControllerScript on the same object and allocates one
 * ComputedGUISizesAndPositions per player. Layout is cached. A dirty flag, set at setup and on a
 * screen resize, triggers a full recompute; otherwise only the health and nitro rects are rebuilt
 * when their owners report a change. The pause menu lets players choose graphics presets and input
 * devices, and passes each change to QualityControlScript, the player's input manager and the
 * RROverseerScript when one exists. Public helpers let other scripts draw textures or strings for
 * all players, spawn 3D popups and play pickup sounds.
 */
using System.Collections.Generic;
using UnityEngine;
using XInputDotNetPure;

public class GUIScript : PimpedMonoBehaviour 
{
	private int intDEBUG1;
	private float floatDEBUG1;
	private float floatDEBUG2;
	private float floatDEBUG3;
	private Rect rectDEBUG1;
	private Rect rectDEBUG2;
	
	/// <summary>
	/// Set in Awake to the instance that woke most recently, so other scripts can reach the GUI
	/// without holding a reference. If a scene has more than one instance, the last Awake wins.
	/// </summary>
	[HideInInspector] public static GUIScript guiScript;
	
	[Tooltip("The text mesh prefab that will appear above actors' heads when they take damage, receive HP, etc.")]
	public GameObject PopupTextMeshPrefab;
	[Tooltip("Show a big watermark on top of the screen.")]
	public bool showWaterMark = true;
	[Tooltip("The watermark that will appear over the screen if this is a test build of Road Redemption.")]
	public SimpleGUITexture waterMarkTexture;
	[Tooltip("Enable/disable the main HUD elements, but keeping the other GUI elements in tact.")]
	public bool showHUD = true;
	[Tooltip("Enable/disable the HUD elements that are specific to our alpha build.")]
	public bool showAlphaBuildElements = true;
	[Tooltip("The dpad GUI texture2d that represents the bottom layer of our weapon selection hud element.  Includes the semitransparent arrow icons and squares.The weapon icons themselves will appear ON TOP of this image.")]
	public SimpleGUITexture WeaponInventoryBaseGUITexture;
	[Tooltip("The dpad GUI texture2d that represents the white borders of our dpad weapon selection thingy.  This will be drawn over the weapon icons themselves.")]
	public SimpleGUITexture WeaponInventoryOverlayGUITexture;
	[Tooltip("The texture for whatever weapon icon is in the LEFT inventory slot.  It will change during gameplay based on what weapon is held in that inventory position")]
	public SimpleGUITexture WeaponLeftGUITexture;
	[Tooltip("The texture for whatever weapon icon is in the RIGHT inventory slot.  It will change during gameplay based on what weapon is held in that inventory position")]
	public SimpleGUITexture WeaponRightGUITexture;
	[Tooltip("The texture for whatever weapon icon is in the UP inventory slot.  It will change during gameplay based on what weapon is held in that inventory position")]
	public SimpleGUITexture WeaponUpGUITexture;
	[Tooltip("The dollar sign image that goes to the left of the amount of money a player has.")]
	public SimpleGUITexture dollarSignTexture;
	[Tooltip("How much money a player currently has.  Obviously it's going to change during runtime.")]
	public SimpleGUITextString moneyString;	
	[Tooltip("The texture that is used to cover the screen with blackness.")]
	public SimpleGUITexture blackSquareTexture;
	[Tooltip("The texture that explains the game's controls to the player if he's using an xbox gamepad.")]
	public SimpleGUITexture gamePadControlsOverlayTexture;
	[Tooltip("The texture that explains the game's controls to the player if he's using a mouse and keyboard.")]
	public SimpleGUITexture keyboardControlsOverlayTexture;
	[Tooltip("The texture that shows the player how to get back on the track.")]
	public SimpleGUITexture getBackOnTrackTexture;
	[Tooltip("The textures that make up our nitro meter.")]
	public FillableMeterGUITexture NitroMeterElements;
	[Tooltip("The textures that make up our health meter.")]
	public FillableMeterGUITexture HealthMeterElements;
	[Tooltip("The crosshair that appears in the center of our screen.  Note: The X and Y values here will have NO effect.  It will always be positioned at the center of the screen.")]
	public SimpleGUITexture CrosshairTexture;
	[Tooltip("Our health and nitro meters will have this multiplied by their size, when the rearview mirror is out.  This allows them to fit on screen.")]
	public float RearViewMirrorShrinkMultiplier = 1f;
	[Tooltip("How long it takes for the glow, which appears around some GUI elements at certain times, to fade to 0.")]
	public float GUIElementFadeoutTime = 1f;
	[Tooltip("The 'you killed ----'.  Obviously it's going to change during runtime.")]
	public SimpleGUITextString killPopupString;
	[Tooltip("The 'you got weapon ----'.  Obviously it's going to change during runtime.")]
	public SimpleGUITextString weaponAcquiredString;
	[Tooltip("The game over text.")]
	public SimpleGUITextString gameOverString;
	[Tooltip("The game over text for multiplayer.")]
	public SimpleGUITextString multiPlayerGameOverString;
	[Tooltip("Which level they are on.")]
	public SimpleGUITextString levelString;
	[Tooltip("What build version this is.")]
	public SimpleGUITextString alphaMessageString;
	[Tooltip("Difficulty info about the level.")]
	public SimpleGUITextString difficultyString;
	[Tooltip("This shows the current graphics quality setting.  It will make it clear when people are streaming/you tubing at lower quality settings.")]
	public SimpleGUITextString graphicsQualityString;
	public Texture2D WarningTexture;
	/// <summary>
	/// Warning icon size in reference pixels. Both width and height are scaled by camera pixel
	/// height over 720, so the icon keeps its proportions on wide viewports.
	/// </summary>
	public float WarningTexWidth;
	public float WarningTexHeight;
	/// <summary>
	/// Fraction of the camera's height, measured up from the camera's bottom edge like every
	/// viewportPercentY in this class, and then flipped into GUI coordinates.
	/// </summary>
	public float WarningGuiYPosMultiplier;
	/// <summary>
	/// Fractions of the camera's width used for the warning's left edge. The look-out trigger's
	/// side flag chooses between the right and left values.
	/// </summary>
	public float WarningXPosMultiplierRight = 0.5f;
	public float WarningXPosMultiplierLeft = 0.5f;
	
	/// <summary>
	/// Player actors in the order SceneControllerScript returns them. Index i here matches index i
	/// in guiSizesAndPositionsForPlayers and the player number shown in the pause menu.
	/// </summary>
	ActorReferencesScript[] myPlayerActors;
	/// <summary>
	/// Cached screen rects, one set per player. They are rebuilt only on the dirty flag or on a
	/// reported health or nitro change, and drawing reuses them in between.
	/// </summary>
	ComputedGUISizesAndPositions[] guiSizesAndPositionsForPlayers;

	private float StandardOneHundredHealthWidth = 100f;
	
	public GUIStyle m_BackgroundStyle 	= new GUIStyle();
	public Texture2D ControlBoxBackgroundTexture;
	
	
	/// <summary>
	/// Screen size seen on the previous OnGUI call. It is compared with the current size after
	/// drawing to detect a resize.
	/// </summary>
	private float previousScreenWidth;
	private float previousScreenHeight;
	/// <summary>
	/// True only from a check that saw a resize until the next check that sees no change.
	/// </summary>
	private bool bScreenSizeChangeLastFrame;
	private SceneControllerScript myGameControllerScript;
	/// <summary>
	/// Dirty flag for a full layout recompute. SetupGUIScript and a resize set it;
	/// CheckForValueChanges clears it after rebuilding.
	/// </summary>
	private bool bAllGUIElementValuesChanged;
	
	[Tooltip("The audio source that holds the sound effect that plays when a player acquires more health")]
	public AudioSource HealthPickupAudio;
	[Tooltip("The audio source that holds the sound effect that plays when a player acquires more nitro")]
	public AudioSource NitroPickupAudio;
	[Tooltip("The audio source that holds the sound effect that plays when a player acquires money")]
	public AudioSource MoneyPickupAudio;
	
	
	[Tooltip("If this is true, we'll recompute all of our GUI elements every frame.  This is bad for performance, so we should only do that if we're fuckign with the size and positioning of GUI elements")]
	public bool DEBUGRecomputeGUIEveryFrame;
	private float DEBUGcurrentHealth;
	
	
	/// <summary>
	/// Alpha shared by the pause and setup menus. It moves in fixed steps per OnGUI call, not per
	/// second.
	/// </summary>
	private float pauseScreenGuiTransparency;
	public Texture2D m_FadeTexture					= null;
	
	
	private float DEBUGSHit1;
	private float DEBUGSHit2;
	
	/// <summary>
	/// Preset index seen on the previous pause-menu draw. It starts at 0, so a non-zero current
	/// preset counts as a change on the first draw.
	/// </summary>
	private int previousRRGraphicsPreset;
	
	/// <summary>
	/// Scratch index reused for each player in turn inside the input device loop; it carries no
	/// meaning from one player to the next.
	/// </summary>
	private int currentlySelectedInputDevice;
	
	/// <summary>
	/// Scratch rects rebuilt on every draw while a player's rear view mirror is shown.
	/// </summary>
	private Rect healthMeterRectShrunk;
	private Rect healthMeterFillRectShrunk;
	private Rect nitroMeterRectShrunk;
	private Rect nitroMeterFillRectShrunk;
	
	/// <summary>
	/// Scratch value overwritten on every warning draw with the left or right multiplier.
	/// </summary>
	private float currentWarningXPosMultiplier;
	
	
	
	private void Awake()
	{
		guiScript = this;
	}
	
	/// <summary>
	/// Must run before the first OnGUI, because drawing indexes myPlayerActors and the per-player
	/// rect array. It requires a SceneControllerScript on the same GameObject. Setting the dirty
	/// flag makes the first OnGUI compute every rect, and recording the screen size here stops that
	/// first pass from also counting as a resize.
	/// </summary>
	public void SetupGUIScript()
	{
		myGameControllerScript = GetComponent<SceneControllerScript>();
		
		
		myPlayerActors = myGameControllerScript.GetPlayerActorsListArray();
		
		// Sized from the actor array so that index i always refers to the same player in both
		// arrays.
		guiSizesAndPositionsForPlayers = new ComputedGUISizesAndPositions[myPlayerActors.Length];
		
		for ( int i=0; i < guiSizesAndPositionsForPlayers.Length; i++)
		{
			guiSizesAndPositionsForPlayers[i] = new ComputedGUISizesAndPositions();
		}
		
		previousScreenWidth = Screen.width;
		previousScreenHeight = Screen.height;
		
		bAllGUIElementValuesChanged = true;
		
	}
	
	/// <summary>
	/// Asks every player's camera pivot to recompute its crosshair screen position. It is called
	/// only after a full layout recompute, and each pivot object must carry a
	/// PlayerCameraPivotScript.
	/// </summary>
	private void TellCameraPivotsToAdjustCrossHairPosition()
	{
		for (int i=0; i < myPlayerActors.Length; i++)
		{
			myPlayerActors[i].myCameraPivot.GetComponent<PlayerCameraPivotScript>().DetermineCrossHairScreenPos();
		}
	}
	
	/// <summary>
	/// Unity can call OnGUI several times per frame, once per GUI event, so everything below runs
	/// per event rather than once per frame.
	/// </summary>
	void OnGUI() 
	{
		//initial setup
		GUI.depth = 30;
		
		//perform the GUI work
		CheckForValueChanges();
		DrawAllPlayerGUIs();
		
		// The resize check runs after drawing. A resize is therefore drawn once with the old
		// rects, and the full recompute happens on the next OnGUI call.
		CheckForScreenSizeChange();
	}

	/// <summary>
	/// Either rebuilds every player's layout when the dirty flag is set, or rebuilds only the
	/// health or nitro rects whose owners report a change. The per-player checks are skipped in the
	/// pass that does the full rebuild, since that pass already covers them.
	/// </summary>
	private void CheckForValueChanges()
	{
		if (bAllGUIElementValuesChanged)
		{
			ComputeAllPlayerGUISizesAndPositions();
			bAllGUIElementValuesChanged = false;
			
			TellCameraPivotsToAdjustCrossHairPosition();
		}
		else
		{
			for (int i=0; i< myPlayerActors.Length; i++)
			{
				// Health and nitro are checked separately for each player. Each recompute method
				// acknowledges back to its owner through HpGUIcomputed or nitroGUIComputed.
				if ((myPlayerActors[i].HealthTrackerPrefab as HealthScriptMotoRiderComplex).GetIfHealthChangeForGUI() == true)
				{
					ComputeHPMeterGUISizesAndPositions(myPlayerActors[i].myCamera, myPlayerActors[i].HealthTrackerPrefab as HealthScriptMotoRiderComplex, guiSizesAndPositionsForPlayers[i]);
				}
				if (myPlayerActors[i].myPlayerResourcesObj.GetIfNitroChangeForGUI() == true)
				{
					ComputeNitroMeterGUISizesAndPositions(myPlayerActors[i].myCamera, myPlayerActors[i].myPlayerResourcesObj, guiSizesAndPositionsForPlayers[i]);
				}
			}
		}
	}
	
	/// <summary>
	/// Fills every rect in each player's ComputedGUISizesAndPositions from that player's camera, so
	/// split-screen players each get rects offset into their own viewport.
	/// </summary>
	private void ComputeAllPlayerGUISizesAndPositions()
	{
		for (int i=0; i < myPlayerActors.Length; i++)
		{
			ComputeHPMeterGUISizesAndPositions(myPlayerActors[i].myCamera, myPlayerActors[i].HealthTrackerPrefab as HealthScriptMotoRiderComplex, guiSizesAndPositionsForPlayers[i]);
			ComputeNitroMeterGUISizesAndPositions(myPlayerActors[i].myCamera, myPlayerActors[i].myPlayerResourcesObj, guiSizesAndPositionsForPlayers[i]);
			ComputeCrossHairGUISizeAndPosition(myPlayerActors[i].myCamera, guiSizesAndPositionsForPlayers[i]);

			guiSizesAndPositionsForPlayers[i].DollarSignAndGlowSizeAndPos = ComputeSizeAndPositionsOfSimpleTexture(myPlayerActors[i].myCamera, dollarSignTexture);
			// The base and overlay layers both draw into this one rect, so only the overlay
			// texture's position and size settings matter for both layers.
			guiSizesAndPositionsForPlayers[i].WeaponInventorySizeAndPos = ComputeSizeAndPositionsOfSimpleTexture(myPlayerActors[i].myCamera, WeaponInventoryOverlayGUITexture);
			
			guiSizesAndPositionsForPlayers[i].WeaponLeftSizeAndPos = ComputeSizeAndPositionsOfSimpleTexture(myPlayerActors[i].myCamera, WeaponLeftGUITexture);
			guiSizesAndPositionsForPlayers[i].WeaponUpSizeAndPos = ComputeSizeAndPositionsOfSimpleTexture(myPlayerActors[i].myCamera, WeaponUpGUITexture);
			guiSizesAndPositionsForPlayers[i].WeaponRightSizeAndPos = ComputeSizeAndPositionsOfSimpleTexture(myPlayerActors[i].myCamera, WeaponRightGUITexture);
			
		}
	}
	
	/// <summary>
	/// Builds two rects with the same top-left corner: the backdrop at full scaled size, and the
	/// fill with its width multiplied by current HP over max HP. X starts at the camera's left edge
	/// in screen pixels; y converts the camera's bottom-left origin to GUI's top-left origin.
	/// Example: on a full-screen 1280x720 camera with viewportPercentX 0.05, viewportPercentY 0.9
	/// and standardWidth 200, x = 64, y = 720 - 648 = 72 and width = 200. On a 1920x1080 camera the
	/// width becomes 300.
	/// </summary>
	private void ComputeHPMeterGUISizesAndPositions(Camera myCamera, HealthScriptMotoRiderComplex myHealthTracker, ComputedGUISizesAndPositions myGUISizesAndPositions)
	{
		
		float healthMeterScale = myHealthTracker.GetCurrentHP()/myHealthTracker.GetMaxHP();
		DEBUGcurrentHealth = healthMeterScale;
		
		myGUISizesAndPositions.HealthMeterAndGlowSizeAndPos = 	new Rect(	myCamera.pixelRect.x + myCamera.pixelWidth * HealthMeterElements.viewportPercentX,
						  				Screen.height - myCamera.pixelRect.y - myCamera.pixelHeight * HealthMeterElements.viewportPercentY  , 
						  				HealthMeterElements.standardWidth * myCamera.pixelWidth/1280 ,
						  				HealthMeterElements.standardHeight * myCamera.pixelHeight /720 );
		
		myGUISizesAndPositions.HealthMeterFillSizeAndPos = 		new Rect	(	myCamera.pixelRect.x + myCamera.pixelWidth * HealthMeterElements.viewportPercentX,
						  				Screen.height - myCamera.pixelRect.y - myCamera.pixelHeight * HealthMeterElements.viewportPercentY  , 
						  				HealthMeterElements.standardWidth * healthMeterScale * myCamera.pixelWidth/1280 ,
						  				HealthMeterElements.standardHeight * myCamera.pixelHeight /720 );
		
		// Acknowledges the recompute to the health tracker; this pairs with
		// GetIfHealthChangeForGUI in CheckForValueChanges.
		myHealthTracker.HpGUIcomputed();
	}
	
	/// <summary>
	/// Same layout as the health meter, driven by NitroMeterElements and by current nitro over max
	/// nitro.
	/// </summary>
	private void ComputeNitroMeterGUISizesAndPositions(Camera myCamera, PlayerResourcesScript myNitroScript, ComputedGUISizesAndPositions myGUISizesAndPositions)
	{
		float nitroMeterScale = myNitroScript.GetCurrentNitro()/myNitroScript.GetMaxNitroValue();
		
		myGUISizesAndPositions.NitroMeterAndGlowSizeAndPos = 	new Rect(myCamera.pixelRect.x + myCamera.pixelWidth * NitroMeterElements.viewportPercentX,
                    					Screen.height - myCamera.pixelRect.y - myCamera.pixelHeight * NitroMeterElements.viewportPercentY  , 
						  				NitroMeterElements.standardWidth  * myCamera.pixelWidth/1280 ,
							          	NitroMeterElements.standardHeight * myCamera.pixelHeight /720 );
		
		myGUISizesAndPositions.NitroMeterFillSizeAndPos = 		new Rect	(myCamera.pixelRect.x + myCamera.pixelWidth * NitroMeterElements.viewportPercentX,
						  			    Screen.height - myCamera.pixelRect.y - myCamera.pixelHeight * NitroMeterElements.viewportPercentY  , 
						  				NitroMeterElements.standardWidth * nitroMeterScale  * myCamera.pixelWidth/1280,
						  				NitroMeterElements.standardHeight * myCamera.pixelHeight /720 );
		
		// Acknowledges the recompute to the resources object; this pairs with
		// GetIfNitroChangeForGUI in CheckForValueChanges.
		myNitroScript.nitroGUIComputed();
	}
	
	/// <summary>
	/// Centers the crosshair on the player's camera and ignores the texture's viewport percentages.
	/// Example: a full-screen 1280x720 camera and a 64x64 crosshair give x = 640 - 32 = 608 and y =
	/// 720 - 360 - 32 = 328.
	/// </summary>
	private void ComputeCrossHairGUISizeAndPosition(Camera myCamera, ComputedGUISizesAndPositions myGUISizesAndPositions)
	{
		float crosshairScreenWidth = CrosshairTexture.standardWidth * myCamera.pixelWidth/1280;
		float crosshairScreenHeight = CrosshairTexture.standardHeight * myCamera.pixelHeight /720;
		
		myGUISizesAndPositions.CrossHairSizeAndPos = 		new Rect	(	myCamera.pixelRect.x + myCamera.pixelWidth/2 - crosshairScreenWidth/2,
						  												Screen.height - myCamera.pixelRect.y - myCamera.pixelHeight/2  - crosshairScreenHeight/2, 
						  												crosshairScreenWidth,
						  												crosshairScreenHeight );
	}
	
	/// <summary>
	/// The viewport percentages place the rect's top-left corner. DrawSimpleGUITexture differs: it
	/// centers the texture horizontally on its X.
	/// </summary>
	private Rect ComputeSizeAndPositionsOfSimpleTexture(Camera playerCamera, SimpleGUITexture myTexture)
	{
		Rect sizeAndPos = 	new Rect	(	playerCamera.pixelRect.x + playerCamera.pixelWidth * myTexture.viewportPercentX,
			  				Screen.height - playerCamera.pixelRect.y - playerCamera.pixelHeight * myTexture.viewportPercentY  , 
			  				myTexture.standardWidth * playerCamera.pixelWidth/1280 ,
			  				myTexture.standardHeight * playerCamera.pixelHeight /720 );
		
		return sizeAndPos;
	}
	
	/// <summary>
	/// Draws one of three screens: the blackout until loading finishes, a pause screen, or the
	/// in-game overlay. The overlay draws the watermark once, then each player's HUD, crosshair and
	/// messages over that player's camera.
	/// </summary>
	private void DrawAllPlayerGUIs () 
	{
		//if game is not done loading, draw big black sheet to cover the screen.
		if (!SceneControllerScript.sceneControllerScript.isGameFinishedLoading)
		{
			// Returns straight after the blackout so nothing else is drawn over it during loading.
			blockOutScreen();
			return;
		}
		
		//SHOW THE PAUSE SCREEN
		else if (SceneControllerScript.sceneControllerScript.isGamePaused)
		{
			// When an overseer exists, its firstTimeShowingPauseMenu flag chooses the setup menu
			// over the regular pause menu.
			if (RROverseerScript.rrOverseerScript != null)
			{
				if (RROverseerScript.rrOverseerScript.firstTimeShowingPauseMenu)
				{
					DrawInitialSetupMenu();
				}
				else
				{
					DrawPauseMenu();
				}
			}
			else //The pause menu contains a few nonpermanent gui elements, and the player should never see it the first time they play.  Show it if the overseer is fucked up.  Remember that these starting GUI elements are temporary, but the regular pause menu is permanent for every level.
			{
				DrawPauseMenu();
			}
		}
		
		//or else just show the regular overlay
		else
		{
			if (showWaterMark)
			{
				// The watermark is laid out against the whole screen, with y measured from the
				// top, not against any player camera.
				GUI.DrawTexture(new Rect(Screen.width*waterMarkTexture.viewportPercentX,
									  Screen.height*waterMarkTexture.viewportPercentY,
									  Screen.width/1280f*waterMarkTexture.standardWidth,
									  Screen.height/720f*waterMarkTexture.standardHeight),
									  waterMarkTexture.texture);
			}
			
					
			for (int i = 0; i < myPlayerActors.Length; i++)
			{
				if (showHUD)
				{
					// Health and nitro use the cached rects; the rear view mirror flag only
					// chooses the shrunk variant at draw time.
					DrawHPgui(myPlayerActors[i].HealthTrackerPrefab as HealthScriptMotoRiderComplex, myPlayerActors[i].GetIfShowRearViewMirror(), guiSizesAndPositionsForPlayers[i] );
					DrawNitroMeterGUI(myPlayerActors[i].myPlayerResourcesObj, myPlayerActors[i].GetIfShowRearViewMirror(), guiSizesAndPositionsForPlayers[i]);

					
					GUI.DrawTexture(guiSizesAndPositionsForPlayers[i].DollarSignAndGlowSizeAndPos, dollarSignTexture.texture);
					
					// moneyString is one shared object, so its text is overwritten for each player
					// just before that player's draw.
					moneyString.text = ComposeMoneyString(myPlayerActors[i]);
					DrawSimpleTextString(myPlayerActors[i].myCamera, moneyString);
					
					// Layer order matters: the base image first, then the weapon icons, then the
					// overlay borders on top.
					GUI.DrawTexture(guiSizesAndPositionsForPlayers[i].WeaponInventorySizeAndPos, WeaponInventoryBaseGUITexture.texture);
					DrawWeaponsInInventory(guiSizesAndPositionsForPlayers[i], myPlayerActors[i].myWeaponSelectionScript);
					GUI.DrawTexture(guiSizesAndPositionsForPlayers[i].WeaponInventorySizeAndPos, WeaponInventoryOverlayGUITexture.texture);

					
					if (showAlphaBuildElements)
					{
						if (RROverseerScript.rrOverseerScript != null)
						{
							// Rebuilt on every draw from the overseer's alphaBuildLevel.
							levelString.text = "关卡: " + RROverseerScript.rrOverseerScript.alphaBuildLevel.ToString();
							DrawSimpleTextString(myPlayerActors[i].myCamera, levelString);
							DrawSimpleTextString(myPlayerActors[i].myCamera, alphaMessageString);//显示 ALPAH 信息
							DrawSimpleTextString(myPlayerActors[i].myCamera, difficultyString); // 显示难度信息
					
							//store the overseer's version of the graphics quality so other levels can use it.  
							if (RROverseerScript.rrOverseerScript != null && graphicsQualityString.text.Length < 4)
							{
								// Once written, this text is at least six characters long, so the
								// length test stops later draws from rewriting it. Preset text of
								// four or more characters is never replaced.
								graphicsQualityString.text = "图形环境： " + RROverseerScript.rrOverseerScript.GetSavedGraphicsQuality();
							}
							//显示图形设置
							DrawSimpleTextString(myPlayerActors[i].myCamera, graphicsQualityString);
						}
					}
				}
				
		
				//显示复位提示
				DrawResetBikeGUI(myPlayerActors[i].myBikeScript);
				
				//SHOW THE CROSSHAIR
				if (myPlayerActors[i].myWeaponSelectionScript.GetCurrentSelectedWeapon() is ProjectileWeapon) // 建立准星显示
				{
					// Drawn only while the selected weapon is a ProjectileWeapon. This check and
					// the reset prompt above run even when showHUD is off.
					GUI.DrawTexture(guiSizesAndPositionsForPlayers[i].CrossHairSizeAndPos, CrosshairTexture.texture);
				}
	
				//SHOW THE GAME OVER TEXT IF DEAD
				if ((myPlayerActors[i].HealthTrackerPrefab as HealthScriptMotoRiderComplex).GetIfDisplayDeadGUIMessage() == true) //显示死亡提示
				{
						// A single-player game uses gameOverString. Any game with two or more
						// players uses the multiplayer text, drawn on each dead player's camera.
						if (myPlayerActors.Length == 1)
						{
							DrawSimpleTextString(myPlayerActors[i].myCamera, gameOverString);
						}
						else
						{
							DrawSimpleTextString(myPlayerActors[i].myCamera, multiPlayerGameOverString);
						}
				}
				
				
				//SHOW THE KILL MESSAGE IF APPROPRIATE
				if (myPlayerActors[i].generalCombatScript.IsKillMessageToDisplay() == true)
				{
					// killPopupString and weaponAcquiredString are shared across players, so their
					// text is set just before each player's draw.
					killPopupString.text = myPlayerActors[i].generalCombatScript.GetKillMessageToDisplay();
					DrawSimpleTextString(myPlayerActors[i].myCamera, killPopupString);
				}
				
				//SHOW THE ACQUIRED WEAPON MESSAGE IF APPROPRIATE
				if (myPlayerActors[i].myWeaponSelectionScript.IsWeaponAcquiredGUIMsgToDisplay() == true)
				{
					weaponAcquiredString.text = myPlayerActors[i].myWeaponSelectionScript.GetCurrentWeaponAcquiredGUIMessage();
					DrawSimpleTextString(myPlayerActors[i].myCamera, weaponAcquiredString);
				}
				
				//OMG SOMETHING'S COMING!!!
				if (myPlayerActors[i].myLookOutTriggerScript.GetWarningStatus() == true)
				{
					// The look-out trigger's side flag selects the right or left X multiplier
					// inside the warning draw.
					DrawOncomingObstacleWarning(myPlayerActors[i].myCamera, myPlayerActors[i].myLookOutTriggerScript.GetWarningSideOfScreen());
				}
					
			}
		}
	} 
	
	
	
	/// <summary>
	/// Tints the black square texture black and stretches it over the full screen. GUI.color is
	/// left black when this returns.
	/// </summary>
	private void blockOutScreen()
	{
		GUI.depth = 30;
		
		GUI.color = Color.black;
		GUI.DrawTexture( new Rect(0,0, Screen.width, Screen.height), this.blackSquareTexture.texture);
		
		GUI.depth = 1;
	}
	
	/// <summary>
	/// Setup menu shown the first time the game pauses while an overseer exists. It fades in and
	/// out like the pause menu, then shows the larger input device picker and a start button.
	/// </summary>
	private void DrawInitialSetupMenu()
	{
		GUI.depth = 30;
		
		if (this.pauseScreenGuiTransparency < 1 && SceneControllerScript.sceneControllerScript.isGameUnpausing == false)
		{
			// Each OnGUI call adds 1/30 while pausing, so full opacity takes 30 calls. Unpausing
			// subtracts 1/15, so the fade-out takes 15 calls. Because OnGUI runs per GUI event,
			// the fade speed depends on how many events each frame produces.
			this.pauseScreenGuiTransparency += .05f * 2/3f;
		}
		if (SceneControllerScript.sceneControllerScript.isGameUnpausing == true && pauseScreenGuiTransparency > 0)
		{
			this.pauseScreenGuiTransparency -= .05f * 4/3f;
		}
		
		GUI.color = new Color(1,1,1, pauseScreenGuiTransparency);
		GUI.depth = 1;
		
		this.DrawInputDeviceToggleButtons(true);
		
		if (GUI.Button (new Rect((Screen.width * .45f), (Screen.height * .75f) , 200.00f, 100.00f), "开始游戏 ")) 
		{
			// Sets only pauseFromCode on the scene controller. This menu keeps drawing for as long
			// as isGamePaused stays true.
			SceneControllerScript.sceneControllerScript.pauseFromCode = true;
		}
	}
	
	
	/// <summary>
	/// Uses the same alpha fade as the setup menu, then draws the controls picture and every pause
	/// control. Buttons are placed by fractions of the screen size but have fixed pixel sizes.
	/// </summary>
	private void DrawPauseMenu()
	{
		GUI.depth = 30;
		
		if (this.pauseScreenGuiTransparency < 1 && SceneControllerScript.sceneControllerScript.isGameUnpausing == false)
		{
			this.pauseScreenGuiTransparency += .05f * 2/3f;
		}
		if (SceneControllerScript.sceneControllerScript.isGameUnpausing == true && pauseScreenGuiTransparency > 0)
		{
			this.pauseScreenGuiTransparency -= .05f * 4/3f;
		}
		
		GUI.color = new Color(1,1,1, pauseScreenGuiTransparency);
		GUI.depth = 1;
		
		DrawControlsLayout();
		DrawGameQuitButton();
		DrawRestartLevelButton();
		DrawGraphicsSettingsButtons();
		DrawInputDeviceToggleButtons();
	
	}
	
	private void DrawControlsLayout()
	{
		// Player one's input device alone chooses the controls picture. Any device other than
		// mouse and keyboard gets the gamepad picture.
		if (myPlayerActors[0].myInputManager.inputDevice != InputManagerScript.EnumInputDevice.MOUSE_KEYBOARD)
		{
			GUI.DrawTexture(new Rect(Screen.width * gamePadControlsOverlayTexture.viewportPercentX,
									 Screen.height * gamePadControlsOverlayTexture.viewportPercentY,
									 Screen.width/1280f * gamePadControlsOverlayTexture.standardWidth,
									 Screen.height/720f * gamePadControlsOverlayTexture.standardHeight),
									 this.gamePadControlsOverlayTexture.texture);
		}
		else
		{
			GUI.DrawTexture(new Rect(Screen.width * keyboardControlsOverlayTexture.viewportPercentX,
									 Screen.height * keyboardControlsOverlayTexture.viewportPercentY,
									 Screen.width/1280f * keyboardControlsOverlayTexture.standardWidth,
									 Screen.height/720f * keyboardControlsOverlayTexture.standardHeight),
									 this.keyboardControlsOverlayTexture.texture);
		}
	}
	
	private void DrawRestartLevelButton()
	{
		//set the x/y
		float xStart = .15f;
		float buttonWidth = 150.00f;
		float yStart = .88f;
		
		if (GUI.Button (new Rect((Screen.width * xStart), Screen.height * yStart , buttonWidth, 50), "重新开始本关")) 
		{
			// Time.timeScale persists across scene loads, so it is reset to 1 before loading.
			Time.timeScale = 1;
			//我们必须要同联队的RROverseer在重新开始本关卡游戏之前，做一些附加步骤。 
			if (RROverseerScript.rrOverseerScript != null && RROverseerScript.rrOverseerScript.shouldWeUseTheOverseer == true)
			{
				// With an active overseer, the level name is looked up in its levelNames by
				// alphaBuildLevel. Otherwise the current scene is reloaded by name.
				Application.LoadLevel(RROverseerScript.rrOverseerScript.levelNames[RROverseerScript.rrOverseerScript.alphaBuildLevel] );
			}
			else
			{
				Application.LoadLevel(Application.loadedLevelName);//重新载入当前关，用于“重新开始当前关”的功能
			}
		}
	}
	
	private void DrawGameQuitButton()
	{
		//set the x/y
		float xStart = .05f;
		float buttonWidth = 100f;
		float yStart = .88f;
		
		if (GUI.Button (new Rect((Screen.width * xStart), Screen.height * yStart , buttonWidth, 50), "退出阿尔法")) 
		{
			Application.Quit();
		}
	}
	
	
	
	
	/// <summary>
	/// Draws a toolbar bound to the static QualityControlScript.currentRRGraphicsPreset, so a click
	/// changes the shared preset at once. The comparison with previousRRGraphicsPreset below then
	/// fires once per change to save and apply the new preset.
	/// </summary>
	private void DrawGraphicsSettingsButtons(bool showBiggerButtons = false)
	{
		//set the x/y
		float xStart = .05f;
		float yStart = .75f;		
		
		float width = 400f;
		float height = 30f;
		
		if (showBiggerButtons)
		{
			width = 600f;
			height = 50f;
			xStart = .35f;
			yStart = .25f;
			GUI.Label (new Rect((Screen.width * xStart), Screen.height*(yStart-.03f), 200.00f, 100.00f), "选择图形环境： ");
		}
		else
		{
			GUI.Label (new Rect((Screen.width * (xStart-.015f)), Screen.height*(yStart-.03f), 100.00f, 100.00f), "Graphics:");
		}
		
		QualityControlScript.currentRRGraphicsPreset = GUI.Toolbar(new Rect((Screen.width * xStart), Screen.height * yStart , width, height), QualityControlScript.currentRRGraphicsPreset, QualityControlScript.rrGraphicsPresets);
		
		//we only want to save the graphics preset to the overseer the frame AFTER we
		//enter the pause menu.  This is because xbox and win7's graphics controls are 
		//messed up; In the levels' starts, these platforms will default to veryLow
		//graphics, and if you get into the pause menu and select anything, it'll change 
		//your setting to whatever the default had been.
		//so this statement will be true the first frame after enter the pause menu UNLESS something is changed
		if (QualityControlScript.currentRRGraphicsPreset != previousRRGraphicsPreset)
		{
			//save the graphics preset to the overseer
			if (RROverseerScript.rrOverseerScript != null)
			{
				RROverseerScript.rrOverseerScript.SaveGraphicsSetting(QualityControlScript.rrGraphicsPresets[QualityControlScript.currentRRGraphicsPreset]);
				Debug.Log("我们的RROverseer对象保存了图形设置！ ", gameObject);
			}
			else
			{
				Debug.Log("由于在当前场景中没有发现RROverseer对象，因此无法保存图形设置！ ", gameObject);
			}
			
			//switch the graphics quality
			if (QualityControlScript.currentRRGraphicsPreset == 0)
			{
				GetComponent<QualityControlScript>().RRGraphicsPresetVeryLow();
			}
			else if (QualityControlScript.currentRRGraphicsPreset == 1)
			{
				GetComponent<QualityControlScript>().RRGraphicsPresetLow();
			}
			else if (QualityControlScript.currentRRGraphicsPreset == 2)
			{
				GetComponent<QualityControlScript>().RRGraphicsPresetMedium();
			}
			else if (QualityControlScript.currentRRGraphicsPreset == 3)
			{
				GetComponent<QualityControlScript>().RRGraphicsPresetHigh();
			}			
		}
				
		
		// Updated on every call, so the change block runs only on the call where the index differs
		// from the last one seen.
		previousRRGraphicsPreset = QualityControlScript.currentRRGraphicsPreset;
	}
	
	/// <summary>
	/// Draws one vertical column of device choices per player, each column offset sideways by
	/// perPlayerXOffset pixels. For each player, the current device is mapped to its index in the
	/// current connected-device list, and a change is reported only when the grid returns a
	/// different name. Example: with pads 1 and 3 connected the list is pad 1, pad 3,
	/// Mouse+Keyboard; a player on pad 3 starts at index 1, and clicking row 0 switches that player
	/// to pad 1.
	/// </summary>
	private void DrawInputDeviceToggleButtons(bool showBiggerButtons = false)
	{
	
		// Rebuilt on every call, so the list and its indices follow pads as they are plugged in or
		// removed.
		string[] connectedInputDeviceNames = DetermineConnectedInputDevices();
		
		float xStart = .53f;
		float yStart = .75f;
		
		float perPlayerXOffset = 113.4f;
		float height = 31.4f;
		if (showBiggerButtons)
		{
			xStart = .35f;
			yStart = .35f;
			perPlayerXOffset = 150f;
			height = 50f;
		}
		
		//input controls toggle
		for (int i=0; i < myPlayerActors.Length; i++)
		{
			// If the player's device is not in the list, for example an unplugged pad, this is 0.
			// The first entry is then shown as selected, and no change is reported until a row is
			// clicked.
			currentlySelectedInputDevice = DetermineCurrentlySelectedInputDeviceIndex(myPlayerActors[i].myInputManager.inputDevice, connectedInputDeviceNames);
			string currentInputDeviceSelectionName = connectedInputDeviceNames[this.currentlySelectedInputDevice];
				
			GUI.Label (new Rect((Screen.width * xStart) + (i) * (perPlayerXOffset), Screen.height*(yStart-.03f), 100.00f, 100.00f), "玩家" + (i+1).ToString());
			// An xCount of 1 stacks the entries vertically, so the grid's height is the row height
			// times the number of entries.
			currentlySelectedInputDevice = GUI.SelectionGrid(new Rect((Screen.width * xStart) + (i) * (perPlayerXOffset), Screen.height * yStart , perPlayerXOffset, height*connectedInputDeviceNames.Length), this.currentlySelectedInputDevice, connectedInputDeviceNames, 1);
			
			if (currentInputDeviceSelectionName != connectedInputDeviceNames[this.currentlySelectedInputDevice])
			{
				InformInputManagerOfDeviceChange(connectedInputDeviceNames[this.currentlySelectedInputDevice], i);
			}
		}
	}
	
	/// <summary>
	/// Lists connected XInput pads in player-index order, then always appends Mouse+Keyboard, so
	/// the result has one to five entries and is never empty. The three device methods match
	/// devices by string equality, so these labels must match the others exactly, including their
	/// spacing.
	/// </summary>
	private string[] DetermineConnectedInputDevices()
	{
		List<string> inputDeviceNames = new List<string>();
		
		try
		{
	
			if (XInputDotNetPure.GamePad.GetState(XInputDotNetPure.PlayerIndex.One).IsConnected)
			{
				inputDeviceNames.Add("游戏手柄 1");
			}
			if (XInputDotNetPure.GamePad.GetState(XInputDotNetPure.PlayerIndex.Two).IsConnected)
			{
				inputDeviceNames.Add("游戏手柄 2 ");
			}
			if (XInputDotNetPure.GamePad.GetState(XInputDotNetPure.PlayerIndex.Three).IsConnected)
			{
				inputDeviceNames.Add("游戏手柄 3");
			}
			if (XInputDotNetPure.GamePad.GetState(XInputDotNetPure.PlayerIndex.Four).IsConnected)
			{
				inputDeviceNames.Add("游戏手柄4 ");
			}
		}
		catch 
		{
			// Any exception from the XInput calls is logged. Pads added before the exception stay
			// in the list, and Mouse+Keyboard is still appended.
			Debug.Log("XINPUT DLL IS FUCKED UP!!!", gameObject);
		}
		
		//the most generic one, so Mouse and Keyboard is always the last option
		inputDeviceNames.Add("Mouse+Keyboard");
		
		return inputDeviceNames.ToArray();
	}
	
	/// <summary>
	/// Returns the first index whose label matches the player's device. The device test is repeated
	/// for every entry, but only one branch can ever match. If no label matches, it logs and falls
	/// back to 0.
	/// </summary>
	private int DetermineCurrentlySelectedInputDeviceIndex(InputManagerScript.EnumInputDevice playerInputDevice, string[] connectedDeviceNames)
	{
		for (int i = 0; i < connectedDeviceNames.Length; i++)
		{
			if (playerInputDevice == InputManagerScript.EnumInputDevice.GAMEPAD_1)
			{
				if (connectedDeviceNames[i] == "游戏手柄 1")
				{
					return i;
				}
			}
			else if (playerInputDevice == InputManagerScript.EnumInputDevice.GAMEPAD_2)
			{
				if (connectedDeviceNames[i] == "游戏手柄 2 ")
				{
					return i;
				}
			}
			else if (playerInputDevice == InputManagerScript.EnumInputDevice.GAMEPAD_3)
			{
				if (connectedDeviceNames[i] == "游戏手柄 3")
				{
					return i;
				}
			}
			else if (playerInputDevice == InputManagerScript.EnumInputDevice.GAMEPAD_4)
			{
				if (connectedDeviceNames[i] == "游戏手柄4 ")
				{
					return i;
				}
			}
			else if (playerInputDevice == InputManagerScript.EnumInputDevice.MOUSE_KEYBOARD)
			{
				if (connectedDeviceNames[i] == "Mouse+Keyboard")
				{
					return i;
				}
			}
		}
		
		Debug.Log("WARNING!!! a player has an input device that isn't recognized by the GUI!!", gameObject);
		return 0;
	}
	
	/// <summary>
	/// Maps a device label back to its enum value and switches that player's input manager; an
	/// unrecognised label switches nothing. When an overseer exists it is still passed the label,
	/// keyed by player index.
	/// </summary>
	public void InformInputManagerOfDeviceChange(string nameOfNewInputDeviceSelection, int indexOfPlayerToSwitchInput)
	{
		if (nameOfNewInputDeviceSelection == "游戏手柄 1")
		{
			myPlayerActors[indexOfPlayerToSwitchInput].myInputManager.ToggleInputDevice(InputManagerScript.EnumInputDevice.GAMEPAD_1);
		}
		else if (nameOfNewInputDeviceSelection == "游戏手柄 2 ")
		{
			myPlayerActors[indexOfPlayerToSwitchInput].myInputManager.ToggleInputDevice(InputManagerScript.EnumInputDevice.GAMEPAD_2);
		}
		else if (nameOfNewInputDeviceSelection == "游戏手柄 3")
		{
			myPlayerActors[indexOfPlayerToSwitchInput].myInputManager.ToggleInputDevice(InputManagerScript.EnumInputDevice.GAMEPAD_3);	
		}
		else if (nameOfNewInputDeviceSelection == "游戏手柄4 ")
		{
			myPlayerActors[indexOfPlayerToSwitchInput].myInputManager.ToggleInputDevice(InputManagerScript.EnumInputDevice.GAMEPAD_4);
		}
		else if (nameOfNewInputDeviceSelection == "Mouse+Keyboard")
		{
			myPlayerActors[indexOfPlayerToSwitchInput].myInputManager.ToggleInputDevice(InputManagerScript.EnumInputDevice.MOUSE_KEYBOARD);
		}
		
		RROverseerScript myOverseer = RROverseerScript.rrOverseerScript;
		if (myOverseer != null)
		{
			myOverseer.updateControls(indexOfPlayerToSwitchInput, nameOfNewInputDeviceSelection);
		}
		
	}
	
	
	/// <summary>
	/// The off-road prompt is laid out against the whole screen, not the player's camera. In split
	/// screen it appears in the same place for every player whose bike sets showOffRoadGUI.
	/// </summary>
	private void DrawResetBikeGUI(BikeScript bikeScript)
	{
		if (bikeScript.showOffRoadGUI == true)
		{
			GUI.DrawTexture(new Rect(Screen.width * getBackOnTrackTexture.viewportPercentX,
									 Screen.height * getBackOnTrackTexture.viewportPercentY,
									 Screen.width/1280f * getBackOnTrackTexture.standardWidth,
									 Screen.height/720f * getBackOnTrackTexture.standardHeight),
									 this.getBackOnTrackTexture.texture);
		}
	}
	
	
	/// <summary>
	/// Resets GUI.color to white first, so the meters are drawn untinted whatever the watermark or
	/// an earlier menu left set. With the rear view mirror shown, width and height are scaled by
	/// RearViewMirrorShrinkMultiplier around the unchanged top-left corner.
	/// </summary>
	private void DrawHPgui(HealthScriptMotoRiderComplex myHealthTracker, bool rearViewMirrorActive, ComputedGUISizesAndPositions myGUISizesAndPositions)
	{
		GUI.color = Color.white;
		if (rearViewMirrorActive == true) //shrink the hp meter beneath the rear view mirror
		{
			healthMeterRectShrunk = myGUISizesAndPositions.HealthMeterAndGlowSizeAndPos;
			healthMeterFillRectShrunk = myGUISizesAndPositions.HealthMeterFillSizeAndPos;
			
			healthMeterRectShrunk = new Rect(healthMeterRectShrunk.x, healthMeterRectShrunk.y, healthMeterRectShrunk.width*this.RearViewMirrorShrinkMultiplier, healthMeterRectShrunk.height*this.RearViewMirrorShrinkMultiplier);
			healthMeterFillRectShrunk = new Rect(healthMeterFillRectShrunk.x, healthMeterFillRectShrunk.y, healthMeterFillRectShrunk.width*this.RearViewMirrorShrinkMultiplier, healthMeterFillRectShrunk.height*this.RearViewMirrorShrinkMultiplier);
			
			
			GUI.DrawTexture(healthMeterRectShrunk, HealthMeterElements.meterBackdropTexture, ScaleMode.StretchToFill ,true);
			// The fill rect is already narrowed by the HP ratio, and the texture coordinates take
			// the same fraction of the texture's width, so the fill image is cropped rather than
			// squashed. Example: at a quarter of max HP the rect is a quarter wide and shows the
			// left quarter of the fill texture.
			GUI.DrawTextureWithTexCoords(healthMeterFillRectShrunk, HealthMeterElements.meterFillTexture, new Rect (0,0, myHealthTracker.GetCurrentHP()/myHealthTracker.GetMaxHP(), 1) );
		}
		else //draw the hp meter in full size x) 
		{
			GUI.DrawTexture(myGUISizesAndPositions.HealthMeterAndGlowSizeAndPos, HealthMeterElements.meterBackdropTexture, ScaleMode.StretchToFill, true);
			GUI.DrawTextureWithTexCoords(myGUISizesAndPositions.HealthMeterFillSizeAndPos, HealthMeterElements.meterFillTexture, new Rect (0,0, myHealthTracker.GetCurrentHP()/myHealthTracker.GetMaxHP(), 1) );
		}
	}
	
	
	/// <summary>
	/// Same layout and cropping as the health meter. It relies on DrawHPgui, called just before it
	/// in the HUD loop, having set GUI.color to white.
	/// </summary>
	private void DrawNitroMeterGUI(PlayerResourcesScript myNitroScript, bool rearViewMirrorActive, ComputedGUISizesAndPositions myGUISizesAndPositions)
	{

		if (rearViewMirrorActive == true) //shrink the nitro meter beneath the rear view mirror
		{
			nitroMeterRectShrunk = myGUISizesAndPositions.NitroMeterAndGlowSizeAndPos;
			nitroMeterFillRectShrunk = myGUISizesAndPositions.NitroMeterFillSizeAndPos;
			
			nitroMeterRectShrunk = new Rect(nitroMeterRectShrunk.x, nitroMeterRectShrunk.y, nitroMeterRectShrunk.width*this.RearViewMirrorShrinkMultiplier, nitroMeterRectShrunk.height*this.RearViewMirrorShrinkMultiplier);
			nitroMeterFillRectShrunk = new Rect(nitroMeterFillRectShrunk.x, nitroMeterFillRectShrunk.y, nitroMeterFillRectShrunk.width*this.RearViewMirrorShrinkMultiplier, nitroMeterFillRectShrunk.height*this.RearViewMirrorShrinkMultiplier);
			
			GUI.DrawTexture(nitroMeterRectShrunk, NitroMeterElements.meterBackdropTexture, ScaleMode.StretchToFill, true);
			GUI.DrawTextureWithTexCoords(nitroMeterFillRectShrunk, NitroMeterElements.meterFillTexture, new Rect (0,0, myNitroScript.GetCurrentNitro()/myNitroScript.GetMaxNitroValue() ,1) );
		}
		else
		{

			GUI.DrawTexture(myGUISizesAndPositions.NitroMeterAndGlowSizeAndPos, NitroMeterElements.meterBackdropTexture, ScaleMode.StretchToFill, true);
			GUI.DrawTextureWithTexCoords(myGUISizesAndPositions.NitroMeterFillSizeAndPos, NitroMeterElements.meterFillTexture, new Rect (0,0, myNitroScript.GetCurrentNitro()/myNitroScript.GetMaxNitroValue() ,1), true);
		}
	}
	
	/// <summary>
	/// Draws the left, up and right slots only. Each slot shows its selected or unselected icon,
	/// depending on whether it is the slot GetWeaponInventorySlotSelected reports, and an empty
	/// slot is skipped through the entry's implicit bool test. The chosen icon is stored in a
	/// SimpleGUITexture shared by all players and is drawn right away, so the stored value reflects
	/// whichever player drew last.
	/// </summary>
	private void DrawWeaponsInInventory(ComputedGUISizesAndPositions myGUISizesAndPositions, WeaponSelectionScript myWeaponSelectScript)
	{			
		//here we determine whether to use the icon for selected weapon or unselected weapon
		int selectedWeaponIndex = myWeaponSelectScript.GetWeaponInventorySlotSelected();
		
		//weapon on left is a memer of the player's weapon inventory
		if (myWeaponSelectScript.weaponInventory[(int)WeaponSelectionScript.WEAPONSLOT.LEFT])
		{
			//determine which texture to use
			if (selectedWeaponIndex == (int)WeaponSelectionScript.WEAPONSLOT.LEFT)
			{
				WeaponLeftGUITexture.texture = myWeaponSelectScript.weaponInventory[(int)WeaponSelectionScript.WEAPONSLOT.LEFT].GUIIconSelected;
			}
			else
			{
				WeaponLeftGUITexture.texture = myWeaponSelectScript.weaponInventory[(int)WeaponSelectionScript.WEAPONSLOT.LEFT].GUIIconUnselected;	
			}
			
			GUI.DrawTexture(myGUISizesAndPositions.WeaponLeftSizeAndPos, WeaponLeftGUITexture.texture);
		}
		//then do the same for other directions
		if (myWeaponSelectScript.weaponInventory[(int)WeaponSelectionScript.WEAPONSLOT.UP])
		{
			//determine which texture to use
			if (selectedWeaponIndex == (int)WeaponSelectionScript.WEAPONSLOT.UP)
			{
				WeaponUpGUITexture.texture = myWeaponSelectScript.weaponInventory[(int)WeaponSelectionScript.WEAPONSLOT.UP].GUIIconSelected;
			}
			else
			{
				WeaponUpGUITexture.texture = myWeaponSelectScript.weaponInventory[(int)WeaponSelectionScript.WEAPONSLOT.UP].GUIIconUnselected;	
			}
			
			GUI.DrawTexture(myGUISizesAndPositions.WeaponUpSizeAndPos, WeaponUpGUITexture.texture);
		}
		if (myWeaponSelectScript.weaponInventory[(int)WeaponSelectionScript.WEAPONSLOT.RIGHT])
		{
			//determine which texture to use
			if (selectedWeaponIndex == (int)WeaponSelectionScript.WEAPONSLOT.RIGHT)
			{
				WeaponRightGUITexture.texture = myWeaponSelectScript.weaponInventory[(int)WeaponSelectionScript.WEAPONSLOT.RIGHT].GUIIconSelected;
			}
			else
			{
				WeaponRightGUITexture.texture = myWeaponSelectScript.weaponInventory[(int)WeaponSelectionScript.WEAPONSLOT.RIGHT].GUIIconUnselected;	
			}
			
			GUI.DrawTexture(myGUISizesAndPositions.WeaponRightSizeAndPos, WeaponRightGUITexture.texture);
		}
	}
	
	/// <summary>
	/// Positioned inside the player's camera like the HUD elements. ScaleToFit keeps the texture's
	/// own proportions inside the rect.
	/// </summary>
	private void DrawOncomingObstacleWarning(Camera myCamera, bool bDrawOnRightSideOfScreen)
	{
		
		if (bDrawOnRightSideOfScreen == true) //use the right side multiplier
		{
			currentWarningXPosMultiplier = WarningXPosMultiplierRight;
		}
		else
		{
			currentWarningXPosMultiplier = WarningXPosMultiplierLeft;	
		}
		
		GUI.DrawTexture(new Rect(	myCamera.pixelRect.x + myCamera.pixelWidth * currentWarningXPosMultiplier,
							  		Screen.height - myCamera.pixelRect.y - myCamera.pixelHeight * WarningGuiYPosMultiplier, 
							  		WarningTexWidth * myCamera.pixelHeight/720,
							  		WarningTexHeight * myCamera.pixelHeight/720 ),
									WarningTexture,
									ScaleMode.ScaleToFit, true);
	}	
		
	/// <summary>
	/// The alpha stays at 1 or above for the first half second after momentWhenGlowBegan. It then
	/// falls linearly to 0 over GUIElementFadeoutTime and keeps going negative after that, since it
	/// is not clamped. Example: with a fade time of 1, 1.0 s after the start gives 0.5 and 1.5 s
	/// gives 0.
	/// </summary>
	private float CalculateGUIElementGlowAlpha(float momentWhenGlowBegan)
	{
		float guiElementAlpha = 1-( (Time.time - momentWhenGlowBegan - .5f) / GUIElementFadeoutTime);
		return guiElementAlpha;
	}
	
	/// <summary>
	/// Draws immediately with GUI calls, once per player camera, so it must be called from inside
	/// an OnGUI pass.
	/// </summary>
	public void DrawGUIImageForAllPlayers(SimpleGUITexture myTexture)
	{
		foreach (ActorReferencesScript actor in myPlayerActors)
		{
			DrawSimpleGUITexture(actor.myCamera, myTexture);
		}
	}
	
	public void DrawGUIStringForAllPlayers(SimpleGUITextString myTextString)
	{
		foreach (ActorReferencesScript actor in myPlayerActors)
		{
			DrawSimpleTextString(actor.myCamera, myTextString);
		}
	}
	
	/// <summary>
	/// Centers the texture horizontally on its viewport X by subtracting half the scaled width,
	/// with y as its top edge. Example: on a full-screen 1280-wide camera, viewportPercentX 0.5 and
	/// standardWidth 200 give x = 640 - 100 = 540.
	/// </summary>
	public void DrawSimpleGUITexture(Camera myCamera, SimpleGUITexture myTexture)
	{
		GUI.DrawTexture(new Rect(	myCamera.pixelRect.x + myCamera.pixelWidth * myTexture.viewportPercentX - myTexture.standardWidth * myCamera.pixelWidth/1280/2,
							  		Screen.height - myCamera.pixelRect.y - myCamera.pixelHeight * myTexture.viewportPercentY, 
							  		myTexture.standardWidth * myCamera.pixelWidth/1280,
							  		myTexture.standardHeight * myCamera.pixelHeight /720 ), myTexture.texture, ScaleMode.StretchToFill, true);
		
	}
	
	/// <summary>
	/// Writes the scaled font size into the message's style on every call, so one
	/// SimpleGUITextString can be drawn at different sizes on different cameras. The label box is a
	/// fixed 200 by 200 pixels at any resolution.
	/// </summary>
	public void DrawSimpleTextString(Camera myCamera, SimpleGUITextString myTextMsg)
	{	
		myTextMsg.style.fontSize = ComputeFontSize(myCamera, myTextMsg.standardFontSize);
		
		
		GUI.Label(new Rect(	myCamera.pixelRect.x + myCamera.pixelWidth * myTextMsg.viewportPercentX,
							 Screen.height - myCamera.pixelRect.y - myCamera.pixelHeight * myTextMsg.viewportPercentY  , 
							 200f, 200f), myTextMsg.text, myTextMsg.style);
	}
	
	/// <summary>
	/// Scales the reference font size by the camera's pixel height relative to 720 and returns the
	/// result as an int.
	/// </summary>
	private int ComputeFontSize(Camera myCamera, int standardFontSize)
	{
		return Mathf.RoundToInt((myCamera.pixelHeight /720 )*standardFontSize );
	}
		
	/// <summary>
	/// Shows the money value with a fixed ".00" appended to its string form.
	/// </summary>
	private string ComposeMoneyString(ActorReferencesScript playerToExamine)
	{
		return playerToExamine.myPlayerResourcesObj.GetCurrentMoneyForGUI().ToString() + ".00";
	}
	
	/// <summary>
	/// Compares the screen size with the size seen on the previous call. A change sets the dirty
	/// flag for a full recompute and marks bScreenSizeChangeLastFrame.
	/// </summary>
	private void CheckForScreenSizeChange()
	{
		if ( previousScreenWidth != Screen.width || previousScreenHeight != Screen.height)
		{
			bScreenSizeChangeLastFrame = true;
			bAllGUIElementValuesChanged = true;
		}
		else
		{
			bScreenSizeChangeLastFrame = false;
		}
		
		previousScreenWidth = Screen.width;
		previousScreenHeight = Screen.height;
	}
	
	/// <summary>
	/// Lets other scripts see whether the most recent resize check found a change.
	/// </summary>
	public bool GetIfScreenSizeChange()
	{
		return bScreenSizeChangeLastFrame;
	}
	
	/// <summary>
	/// The prefab must carry a PopupIndicatorScript. The popup gets its text and starting color,
	/// then is tied to actorToFollow through GluePopupToPlayerCamera.
	/// </summary>
	public void Create3DPopup(Vector3 popupCreationPoint, GameObject actorToFollow, string textToDisplay, Color textColor)
	{
		GameObject popup = Instantiate(PopupTextMeshPrefab, popupCreationPoint, Quaternion.identity) as GameObject;
		popup.GetComponent<PopupIndicatorScript>().SetText(textToDisplay);
		popup.GetComponent<PopupIndicatorScript>().SetStartingColor(textColor);
		popup.GetComponent<PopupIndicatorScript>().GluePopupToPlayerCamera(actorToFollow);
	}
	
	/// <summary>
	/// Each pickup sound method plays its own inspector-assigned AudioSource, so each source must
	/// be set for its method to work.
	/// </summary>
	public void PlayHealthPickupSoundEffect()
	{
		HealthPickupAudio.Play();
	}
	
	public void PlayNitroPickupSoundEffect()
	{
		NitroPickupAudio.Play();
	}
	
	public void PlayMoneyPickupSoundEffect()
	{
		MoneyPickupAudio.Play();
	}
	
	
}
