using UnityEngine;

//A gun that fires a physical projectile (a grenade launcher): GunCombatScript spawns the projectile and pushes it.
public class PhysicalProjectileWeapon : ProjectileWeapon {
	
	[Tooltip("The projectile prefab fired.")]
	public GameObject PhysicalProjectile;
	/// <summary>
	/// Example: an impulse of (0,2,20) on a 2 kg projectile adds (0,1,10) m/s.
	/// </summary>
	[Tooltip("The push a fired projectile gets on top of the bike's velocity (an impulse: the velocity it adds is this over the projectile's mass), in the projectile's own axes (x right, y up, z forward).")]
	public Vector3 physProjectileInitForce;
}
