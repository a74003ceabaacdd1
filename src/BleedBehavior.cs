using UnityEngine;

//On a player's camera: the full-screen damage effect when he is hurt.
public class BleedBehavior : PimpedMonoBehaviour {
	
	public void DoFullScreenDamageEffect() {
		// filled in issue 6
	}
}
