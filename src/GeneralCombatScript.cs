using UnityEngine;
using System.Collections;

//contains methods for handling the common moments that arise in combat for many types of units.  Currently handles damage calculations and claiming damage credit for kills.
public class GeneralCombatScript : PimpedMonoBehaviour {

	private string killMessageToDisplay;// the message that the GUI will display after we get a kill.  "You decimated DEADDUDE".  The message is stored here.
	
	public ActorReferencesScript actorReferences;//a reference to our...actor references object
	
	private bool isKillMessageToDisplay = false;
	
	/// <summary>
	/// A kill message stays up for this many seconds after its last change.
	/// </summary>
	float TimeToDisplayKillMessageFor = 4.0f;

	//applies damage to the target that was hit, based on the colliderHit.  Not controlled by user.  Invoked by weapon being used.
	public void AttemptToDamageTarget (Collider targetColliderThatWeHit, Weapon currentWeapon)
	{	
		// Each weapon type computes its own base damage. Explosives also use the target's
		// position, so the same blast does different damage to different targets.
		float baseHPToRemoveFromTarget = CalculateBaseHPToRemoveFromTarget(currentWeapon, targetColliderThatWeHit.transform.position);
		// The base value is kept separate because the armor below is damaged by the unmodified
		// base. The target loses the body-part and armor adjusted amount. Example: base 10 with
		// damageAmplifyFactor 2 gives 20 before armor.
		float modifiedHPToRemoveFromTarget = ModifyHPToRemoveBasedOnBodyPartofTarget(baseHPToRemoveFromTarget, targetColliderThatWeHit);
		
		//deal with whether or not our target is wearing armor that needs consideration
		if(targetColliderThatWeHit.GetComponent<Armor>()){
			//modify our hp based on the effects of that armor
			modifiedHPToRemoveFromTarget = targetColliderThatWeHit.GetComponent<Armor>().CalculateHPToRemoveAfterArmorHit(modifiedHPToRemoveFromTarget, currentWeapon.GetComponent<TAGSubstance>());
			//damage the armor item that our target is wearing
			targetColliderThatWeHit.GetComponent<Armor>().DamageArmorItself(baseHPToRemoveFromTarget, currentWeapon.GetComponent<TAGSubstance>());
		}
		
		//show the wound material on the part of the target that we hit
		if(targetColliderThatWeHit.GetComponent<WoundMaterialTrigger>()){
			Debug.Log("触发伤口材料！！！！！！！", this.gameObject);
			targetColliderThatWeHit.GetComponent<WoundMaterialTrigger>().TriggerWoundMaterial(currentWeapon.GetComponent<TAGSubstance>());
		}
		
		//claim credit for killing the target if we removed their last bit of hp
		HealthTrackerScript healthTrackerScriptRef =  targetColliderThatWeHit.gameObject.GetComponent<HPColliderScript>().GetHealthTrackerScript();
		
		//we don't want to grant ourselves kill credit
		if(healthTrackerScriptRef is HealthScriptMotoRider){
			// A self-hit is only detected when the tracker is a HealthScriptMotoRider. Every other
			// tracker always gets a credit claim.
			if( (healthTrackerScriptRef as HealthScriptMotoRider).GetActorReferencesScript().gameObject != this.actorReferences.gameObject){
				// The claim is made before DamageDealtAttempt below, so it is already registered
				// when this hit's damage lands.
				healthTrackerScriptRef.ClaimCreditForKill(actorReferences.gameObject, 0.4f);
			}
		} else {
			healthTrackerScriptRef.ClaimCreditForKill(this.actorReferences.gameObject, 0.4f);
		}
		
		
		// Damage is applied even when credit was withheld for a self-hit; only the kill credit is
		// skipped.
		healthTrackerScriptRef.DamageDealtAttempt(modifiedHPToRemoveFromTarget, this.actorReferences.gameObject, targetColliderThatWeHit);
	}
	
	//based on what component the weapon has, this method takes the appropriate steps to calculate the base amount of hp that should be removed from the target that we hit.
	//At the very least, we return zero.
	//This should be constantly changing for each bomb, bullet, etc.
	private float CalculateBaseHPToRemoveFromTarget (Weapon currentWeapon, Vector3 locationOfTarget)
	{
		// The checks run in this order and the first matching type wins. Any other weapon type
		// deals 0, and so does any later step that multiplies it.
		if (currentWeapon is MeleeWeapon) {
			return (currentWeapon.GetComponent<MeleeWeapon>().WeaponBaseAttackDamagePts);
		}
		else if (currentWeapon is RayTraceProjectileWeapon) {
			return (currentWeapon.GetComponent<RayTraceProjectileWeapon>().RayTraceBulletDamage);
		}
		else if (currentWeapon is DroppableExplosiveWeapon) {
			return (currentWeapon.GetComponent<DroppableExplosiveWeapon>().CalculateExplosionDamage(locationOfTarget));
		}
		
		return (0.0f);
	}
	
	//based on what collider we hit, our method can alter the base damage, based on where we hit him
	private float ModifyHPToRemoveBasedOnBodyPartofTarget (float baseHPToRemoveFromTarget, Collider targetColliderThatWeHit)
	{
		// The hit collider must carry an HPColliderScript. Example: 10 base with a factor of 1.5
		// returns 15.
		return (baseHPToRemoveFromTarget * targetColliderThatWeHit.GetComponent<HPColliderScript>().damageAmplifyFactor);
	}
	
	public void HPSuccessfullyRemovedFromTarget(GameObject actorHPWasRemovedFrom){
	}
		
	// set the kill message that the GUI reads when we alert the application that we've killed someone
	public void SetKillMessageToDisplay(string nameOfActorWeKilled){
		// Every call starts a new expiry timer and none are cancelled. Older timers see a changed
		// message and leave the flag alone.
		this.isKillMessageToDisplay=true;//let our GUIScript know that we have something to display now
		killMessageToDisplay = "你打败" + nameOfActorWeKilled;
		StartCoroutine(KillMessageExpirationTimer(killMessageToDisplay));
	}
	
	IEnumerator KillMessageExpirationTimer(string killMessageToDisplayForAwhile){
		yield return new WaitForSeconds(TimeToDisplayKillMessageFor);
		// Two kills of actors with the same name inside the window give equal strings. The earlier
		// timer then clears the flag before the later kill's full four seconds pass.
		if(killMessageToDisplay == killMessageToDisplayForAwhile){// this is a bit fuzzy and lazy - if this message has not changed at xTime, then there is no new message to display, so we stop displaying the message				
			isKillMessageToDisplay=false;
		}
	}

	public bool IsKillMessageToDisplay()
	{
		return(isKillMessageToDisplay);
	}
	
	public string GetKillMessageToDisplay()
	{
		return(killMessageToDisplay);
	}
}
