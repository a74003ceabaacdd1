using UnityEngine;

//the metal body of a car.
public class TAGSubstanceMetalVehicle : TAGSubstance {
}
