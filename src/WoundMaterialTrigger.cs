using UnityEngine;

//On a rider's collider: shows a wound on his material where a weapon of the given substance hit him.
//A blade leaves a cut, a bullet a bullet wound, a blunt weapon a bruise.  If we have no wound for that kind of weapon, nothing changes.
public class WoundMaterialTrigger : PimpedMonoBehaviour {
	
	[Tooltip("The renderer of the body part that shows the wound (the collider itself usually has no renderer).")]
	public Renderer woundedRenderer;
	[Tooltip("The material the body part gets when a blunt weapon (bat, police baton, wooden weapon) hits it.  Leave blank for no wound.")]
	public Material bruiseWoundMaterial;
	[Tooltip("The material the body part gets when a sharp weapon (sword, spear...) hits it.  Leave blank for no wound.")]
	public Material cutWoundMaterial;
	[Tooltip("The material the body part gets when a bullet hits it.  Leave blank for no wound.")]
	public Material bulletWoundMaterial;
	
	/// <summary>
	/// A substance not listed here, or a blank material for it, leaves the current material, so an
	/// earlier wound stays.
	/// </summary>
	public void TriggerWoundMaterial(TAGSubstance substanceOfWeapon) {
		Material woundMaterial = null;
		
		if (substanceOfWeapon is TAGSubstanceMetalSharp) {
			woundMaterial = cutWoundMaterial;
		}
		else if (substanceOfWeapon is TAGSubstanceBullet) {
			woundMaterial = bulletWoundMaterial;
		}
		else if (substanceOfWeapon is TAGSubstanceMetalBlunt || substanceOfWeapon is TAGSubstanceWoodWeapon || substanceOfWeapon is TAGSubstancePoliceBatonWeapon) {
			woundMaterial = bruiseWoundMaterial;
		}
		
		// Unity's Material-to-bool test is false for null or destroyed, so a blank field changes
		// nothing.
		if (woundMaterial) {
			// woundedRenderer must be set whenever any wound material is set.
			woundedRenderer.material = woundMaterial;
		}
	}
}
