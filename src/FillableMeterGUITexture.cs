using UnityEngine;

//A HUD meter (HP, nitro): a backdrop with a fill texture drawn over it, cropped to how full the meter is.
//Placed like SimpleGUITexture, as a percentage of the viewport and a size at the standard resolution.
[System.Serializable]
public class FillableMeterGUITexture
{
	#region variables
	public Texture2D 	meterBackdropTexture;
	public Texture2D 	meterFillTexture;
	public float 		viewportPercentX		= 0.5f;
	public float 		viewportPercentY		= 0.5f;
	public float 		standardWidth			= 100.0f;
	public float 		standardHeight			= 100.0f;
	#endregion
}
