using UnityEngine;

//On a melee weapon's attack and deflect colliders: passes their contacts on to the weapon and says whether it is deflecting.
public class MeleeColliderScript : PimpedMonoBehaviour {
	
	public bool GetIfDeflecting() {
		return false; // filled in issue 6
	}
}
