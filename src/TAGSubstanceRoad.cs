using UnityEngine;

//the road; the dirty and snowy roads derive from it.
public class TAGSubstanceRoad : TAGSubstance {
}
