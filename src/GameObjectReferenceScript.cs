using UnityEngine;

//Points from one object to another that it stands for, e.g. from a bike's collider to the actor it belongs to.
public class GameObjectReferenceScript : PimpedMonoBehaviour {
	[Tooltip("The object this one stands for, e.g. the actor that this bike collider belongs to.")]
	public GameObject myObject;
}
