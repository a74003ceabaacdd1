// The weapon prefabs (assets) that the overseer's WeaponListScript holds.
using UnityEngine;

public static class Weapons
{
    public static Weapon[] OverseerList()
    {
        return new Weapon[0];
    }
}
