/*
 * Serializable settings for one on-screen texture: viewport position, defaulting to 0.5 on each
 * axis, plus a base width and height.
 */
using UnityEngine;

[System.Serializable]
public class SimpleGUITexture
{
	#region variables
	public Texture2D 	texture;
	public float 		viewportPercentX		= 0.5f;
	public float 		viewportPercentY		= 0.5f;
	public float 		standardWidth			= 100.0f;
	public float 		standardHeight			= 100.0f;
	#endregion
	
	#region functions
	#endregion
}
