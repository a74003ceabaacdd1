/*
 * Melee weapon that adds attack stats, a left and a right attack collider, and a set of attack
 * sounds to Weapon.
 */
using UnityEngine;


using System;

public class MeleeWeapon : Weapon
{
	public enum MeleeWeaponAttackSpeed
	{
		VERY_SLOW,
		SLOW,
		FAST
	}
	
	[Tooltip("How fast is this weapon?  This value will influence animation speed, and other parameters")]
	public MeleeWeaponAttackSpeed weaponAttackSpeedCategory;
	
	public float WeaponBaseAttackDamagePts;

    public float weaponRange;
	
	[Tooltip("The collider that our weapon will use for attacks on the left side")]
	public Collider leftSideMeleeCollider;
	
	[Tooltip("The collider that our weapon will use for attacks on the right side")]
	public Collider rightSideMeleeCollider;
	
	[Tooltip("All of the different audio sources that can play when we throw an attack.  This way it won't be the same sound every time.")]
	public AudioSource[] AttackAudioSources;
	
	protected override void Start()
	{
		base.Start();
	}
	
	/// <summary>
	/// Disables both side colliders after the base class's colliders, skipping any that are
	/// unassigned.
	/// </summary>
	public override void DisableAttackAndDeflectWeaponColliders()
	{
		base.DisableAttackAndDeflectWeaponColliders();
		
		
		if(leftSideMeleeCollider)
		{
			this.leftSideMeleeCollider.enabled = false;
		}
		
		if(rightSideMeleeCollider)
		{
			this.rightSideMeleeCollider.enabled = false;
		}
	}
	
	public AudioSource GetRandomAttackAudioSource()
	{
		// The int overload of Random.Range excludes the upper bound, so any index of the array can
		// be picked; the array needs at least one entry.
		return this.AttackAudioSources[UnityEngine.Random.Range(0, this.AttackAudioSources.Length)];
	}
}
