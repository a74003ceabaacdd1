/*
 * Fills the coupe palette when Initialize is called: six opaque body colours go in one list and
 * two glass colours are exposed as separate fields, all built from 0–255 channel values over 255.
 */
using System.Collections.Generic;
using UnityEngine;

public static class EdysCoupeColor
{
	[HideInInspector]
	public static Color DefaultGlass;
	[HideInInspector]
	public static Color BlackGlass;
	private static Color DefaultColor, Black, White, DarkRed, DarkBlue, Yellow;
	
	public static List<Color> VehicleColors;
	
	public static void Initialize()
	{
		DefaultColor = new Color(56.0f  / 255, 56.0f  / 255, 56.0f  / 255, 255.0f / 255);
		DarkRed = new Color( 62.0f  / 255, 2.0f   / 255, 2.0f   / 255, 255.0f / 255);
		DarkBlue = new Color(6.0f   / 255, 3.0f   / 255, 32.0f  / 255, 255.0f / 255);
		Yellow = new Color(148.0f / 255, 145.0f / 255, 24.0f  / 255, 255.0f / 255);
		Black = new Color(0.0f   / 255, 0.0f   / 255, 0.0f   / 255, 255.0f / 255);
		White = new Color(255.0f / 255, 255.0f / 255, 255.0f / 255, 255.0f / 255);
		
		VehicleColors = new List<Color>(){Black, DefaultColor, DarkRed, DarkBlue, Yellow, White};
		
		// Glass alpha is 80/255, about 0.31, and these glass colours are not paired with the body
		// list.
		DefaultGlass = new Color(118.0f / 255, 145.0f / 255, 151.0f / 255, 80.0f / 255);
		BlackGlass = new Color(31.0f / 255, 36.0f / 255,  38.0f / 255,  80.0f / 255);
	}
}
