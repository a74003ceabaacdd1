using UnityEngine;

//sharp metal: swords, spears, axes.
public class TAGSubstanceMetalSharp : TAGSubstance {
}
