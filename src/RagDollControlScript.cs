using UnityEngine;

//On the rider: switches him between riding (seated on his motorcycle, animated, the ragdoll's bones kinematic) and
//ragdoll (thrown off: he leaves the bike with its velocity, limp, and his weapon falls from his hand).
public class RagDollControlScript : PimpedMonoBehaviour {
	
	[Tooltip("The rigidbodies of the ragdoll's bones (pelvis, spine, head, arms, legs).  They're kinematic while the rider rides, and fall freely when he's thrown off.")]
	public Rigidbody[] ragDollRigidbodies;
	
	private Rigidbody bikeRigidbody;
	private WeaponSelectionScript weaponSelectionScript;
	private Transform parentMotorcycle;
	
	//the rider's pose on the motorcycle, so we can seat him again after he's been thrown off
	private Vector3 ridingLocalPosition;
	private Quaternion ridingLocalRotation;
	private Vector3[] ridingBoneLocalPositions;
	private Quaternion[] ridingBoneLocalRotations;
	
	private bool ragDollActive;
	
	public void SetBikeRigidbody(Rigidbody myBikeRigidbody) {
		bikeRigidbody = myBikeRigidbody;
	}
	
	public void SetWeaponSelectionScript(WeaponSelectionScript myWeaponSelectionScript) {
		weaponSelectionScript = myWeaponSelectionScript;
	}
	
	//seats the rider on the motorcycle where he's been placed: he becomes its child and rides along with it.
	public void SetParentMotorcycle(Transform myParentMotorcycle) {
		parentMotorcycle = myParentMotorcycle;
		// Parenting comes first so the pose recorded below is local to the motorcycle.
		transform.parent = parentMotorcycle;
		
		ridingLocalPosition = transform.localPosition;
		ridingLocalRotation = transform.localRotation;
		ridingBoneLocalPositions = new Vector3[ragDollRigidbodies.Length];
		ridingBoneLocalRotations = new Quaternion[ragDollRigidbodies.Length];
		for (int i = 0; i < ragDollRigidbodies.Length; i++) {
			ridingBoneLocalPositions[i] = ragDollRigidbodies[i].transform.localPosition;
			ridingBoneLocalRotations[i] = ragDollRigidbodies[i].transform.localRotation;
		}
		
		// Kinematic bones follow the animation, not physics. Zeroing their velocities leaves
		// nothing to carry over.
		SetRagDollBonesKinematic(true);
	}
	
	//throws the rider off his bike: he keeps the bike's velocity plus the push he was given, goes limp, and drops his weapon.
	public void ActivateRagDoll(Vector3 pushVelocity) {
		// A second call while he is already thrown off does nothing. The flag pairs this with
		// DeactivateRagDoll.
		if (ragDollActive) {
			return;
		}
		ragDollActive = true;
		
		weaponSelectionScript.DropPhysicalWeaponObjectFromRidersHand();
		
		transform.parent = null;
		// The Animator is switched off so it stops posing the bones while physics moves them.
		GetComponent<Animator>().enabled = false;
		
		SetRagDollBonesKinematic(false);
		// This must come after SetRagDollBonesKinematic, which zeroes velocities. Every bone gets
		// the same velocity so he leaves in one piece. SetBikeRigidbody must have been called
		// first.
		foreach (Rigidbody bone in ragDollRigidbodies) {
			bone.velocity = bikeRigidbody.velocity + pushVelocity;
		}
	}
	
	//seats the rider on his motorcycle again (when the bike respawns), in his riding pose, with his weapon in hand.
	public void DeactivateRagDoll() {
		if (!ragDollActive) {
			return;
		}
		ragDollActive = false;
		
		// Bones go kinematic before their poses are restored so physics can't move them again.
		SetRagDollBonesKinematic(true);
		for (int i = 0; i < ragDollRigidbodies.Length; i++) {
			// Relies on SetParentMotorcycle having recorded the pose; the arrays are null
			// otherwise.
			ragDollRigidbodies[i].transform.localPosition = ridingBoneLocalPositions[i];
			ragDollRigidbodies[i].transform.localRotation = ridingBoneLocalRotations[i];
		}
		
		// Reparent first: the stored position and rotation are local to the motorcycle.
		transform.parent = parentMotorcycle;
		transform.localPosition = ridingLocalPosition;
		transform.localRotation = ridingLocalRotation;
		GetComponent<Animator>().enabled = true;
		
		weaponSelectionScript.PutPhysicalWeaponObjectInRidersHand();
	}
	
	void SetRagDollBonesKinematic(bool kinematic) {
		foreach (Rigidbody bone in ragDollRigidbodies) {
			bone.isKinematic = kinematic;
			bone.velocity = Vector3.zero;
			bone.angularVelocity = Vector3.zero;
		}
	}
}
