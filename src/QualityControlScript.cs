/*
 * Chooses and applies one of four graphics presets. ApplySavedGraphicsSettings reads the saved
 * preset name from RROverseerScript, matches it against rrGraphicsPresets and calls the matching
 * RRGraphicsPreset method. Each preset fills this script's fields and then calls
 * ApplyCurrentQualitySettings, which pushes those fields into Unity's QualitySettings, the active
 * terrain and the image-effect components on each player camera. The players array is state shared
 * by these methods, and SetPlayersArray must fill it before any preset or apply call, because all
 * of them loop over it.
 */
using UnityEngine;
//This script is for setting the graphics quality settings.  It activates and deactivates several scripts, as well as changing the camera draw distance,
//fog parameters, etc. 
public class QualityControlScript : PimpedMonoBehaviour
{
	//choose settings in the inspectort to turn these effects on and off.
	[Tooltip("Enable/disable the depth of field scripts on our cameras")]
	public bool depthOfField = false;
	[Tooltip("Enable/disable the motion blur scripts on our cameras")]
	public bool motionBlur = false;
	[Tooltip("Enable/disable a bunch of graphical effects on our camera")]
	public bool bloomLensFlareVignettingAndDirtiness = false;
	[Tooltip("Enable/disable the global fog scripts on our camera(s).  This should be enabled in situations with low cameraDrawDistance.")]
	public bool globalFog = false;
	/// <summary>
	/// Set only by SetPlayersArray; until then it is null and the foreach loops in
	/// ApplyCurrentQualitySettings and the presets cannot run.
	/// </summary>
	private ActorReferencesScript[] players;
	/// <summary>
	/// Index into the project's QualitySettings.names list: the presets set 0, 2, 3 or the last
	/// index, and ApplyCurrentQualitySettings passes it to QualitySettings.SetQualityLevel.
	/// </summary>
	[HideInInspector]
	public int qualitySettingIndex;
	
	[HideInInspector]
	public int choiceIndexForAntiAliasing=0;
	/// <summary>
	/// Sample count written to QualitySettings.antiAliasing; the presets use 0, 2 or 4.
	/// </summary>
	private int antiAliasingLevel = 0;
	[Tooltip("The absolute draw distance on our camera(s).  Anything past this distance won't be drawn at all.  Also known as the far clipping plane.")]
	public float cameraDrawDistance = 2000.0f;
	[Tooltip("This is the distance from the camera, where the global fog starts fading in.")]
	public float globalFogStartDistance = 300.0f;
	[Tooltip("The degree that the fog opacity gets thicker, as it gets farther from our camera.  So a very low value means that the fog stays thin, even when it's far away")]
	public float globalFogDensity = 5.0f;
	[Tooltip("The worldspace Y coordinate, from our camera, where the fog starts to fade in.")]
	public float globalFogHeightFromCamera = 30.0f;
	[Tooltip("How quickly the fog density reduces, as we move away from our globalFogHeightFromCamera, in the Y coordinate.")]
	public float globalFogHeightDensityReduction = 50.0f;
	[Tooltip("How far out, from our camera, that shadows will still be visible from")]
	public float shadowDistance = 300.0f;
	[Tooltip("How far out, from our camera, that high resolution terrain textures will be used.  Beyond this distance,low resolution terrain textures will be used instead.")]
	public float terrainBaseMapDistance = 1000.0f;
	[Tooltip("How far out, from our camera, that terrain 'details' will be drawn.  Not sure what terrain details are, but apparentlythey're separate from trees.")]
	public float terrainDetailsDistance = 80.0f;
	[Tooltip ("How far out, from our camera, that terrain trees will be meshes, rather than billboards.")]
	public float terrainTreeUseBillboardDistance  =50.0f;
	private Resolution initResolution;

    /// <summary>
    /// The array order matches currentRRGraphicsPreset, so "Medium" sits at index 2 and selecting
    /// it stores 2. These strings must equal what GetSavedGraphicsQuality returns, or no preset is
    /// matched.
    /// </summary>
    public static string[] rrGraphicsPresets = new string[4] { "VeryLow", "Low", "Medium", "High" };
    /// <summary>
    /// Static, so it is shared by every instance and keeps its value across scene loads; it stays
    /// at 3 (High) until ApplySavedGraphicsSettings finds a saved match.
    /// </summary>
    public static int currentRRGraphicsPreset = 3;


    //this should be called by our control manager script, at the start of the game.
    public void SetPlayersArray(ActorReferencesScript[] playersArray)
    {
        players = playersArray;
        return;
    }

    /// <summary>
    /// Does nothing without an overseer. Otherwise each branch calls GetSavedGraphicsQuality again
    /// and compares the result with the preset strings from High down to VeryLow; the first match
    /// records its index and runs that preset.
    /// </summary>
    public void ApplySavedGraphicsSettings()
    {

        initResolution = Screen.currentResolution;
        if (RROverseerScript.rrOverseerScript != null)
        {
            Debug.Log("当前的图形质量正在通过RROverseer object应用。 只是让你知道。", this.gameObject);
            if (RROverseerScript.rrOverseerScript.GetSavedGraphicsQuality() == rrGraphicsPresets[3])
            {
                currentRRGraphicsPreset = 3;
                RRGraphicsPresetHigh();
            }
            else if (RROverseerScript.rrOverseerScript.GetSavedGraphicsQuality() == rrGraphicsPresets[2])
            {
                currentRRGraphicsPreset = 2;
                RRGraphicsPresetMedium();
            }
            else if (RROverseerScript.rrOverseerScript.GetSavedGraphicsQuality() == rrGraphicsPresets[1])
            {
                currentRRGraphicsPreset = 1;
                RRGraphicsPresetLow();
            }
            else if(RROverseerScript.rrOverseerScript.GetSavedGraphicsQuality() == rrGraphicsPresets[0])
            {
                currentRRGraphicsPreset = 0;
                RRGraphicsPresetVeryLow();
            }
            else
            {
                // No string matched: the low-quality flag is cleared and the fields are applied
                // exactly as they currently stand, whether those are inspector values or values
                // left by an earlier preset.
                Debug.Log("事情是错的保存图形质量的预设。它不符合我们的任何预设字符串 ", this.gameObject);
                //if something went horribly wrong,just try to set the graphics quality to some reasonable default.
                RROverseerScript.rrOverseerScript.lowOrVeryLowGraphicsQuality = false;
                ApplyCurrentQualitySettings();

            }
        }

        return;
    }





	//this should be called by our game controller.  It applies global graphical quality settings
	public void ApplyCurrentQualitySettings()
	{

        if (RROverseerScript.rrOverseerScript != null)
        {
	        // Shows the saved preset name on the GUIScript text, so this object needs a GUIScript
	        // component whenever an overseer exists.
	        GetComponent<GUIScript>().graphicsQualityString.text= ("图形环境： " + RROverseerScript.rrOverseerScript.GetSavedGraphicsQuality());
        }



		//apply the built in unity graphics settings.
		QualitySettings.SetQualityLevel(qualitySettingIndex);
		// These assignments come after SetQualityLevel because switching level loads that level's
		// own shadow distance and anti-aliasing; setting them afterwards replaces those with this
		// script's values.
		QualitySettings.shadowDistance = shadowDistance;
		QualitySettings.antiAliasing = antiAliasingLevel;
		
		// Scenes without an active terrain skip the three terrain distances.
		if(Terrain.activeTerrain != null)
		{
         Terrain.activeTerrain.basemapDistance = terrainBaseMapDistance;
		Terrain.activeTerrain.detailObjectDistance = terrainDetailsDistance;
		Terrain.activeTerrain.treeBillboardDistance = terrainTreeUseBillboardDistance;
		}
		//apply the fake fog & field depth scripts
		foreach(ActorReferencesScript thisPlayer in players)
		{	
			// Each effect is enabled or disabled only if its component exists on the player's
			// camera; missing components are skipped, never added, so a camera without an effect
			// is left as it is.
			if(bloomLensFlareVignettingAndDirtiness == true)
			{
				if (thisPlayer.myCamera.GetComponent<LensDirtiness>()) 
				{
					thisPlayer.myCamera.GetComponent<LensDirtiness>().enabled = true;
				}
				if (thisPlayer.myCamera.GetComponent<BloomAndLensFlares>()) 
				{
					thisPlayer.myCamera.GetComponent<BloomAndLensFlares>().enabled = true;
				}
				if (thisPlayer.myCamera.GetComponent<Bloom>()) 
				{				
					thisPlayer.myCamera.GetComponent<Bloom>().enabled = true;
				}
				if (thisPlayer.myCamera.GetComponent<Vignetting>()) 
				{				
					thisPlayer.myCamera.GetComponent<Vignetting>().enabled = true;
				}
				if (thisPlayer.myCamera.GetComponent<ColorCorrectionCurves>()) 
				{				
					thisPlayer.myCamera.GetComponent<ColorCorrectionCurves>().enabled = true;
				}


			}
			else // if we don't wanna use this script.
			{
				if (thisPlayer.myCamera.GetComponent<LensDirtiness>()) 
				{
					thisPlayer.myCamera.GetComponent<LensDirtiness>().enabled = false;
				}
				if (thisPlayer.myCamera.GetComponent<BloomAndLensFlares>()) 
				{
					thisPlayer.myCamera.GetComponent<BloomAndLensFlares>().enabled = false;
				}
				if (thisPlayer.myCamera.GetComponent<Bloom>()) 
				{				
					thisPlayer.myCamera.GetComponent<Bloom>().enabled = false;
				}
				if (thisPlayer.myCamera.GetComponent<Vignetting>()) 
				{				
					thisPlayer.myCamera.GetComponent<Vignetting>().enabled = false;
				}
				if (thisPlayer.myCamera.GetComponent<ColorCorrectionCurves>()) 
				{				
					thisPlayer.myCamera.GetComponent<ColorCorrectionCurves>().enabled = false;
				}

			}
			//apply motion blur script
			if(motionBlur == true)
			{
				if (thisPlayer.myCamera.GetComponent<AmplifyMotionEffect>()) 
				{
					thisPlayer.myCamera.GetComponent<AmplifyMotionEffect>().enabled = true;
				}
			}
			else // if we don't want to use this script
			{
				if (thisPlayer.myCamera.GetComponent<AmplifyMotionEffect>()) 
				{
					thisPlayer.myCamera.GetComponent<AmplifyMotionEffect>().enabled = false;
				}
			}
			//apply dof script
			if(depthOfField == true)
			{
				if (thisPlayer.myCamera.GetComponent<DepthOfFieldScatter>()) 
				{
					thisPlayer.myCamera.GetComponent<DepthOfFieldScatter>().enabled = true;
				}
			}
			else // if we don't want to use this script
			{
				if (thisPlayer.myCamera.GetComponent<DepthOfFieldScatter>()) 
				{
					thisPlayer.myCamera.GetComponent<DepthOfFieldScatter>().enabled = false;
				}
			}
			//apply global fog script
			if(globalFog == true)
			{
				if (thisPlayer.myCamera.GetComponent<GlobalFog>()) 
				{
					// Fog parameters are pushed only while fog is on; when it is off the component
					// is just disabled and keeps the values it last received.
					GlobalFog tempGlobalFogScript;
					tempGlobalFogScript = thisPlayer.myCamera.GetComponent<GlobalFog>();
					tempGlobalFogScript.enabled = true;
					tempGlobalFogScript.startDistance = globalFogStartDistance;
					tempGlobalFogScript.globalDensity = globalFogDensity;
					tempGlobalFogScript.height = globalFogHeightFromCamera;
					tempGlobalFogScript.heightScale = globalFogHeightDensityReduction;
				}
			}
			else // if we don't want to use this script
			{
				if (thisPlayer.myCamera.GetComponent<GlobalFog>()) 
				{
					thisPlayer.myCamera.GetComponent<GlobalFog>().enabled = false;
				}
			}
			//apply camera draw distance
			thisPlayer.myCamera.farClipPlane = cameraDrawDistance;
			
		}
	}
	//this should be called by our game controller. It tells us what quality setting to set, in terms of antialiasing.
	public void SetAALevel(int AALevel)
	{
		// Only stores the value; it reaches QualitySettings on the next
		// ApplyCurrentQualitySettings call, and any preset call overwrites it before that.
		antiAliasingLevel = AALevel;
	return;
	}
	
	
	//we have 4 buttons "VeryLow","Low","Medium", and "High"
	//each contains a function, which automatically sets our global variables for this script.We could modify
	//later to include audio settings and resolution settings.

	public void RRGraphicsPresetVeryLow()
	{
        // Every preset writes to the overseer first, so presets need
        // RROverseerScript.rrOverseerScript to exist.
        RROverseerScript.rrOverseerScript.lowOrVeryLowGraphicsQuality = true;
		qualitySettingIndex = 0;
		shadowDistance = 50.0f;
		antiAliasingLevel = 0;
		terrainBaseMapDistance = 150.0f;
		terrainDetailsDistance = 150.0f;
		terrainTreeUseBillboardDistance = 100.0f;
		// The effect and distance flags are written inside the loop over players, so with an empty
		// players array they keep their previous values; with any players they are written once
		// per player with the same values.
		foreach(ActorReferencesScript thisPlayer in players)
		{
			motionBlur = false;
			depthOfField = false;
			bloomLensFlareVignettingAndDirtiness = true;
			globalFog = true;
			globalFogStartDistance = 300.0f;
			cameraDrawDistance = 500.0f;
		}
		ApplyCurrentQualitySettings();
		return;
	}
	
	public void RRGraphicsPresetLow()
	{
        RROverseerScript.rrOverseerScript.lowOrVeryLowGraphicsQuality = true;
		// Low uses quality level 2, skipping level 1, and uses a longer tree billboard distance
		// than VeryLow (200 against 100).
		qualitySettingIndex = 2;
		shadowDistance = 50.0f;
		antiAliasingLevel = 0;
		terrainBaseMapDistance = 150.0f;
		terrainDetailsDistance = 150.0f;
		terrainTreeUseBillboardDistance = 200.0f;
		foreach(ActorReferencesScript thisPlayer in players)
		{
			motionBlur = false;
			depthOfField = false;
			bloomLensFlareVignettingAndDirtiness = true;
			globalFog = true;
			globalFogStartDistance = 500.0f;
			cameraDrawDistance = 700.0f;
		}
		ApplyCurrentQualitySettings();
		return;
	}

	public void RRGraphicsPresetMedium()
	{
        RROverseerScript.rrOverseerScript.lowOrVeryLowGraphicsQuality = false;
		// Worked values: quality level 3, shadows out to 100, 2x anti-aliasing, terrain base map
		// to 300, cameras clipping at 1000 with fog fading in from 800. The fixed index 3 needs
		// the project to define at least four quality levels.
		qualitySettingIndex = 3;
		shadowDistance = 100.0f;
		antiAliasingLevel = 2;
		terrainBaseMapDistance = 300.0f;
		terrainDetailsDistance = 150.0f;
		terrainTreeUseBillboardDistance = 250.0f;
		
		foreach(ActorReferencesScript thisPlayer in players)
		{	
			motionBlur = true;
			depthOfField = true;
			bloomLensFlareVignettingAndDirtiness = true;
			globalFog = true;
			globalFogStartDistance = 800.0f;
			cameraDrawDistance = 1000.0f;
		}
		ApplyCurrentQualitySettings();
		return;
	}
	
	public void RRGraphicsPresetHigh()
	{
        RROverseerScript.rrOverseerScript.lowOrVeryLowGraphicsQuality = false;
		// High takes the last quality level the project defines, so a project with six levels gets
		// index 5, unlike the fixed indices of the other presets.
		qualitySettingIndex = QualitySettings.names.Length -1 ;
		shadowDistance = 250.0f;
		antiAliasingLevel = 4;
		terrainBaseMapDistance = 450.0f;
		terrainDetailsDistance = 250.0f;
		terrainTreeUseBillboardDistance = 350.0f;
		
		foreach(ActorReferencesScript thisPlayer in players)
		{
			motionBlur = true;
			depthOfField = true;
			bloomLensFlareVignettingAndDirtiness = true;
			// Fog is turned off here, so globalFogStartDistance keeps whatever an earlier preset
			// set; it has no effect while fog is disabled, and cameras clip at 2000 instead.
			globalFog= false;
			cameraDrawDistance = 2000.0f;	
		}
		ApplyCurrentQualitySettings();
		return;
	}
	
}
