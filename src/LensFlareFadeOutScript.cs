/*
 * Dims a lens flare every frame by FadeOutSpeed per second, and offers a reset that restores the
 * brightness the flare had at Awake.
 */
using UnityEngine;

public class LensFlareFadeOutScript : PimpedMonoBehaviour
{
	[Tooltip("How much the brightness decreases every second")]
	public float FadeOutSpeed = 1;
	LensFlare myLensFlare;
	float initBrightness;
	
	void Awake()
	{
		myLensFlare = GetComponent<LensFlare>();
		initBrightness = myLensFlare.brightness;
	}
	
	//call back to regular level brightness on config activate
	public void ResetLensFlareToInitBrightness()
	{
		// Fetches the flare and its brightness here if the reset is called before Awake has stored
		// them.
		if(myLensFlare == null)
		{
			myLensFlare = GetComponent<LensFlare>();
			initBrightness = myLensFlare.brightness;
		}
		
		myLensFlare.brightness = initBrightness;
	}

	void Update ()
	{
		myLensFlare.brightness = myLensFlare.brightness - FadeOutSpeed * Time.deltaTime;
	}

}
