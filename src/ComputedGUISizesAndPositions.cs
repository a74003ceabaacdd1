using UnityEngine;

//this class holds all the different gui positions/sizes (since some are computed after the camera render happens)
[System.Serializable]
public class ComputedGUISizesAndPositions
{
	#region variables
	/// <summary>
	/// Serializable so these rects appear and are saved inline in the inspector of whichever
	/// component holds this object.
	/// </summary>
	public Rect HealthMeterAndGlowSizeAndPos;
	public Rect HealthMeterFillSizeAndPos;
	
	public Rect CrossHairSizeAndPos;
	
	public Rect NitroWordSizeAndPos;
	public Rect DollarSignAndGlowSizeAndPos;
	public Rect NitroMeterAndGlowSizeAndPos;
	public Rect NitroMeterFillSizeAndPos;
	
	public Rect WeaponInventorySizeAndPos;
	public Rect WeaponLeftSizeAndPos;
	public Rect WeaponUpSizeAndPos;
	public Rect WeaponRightSizeAndPos;
	#endregion
}
