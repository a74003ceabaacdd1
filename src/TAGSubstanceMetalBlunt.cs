using UnityEngine;

//blunt metal: metal bats, metal armour.
public class TAGSubstanceMetalBlunt : TAGSubstance {
}
