using UnityEngine;

//On the overseer: the weapon prefabs a player can be given at the start of a level, in the order the overseer's weapon
//indices name them (0 metal bat ... 10 grenade launcher).
public class WeaponListScript : PimpedMonoBehaviour {
	/// <summary>
	/// Order matters: the overseer picks by index, so reordering changes the weapon each index
	/// gives.
	/// </summary>
	[Tooltip("The weapon prefabs the overseer can equip a player with at the start of a level, in the order of the overseer's weapon indices.")]
	public Weapon[] possibleMeleeWeaponsToEquip;
}
