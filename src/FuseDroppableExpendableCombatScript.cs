using UnityEngine;
using System.Collections;

//On a fused bomb weapon (dynamite): light the fuse, then drop the bomb behind the bike.
//The first attack press lights the fuse of a copy of the bomb and holds it up in that side's hand (the countdown floats
//above it); the second press plays the drop animation, and the bomb leaves the hand when the animation says so
//(DropBombAnimationPlayed).  When the fuse runs out, the bomb explodes wherever it is - in our hand, if we held on too long.
//A new bomb appears in the hand a little after the last one left it.
public class FuseDroppableExpendableCombatScript : ExpendablesCombatScript {
	
	protected enum EnumFuseBombState {
		READY_TO_LIGHT_FUSE,
		FUSE_LIT,
		WAITING_BETWEEN_DROPS
	}
	
	protected EnumFuseBombState currentBombState = EnumFuseBombState.READY_TO_LIGHT_FUSE;
	
	void Update() {
		//dropped from the inventory while selected: we act no more, and the rear-view mirror we wanted goes off
		if (myWeaponSelectionScript.GetCurrentSelectedWeapon() != GetComponent<Weapon>()) {
			myWeaponSelectionScript.ToggleWeaponRearViewMirror(false);
			enabled = false;
			return;
		}
		
		if (myInputManager.leftAttackPressed || myInputManager.rightAttackPressed) {
			MeleeCombatScript.AttackSide side = myInputManager.leftAttackPressed ? MeleeCombatScript.AttackSide.LEFT : MeleeCombatScript.AttackSide.RIGHT;
			
			if (currentBombState == EnumFuseBombState.READY_TO_LIGHT_FUSE) {
				LightFuseAndHoldBomb(side);
			}
			else if (currentBombState == EnumFuseBombState.FUSE_LIT) {
				LetGoOfLitBomb(side);
			}
		}
	}
	
	void LightFuseAndHoldBomb(MeleeCombatScript.AttackSide side) {
		currentBombState = EnumFuseBombState.FUSE_LIT;
		
		if (side == MeleeCombatScript.AttackSide.LEFT) {
			riderAnimScript.HoldDroppableWeaponLeft();
		}
		else {
			riderAnimScript.HoldDroppableWeaponRight();
		}
		ShiftPhysicalWeaponToAppropriateHand(side);
		
		//the bomb we light is a copy; the weapon's own physical object disappears until we get a new bomb
		DroppableWeapon bombWeapon = GetComponent<DroppableWeapon>();
		currentCopyOfExpendableObjectInHand = CreateExpendableCopyOfPhysicalWeapon();
		bombWeapon.PhysicalWeaponObject.SetActive(false);
		
		if (bombWeapon.fuseBurnEffect) {
			GameObject fuseSpark = Instantiate(bombWeapon.fuseBurnEffect, currentCopyOfExpendableObjectInHand.transform.position, Quaternion.identity) as GameObject;
			fuseSpark.transform.parent = currentCopyOfExpendableObjectInHand.transform;
		}
		if (bombWeapon.fuseAudio) {
			AudioSource fuseSound = Instantiate(bombWeapon.fuseAudio, currentCopyOfExpendableObjectInHand.transform.position, Quaternion.identity) as AudioSource;
			fuseSound.transform.parent = currentCopyOfExpendableObjectInHand.transform;
			fuseSound.Play();
		}
		
		StartCoroutine(BurnFuse(currentCopyOfExpendableObjectInHand, bombWeapon));
	}
	
	//the second attack press: the dynamite gets dropped (it leaves the hand in DropBombAnimationPlayed)
	protected virtual void LetGoOfLitBomb(MeleeCombatScript.AttackSide side) {
		currentBombState = EnumFuseBombState.WAITING_BETWEEN_DROPS;
		riderAnimScript.LetGoOfDroppableWeapon();
	}
	
	//the rider's drop-bomb animation has reached the point where the bomb leaves his hand
	public void DropBombAnimationPlayed() {
		if (IsACopyOfThePhysicalWeaponInHand()) {	//it may have gone off in our hand already
			ReleaseCopyOfExpendableWeaponInHand();
		}
	}
	
	//also called when we switch to another weapon with a lit bomb in our hand
	public override Rigidbody ReleaseCopyOfExpendableWeaponInHand() {
		Rigidbody releasedBomb = base.ReleaseCopyOfExpendableWeaponInHand();
		BombLeftOurHand();
		return releasedBomb;
	}
	
	protected void BombLeftOurHand() {
		currentCopyOfExpendableObjectInHand = null;
		currentBombState = EnumFuseBombState.WAITING_BETWEEN_DROPS;
		StartCoroutine(WaitAndTakeOutANewBomb());
	}
	
	IEnumerator WaitAndTakeOutANewBomb() {
		DroppableWeapon bombWeapon = GetComponent<DroppableWeapon>();
		yield return new WaitForSeconds(bombWeapon.MinTimeBetweenDrops);
		
		//if we've switched to another weapon meanwhile, the bomb shows up again when it's selected
		if (myWeaponSelectionScript.GetCurrentSelectedWeapon() == bombWeapon) {
			bombWeapon.PhysicalWeaponObject.SetActive(true);
		}
		currentBombState = EnumFuseBombState.READY_TO_LIGHT_FUSE;
	}
	
	//counts the fuse down in whole seconds above the bomb, then blows it up
	IEnumerator BurnFuse(GameObject bomb, DroppableWeapon bombWeapon) {
		float remainingTimeOnFuse = bombWeapon.FuseTime;
		TextMesh fuseCounter3dText = Instantiate(bombWeapon.fuseTextMesh) as TextMesh;
		FuseCountdownTextScript fuseCountdownTextScript = fuseCounter3dText.GetComponent<FuseCountdownTextScript>();
		
		fuseCountdownTextScript.SetTransformToFollow(bomb.transform);
		if (myActorReferences.myCamera) {
			fuseCountdownTextScript.SetCameraToFace(myActorReferences.myCamera);
		}
		
		while (remainingTimeOnFuse > 0f) {
			fuseCountdownTextScript.SetText(Mathf.Ceil(remainingTimeOnFuse).ToString());
			yield return null;
			remainingTimeOnFuse -= Time.deltaTime;
		}
		
		Destroy(fuseCounter3dText.gameObject);
		DetonateBomb(bomb, bombWeapon as DroppableExplosiveWeapon);
	}
	
	void DetonateBomb(GameObject bomb, DroppableExplosiveWeapon bombWeapon) {
		//we never let go of it: it goes off in our hand
		if (bomb == currentCopyOfExpendableObjectInHand) {
			BombLeftOurHand();
		}
		
		GameObject explosion = Instantiate(bombWeapon.explosionObj, bomb.transform.position, Quaternion.identity) as GameObject;
		explosion.GetComponent<ExplosionScript>().SetAssociatedWeapon(bombWeapon);
		
		Destroy(bomb);
	}
}
