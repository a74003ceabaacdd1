using UnityEngine;

//On a sticky bomb weapon: light the fuse, stick the bomb onto what it touches.
public class StickyBombFuseCombatScript : ExpendablesCombatScript {
	
	public void EnableStickyBombCollider() {
		// filled in issue 7
	}
	
	public void DisableStickyBombCollider() {
		// filled in issue 7
	}
}
