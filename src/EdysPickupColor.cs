/*
 * Loads four truck textures from Resources when Initialize is called and gathers them into
 * VehicleTextures in red, blue, silver, green order.
 */
using System.Collections.Generic;
using UnityEngine;

public static class EdysPickupColor
{
	public static Texture RedTruck;
	public static Texture BlueTruck;
	public static Texture SilverTruck;
	public static Texture GreenTruck;
	[HideInInspector]
	public static List<Texture> VehicleTextures;
	
	public static void Initialize()
	{
		// Resources.Load returns null for a path it cannot find, so a missing asset leaves a null
		// entry in the list.
		RedTruck = (Texture)Resources.Load("L200-FBX/truck_color-red");
		BlueTruck = (Texture)Resources.Load("L200-FBX/truck_color-blue");
		SilverTruck = (Texture)Resources.Load("L200-FBX/truck_color-silver");
		GreenTruck = (Texture)Resources.Load("L200-FBX/truck_color-green");
		
		VehicleTextures = new List<Texture>(){RedTruck, BlueTruck, SilverTruck, GreenTruck};
	}
}
