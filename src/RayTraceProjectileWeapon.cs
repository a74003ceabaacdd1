using UnityEngine;

//A gun whose bullets are instant ray traces (pistols, rifles): GunCombatScript fires it.
public class RayTraceProjectileWeapon : ProjectileWeapon {
	
	[Tooltip("How much HP one bullet takes off.")]
	public float RayTraceBulletDamage = 10f;
	[Tooltip("How hard a bullet pushes the rigidbody it hits.")]
	public float RayTraceBulletForce = 100f;
	[Tooltip("How close to the crosshair (in pixels, at the standard resolution) a target must be for the auto aim to lock onto it.")]
	public float autoAimPxRadiusStandard = 50f;
}
