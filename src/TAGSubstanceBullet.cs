using UnityEngine;

//a bullet (GunCombatScript adds it to what fires ray-traced shots).
public class TAGSubstanceBullet : TAGSubstance {
}
