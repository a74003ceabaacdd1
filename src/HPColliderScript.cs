using UnityEngine;

//colliders have a substance, so we can give a damage bonus when something strikes
//us in the head, for example, or the legs:
public class HPColliderScript : SimpleColliderScript {
	
	
	protected HealthTrackerScript actorHealthTracker;

	[TooltipAttribute("How much the damage from an attack is amplified when it hits this particular collider.  For example, a baseballbat to the head collider will take off more HP thana baseball bat to the body collider.")]
    public float damageAmplifyFactor;
	
	
	
	
	
	public void SetHealthTrackerScript(HealthTrackerScript myHealthTracker) {
		actorHealthTracker = myHealthTracker;
	}
	
	public HealthTrackerScript GetHealthTrackerScript() {
		// Unity's object truth test, so a destroyed tracker counts as missing.
		if (actorHealthTracker) {
			return actorHealthTracker;
		}
		
		// Falls back to a tracker on this same GameObject. Returns null if neither exists.
		return gameObject.GetComponent<HealthTrackerScript>();
	}
}
