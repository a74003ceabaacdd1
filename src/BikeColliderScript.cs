using UnityEngine;

//On the actor: sets up the bike's colliders once the actor is assembled.  They become his own (his weapons, kicks and
//camera ignore them, as they ignore his body), and each is marked as this actor's bike for the triggers that look for
//bikes (camera zones, melee range, mission zones).
public class BikeColliderScript : PimpedMonoBehaviour {
	
	[Tooltip("The colliders of the bike's body.")]
	public Collider[] bikeColliders;
	
	/// <summary>
	/// Needs an ActorReferencesScript on this object whose combat object carries a
	/// DontHurtYourselfScript.
	/// </summary>
	public void SetupBikeCollider() {
		DontHurtYourselfScript dontHurtYourselfScript = GetComponent<ActorReferencesScript>().myCombatObject.GetComponent<DontHurtYourselfScript>();
		
		foreach (Collider bikeCollider in bikeColliders) {
			dontHurtYourselfScript.AddAdditionalSelfCollider(bikeCollider);
			
			// Added only when missing, so a prefab that already has the tag, or a second call,
			// doesn't stack copies.
			if (!bikeCollider.GetComponent<TAGBike>()) {
				bikeCollider.gameObject.AddComponent<TAGBike>();
			}
			GameObjectReferenceScript actorReference = bikeCollider.GetComponent<GameObjectReferenceScript>();
			if (!actorReference) {
				actorReference = bikeCollider.gameObject.AddComponent<GameObjectReferenceScript>();
			}
			// Always set to this actor, whatever the prefab held, so a trigger that hits the
			// collider reaches this actor.
			actorReference.myObject = gameObject;
		}
	}
}
