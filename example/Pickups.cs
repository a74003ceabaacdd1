// The weapon pickups lying on a level's road: a WeaponPickupScript on a trigger with the weapon's model, which a
// player's bike rides through to take the weapon. Two rows across the four lanes ahead of the start line, one in
// each lane, so that every player rides into one of each row: the guns first, then the bombs and the grenade launcher.
using UnityEngine;

public static class Pickups
{
    public static void Build(float bend, Weapon[] all)
    {
        Weapon uzi = Weapons.Gun("Uzi", true, 0.1f, 5f);
        Weapon pistol = Weapons.Gun("Pistol", false, 0.3f, 10f);
        Row(bend, Road.MarkerSpacing + 20f, uzi, pistol, uzi, pistol);
        Row(bend, Road.MarkerSpacing + 30f, all[6], all[10], all[7], all[6]);
    }

    // One pickup in each lane (9 m and 3 m either side of the centre line), at a distance along the road.
    static void Row(float bend, float along, params Weapon[] weapons)
    {
        GameObject row = Scenes.Obj("WeaponPickups" + along);
        for (int i = 0; i < weapons.Length; i++)
        {
            Vector3 position = Road.Centre(along, bend) + new Vector3(Road.Lane(i), 1f, 0f);
            GameObject pickup = Scenes.Obj("WeaponPickup " + weapons[i].weaponName, row, position);
            Scenes.Add<BoxCollider>(pickup, c => { c.size = new Vector3(4f, 2f, 2f); c.isTrigger = true; });
            Art.Model(weapons[i].weaponName + " Pickup Model", pickup, position);
            Serialized.Add<WeaponPickupScript>(pickup, w => w.AssociatedWeapon = weapons[i]);
        }
    }
}
