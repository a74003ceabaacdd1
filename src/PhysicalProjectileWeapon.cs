using UnityEngine;

//A gun that fires a physical projectile (a grenade launcher): GunCombatScript spawns the projectile and pushes it.
public class PhysicalProjectileWeapon : ProjectileWeapon {
	
	[Hovertip("The projectile prefab fired.")]
	public GameObject PhysicalProjectile;
	[Hovertip("The velocity given to a fired projectile, in the projectile's own space (x right, y up, z forward).")]
	public Vector3 physProjectileInitForce;
}
