using UnityEngine;

//On a rider's collider: shows a wound on his material where a weapon of the given substance hit him.
public class WoundMaterialTrigger : PimpedMonoBehaviour {
	
	public void TriggerWoundMaterial(TAGSubstance substanceOfWeapon) {
		// filled in issue 6
	}
}
