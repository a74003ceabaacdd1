using UnityEngine;

//The scene's exploder: the settings the broken-off pieces of meshes (pieceOfMesh) take.
public class ExploderObject2 : PimpedMonoBehaviour {
	
	public static ExploderObject2 exploderObject2;
	
	[Tooltip("The physic material of the pieces, or none.")]
	public PhysicMaterial physicsMaterial;
	[Tooltip("The layer the pieces go on.")]
	public int pieceOfMeshLayer;
	
	void Awake() {
		// The static is null until this Awake runs. With several exploders, the last one to wake
		// is the one used.
		exploderObject2 = this;
	}
}
