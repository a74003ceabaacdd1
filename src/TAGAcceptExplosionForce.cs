/*
 * Marks a collider as pushable by explosions. ExplosionScript pushes OptionalRigidbody when the
 * collider has no rigidbody of its own.
 */
using UnityEngine;

public class TAGAcceptExplosionForce : PimpedMonoBehaviour 
{
	#region variables (public)
	[TooltipAttribute("If this collider doesn't have a rigidbody on it directly, we can place a rigidbody here for the explosion force to be applied to.")]
	public Rigidbody	OptionalRigidbody;

	#endregion
}
