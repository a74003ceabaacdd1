using UnityEngine;

//On a sticky bomb weapon: light the fuse, stick the bomb onto what it touches.
//Lit and held like the dynamite (FuseDroppableExpendableCombatScript, which this builds on), but the second attack press
//plays the attach animation instead of dropping it: while the rider reaches out (from his OnAttachStickyStart to his
//OnAttachStickyEnd animation event) the bomb's collider is on, and the first thing it touches that isn't us gets the bomb
//stuck onto it, to blow up with it when the fuse runs out.  If it touches nothing, he keeps holding it and can try again.
public class StickyBombFuseCombatScript : FuseDroppableExpendableCombatScript {
	
	private Collider stickyBombCollider;	//the collider of the bomb in our hand, switched on while we try to attach it
	
	protected override void LetGoOfLitBomb(MeleeCombatScript.AttackSide side) {
		if (side == MeleeCombatScript.AttackSide.LEFT) {
			riderAnimScript.AttachStickyBombLeft();
		}
		else {
			riderAnimScript.AttachStickyBombRight();
		}
	}
	
	public void EnableStickyBombCollider() {
		if (IsACopyOfThePhysicalWeaponInHand()) {
			//a trigger while it's in our hand, so it doesn't shove our own bike around
			stickyBombCollider = currentCopyOfExpendableObjectInHand.GetComponentInChildren<Collider>();
			stickyBombCollider.isTrigger = true;
			stickyBombCollider.enabled = true;
		}
	}
	
	public void DisableStickyBombCollider() {
		if (stickyBombCollider) {
			stickyBombCollider.enabled = false;
			stickyBombCollider.isTrigger = false;
			stickyBombCollider = null;
		}
	}
	
	void FixedUpdate() {
		if (stickyBombCollider) {
			Bounds bombBounds = stickyBombCollider.bounds;
			foreach (Collider thingTouched in Physics.OverlapSphere(bombBounds.center, bombBounds.extents.magnitude)) {
				if (CanStickTo(thingTouched)) {
					StickBombOnto(thingTouched);
					return;
				}
			}
		}
	}
	
	//not triggers (zones, melee ranges), nothing of ours: the bomb in our hand, our body, our bike
	bool CanStickTo(Collider thingTouched) {
		return !thingTouched.isTrigger
			&& !thingTouched.transform.IsChildOf(myActorReferences.transform);
	}
	
	void StickBombOnto(Collider thingTouched) {
		Transform bomb = currentCopyOfExpendableObjectInHand.transform;
		DisableStickyBombCollider();
		
		bomb.parent = thingTouched.transform;
		bomb.position = thingTouched.ClosestPointOnBounds(bomb.position);
		BombLeftOurHand();
	}
	
	//if we switch weapons mid-attach, the bomb we drop must be solid again
	public override Rigidbody ReleaseCopyOfExpendableWeaponInHand() {
		DisableStickyBombCollider();
		return base.ReleaseCopyOfExpendableWeaponInHand();
	}
}
