using UnityEngine;

//the metal of a motorcycle.
//Not a TAGSubstanceMetalVehicle: ImpactEffectsScript tests "is TAGSubstanceMetalVehicle" before
//"is TAGSubstanceMetalMotorcycle" in the shoe's if/else chain, so a motorcycle deriving from it would never get its own effect.
public class TAGSubstanceMetalMotorcycle : TAGSubstance {
}
