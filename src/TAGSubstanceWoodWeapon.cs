using UnityEngine;

//a wooden weapon: wooden bats, clubs.
public class TAGSubstanceWoodWeapon : TAGSubstance {
}
