using UnityEngine;

//On the rider: switches him between riding (animated, on the bike) and ragdoll (thrown off).
public class RagDollControlScript : PimpedMonoBehaviour {
	
	private Rigidbody bikeRigidbody;
	private WeaponSelectionScript weaponSelectionScript;
	private Transform parentMotorcycle;
	
	public void SetBikeRigidbody(Rigidbody myBikeRigidbody) {
		bikeRigidbody = myBikeRigidbody; // filled in issue 3
	}
	
	public void SetWeaponSelectionScript(WeaponSelectionScript myWeaponSelectionScript) {
		weaponSelectionScript = myWeaponSelectionScript; // filled in issue 3
	}
	
	public void SetParentMotorcycle(Transform myParentMotorcycle) {
		parentMotorcycle = myParentMotorcycle; // filled in issue 3
	}
}
