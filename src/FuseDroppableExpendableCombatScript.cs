using UnityEngine;

//On a fused bomb weapon (dynamite): light the fuse, then drop the bomb behind the bike.
public class FuseDroppableExpendableCombatScript : ExpendablesCombatScript {
	
	//the rider's drop-bomb animation has reached the point where the bomb leaves his hand
	public void DropBombAnimationPlayed() {
		// filled in issue 7
	}
}
