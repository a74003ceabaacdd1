/*
 * Serializable settings for one on-screen text label: its string, viewport position, style and
 * base font size.
 */
using UnityEngine;

[System.Serializable]
public class SimpleGUITextString
{
	#region variables
	public string 		text;
	public float 		viewportPercentX;
	public float		viewportPercentY;
	public GUIStyle		style;
	public int 			standardFontSize	= 12;
	#endregion
	
	#region functions
	#endregion
}
