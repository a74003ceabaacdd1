/*
 * Lowers the attached light's intensity every frame by IntensityDecreasePerSec per second, and can
 * restore the intensity recorded at Awake.
 */
using UnityEngine;

public class LightFadeScript : PimpedMonoBehaviour
{
	float initLightIntensity = -9999;
	
	[Tooltip("How quickly our light fades out.  Multiplied by Time.deltaTime.")]
	public float IntensityDecreasePerSec = 1;
	
	void Awake()
	{
		initLightIntensity = light.intensity;
	}
	//call back to regular level brightness on config activate
	public void ResetLightToInitIntensity()
	{
		// -9999 marks that Awake has not captured the intensity yet, so the reset reads the
		// current value instead.
		if(initLightIntensity == -9999)
		{
			initLightIntensity = light.intensity;
		}
	
		light.intensity = initLightIntensity;
	}
	
	void Update()
	{
		DecreaseLightIntensity();
	}
	
	void DecreaseLightIntensity()
	{
		light.intensity = light.intensity - IntensityDecreasePerSec * Time.deltaTime;
	}
}
