using UnityEngine;

//On a motorcycle model prefab: the points of the model the actor needs.
public class BikeAttributesScript : PimpedMonoBehaviour {
	
	/// <summary>
	/// Left unset, the actor has no point on this model to seat its rider.
	/// </summary>
	[Tooltip("Where the rider sits on this motorcycle.")]
	public Transform riderPivotPosition;
}
