/*
 * Builds the bus palette on demand from 0–255 channel values divided by 255; both public lists
 * stay null until Initialize runs.
 */
using System.Collections.Generic;
using UnityEngine;

public static class EdysBusColor
{
	private static Color DefaultColorGreen, Red, LightBlue, GreyBlue;
	
	private static Color DefaultGlassGreen, RedGlass, LightBlueGlass, GreyBlueGlass;
	
	[HideInInspector]
	public static List<Color> VehicleColors;
	[HideInInspector]
	public static List<Color> GlassColors;

	public static void Initialize()
	{
		DefaultColorGreen = new Color(38.0f / 255, 169.0f / 255,  53.0f /255,  255.0f / 255);
		Red = new Color(114.0f / 255,  13.0f / 255,  13.0f / 255,  255.0f / 255);
		LightBlue = new Color( 43.0f / 255, 85.0f / 255, 114.0f / 255, 255.0f / 255);
		GreyBlue = new Color(0.23555556f, 60.0f / 255,  81.0f  / 255, 255.0f / 255);
		
		VehicleColors = new List<Color>(){GreyBlue, DefaultColorGreen, Red, LightBlue};
		
		DefaultGlassGreen = new Color(99.0f / 255, 128.0f / 255, 110.0f / 255, 112.0f / 255);
		RedGlass = new Color(128.0f / 255, 99.0f  / 255, 99.0f  / 255, 112.0f / 255);
		LightBlueGlass = new Color(43.0f  / 255,  85.0f / 255,  114.0f / 255, 112.0f / 255);
		GreyBlueGlass = new Color(0.23555556f,  60.0f / 255,  81.0f  / 255, 112.0f / 255);
		
		// GlassColors keeps the same order as VehicleColors, so index 1 pairs the green body with
		// the green glass. The glass alpha of 112/255, about 0.44, makes it translucent.
		GlassColors = new List<Color>(){GreyBlueGlass, DefaultGlassGreen, RedGlass, LightBlueGlass};
		
	}
}
