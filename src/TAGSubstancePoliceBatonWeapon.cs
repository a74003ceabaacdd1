using UnityEngine;

//a police baton.
public class TAGSubstancePoliceBatonWeapon : TAGSubstance {
}
