/*
 * Adds explosion data to a droppable weapon: the prefab that is spawned when its copy detonates,
 * and a base damage value.
 */
using UnityEngine;

public class DroppableExplosiveWeapon : DroppableWeapon 
{
	[TooltipAttribute("The most damage that the explosion that comes from this weapon will do to its target.  This damage will attempted to be applied to targets at the very center of the blast radius.  Note: This might be modified if the target has armor or something")]
	public float MaxExplosionBaseDamagePts;
	
	
	[TooltipAttribute("The explosion that will be generated when this weapon's fuse runs out")]
	public GameObject 					explosionObj;
	
	
	
	/// <summary>
	/// The target location is ignored, so every target gets MaxExplosionBaseDamagePts with no
	/// falloff by distance.
	/// </summary>
	public float CalculateExplosionDamage(Vector3 locationOfTarget)
	{
		return MaxExplosionBaseDamagePts;
	}
}
