using UnityEngine;
using System.Collections;

//used by bad guys and players, who each have derived versions of this:


public class HealthTrackerScript : PimpedMonoBehaviour {
	
	[TooltipAttribute("The maximum health our actor can have (note: this can change based on what gear our player has equipped)")]
	public float MaxHP = 100.0f;
	[TooltipAttribute("The amount of health we should start with.")]
	public float initialHP = 90.0f;
	[TooltipAttribute("Do we show the little popup numbers when we lose hp?")]
	public bool displayHPPopupOnHealthChange = true;
	
	
	protected float currentHP;
	protected bool alive = true;
	
	
	protected GameObject ActorWhoWillGetCreditForKill;		//if we hit another actor far enough away from this actor (or by a less legit reason, like air)
															//  and that actor proceeds to kill our actor in a very short time range, our ragdoll will drop the items instead of the other
															//  actor.  This is to prevent silly human players from just shooting another player into the air and hoping to get credit
															//  for a kill that was done by their weird weapons placement.
	
	protected float DelayAfterDeathToDropItems = 1.2f;
	
	
	
	
	protected virtual void Start() {
		// Derived classes override SetupInitHealth rather than Start, so values set after Awake
		// are the ones used.
		SetupInitHealth();
	}
	
	
	
	//these variables may need to be set by YAML, so this function fixes them instead of awake:
	protected virtual void SetupInitHealth() {
		currentHP = initialHP;
	}
	
	//other actor inflicted hurt upon us from far away, so he gets credit for the kill
	//for the given amount of time:
	public void ClaimCreditForKill(GameObject ourAttackingActor, float timeCreditClaimedFor) {
		ActorWhoWillGetCreditForKill = ourAttackingActor;

		// Each call starts its own countdown. A countdown clears the field only if it still holds
		// that same attacker, so a newer claimant from someone else survives an older timer. If
		// one attacker claims twice, the first timer clears it early.
		StartCoroutine(KillClaimCreditCountdown(ourAttackingActor, timeCreditClaimedFor));
	}
	
	IEnumerator KillClaimCreditCountdown(GameObject ourAttackingActor, float timeCreditClaimedFor) {
		yield return new WaitForSeconds(timeCreditClaimedFor);
		
		//the time is up: if this attacker still holds our creditgiving field,
		//remove him from it:
		if (ActorWhoWillGetCreditForKill == ourAttackingActor) {
			ActorWhoWillGetCreditForKill = null;
		}
	}
	
	
	//if our HP is at or below zero, our health script should inform the rest of the code:
	protected virtual void CheckForDeath() {
		
		//die when our HP runs out:
		if (currentHP <= 0.0f) {
			
			// Nothing here sets alive back to true.
			alive = false;
			
			
			//if a player has inflicted kill damage on us in the recent past, it means that player is credited for the kill, and he should get our loot/whatever we're offering:
			if (ActorWhoWillGetCreditForKill != null) {
				// Loot and kill notice happen only if a claimant is held at the moment of death.
				// Otherwise nobody is credited.
				StartCoroutine(DropItems());
				
				InformAttackerOfKill();
			}
		}
	}
	
	protected virtual void InformAttackerOfKill() {
		
	}
	
	
	
	//returns false if there will be no HP removal.
	//only our derived class has the meat to decide whether we're applying HP changes or not:
	public virtual bool DamageDealtAttempt(float damageWeWantToTakeOff, GameObject attacker, Collider colliderThatWasHit) {
		// The base version always accepts the damage.
		return true;
	}
	
	
	//spawn health, sell it at a shop, etc:
	protected virtual IEnumerator DropItems() {
		return null;
	}
	
	
	
	//called by our HPColliders to reduce our health due to hits by enemy weapons
	public virtual void SubtractFromCurrentHP(float hpToSubtract) {
		
		
	}
	
	public virtual void AddToCurrentHP(float hpToAdd) {
		
	}
	
	
	
	//let the attacker's combat script know that it removed HP from us:
	protected void InformAttackerOfHPRemoved(GameObject attacker, GameObject me) {
		// attacker must not be null. Attackers without ActorReferencesScript, or without a combat
		// script, are skipped silently.
		if (attacker.GetComponent<ActorReferencesScript>()) {
			GeneralCombatScript attackerGeneralCombatScript = attacker.GetComponent<ActorReferencesScript>().generalCombatScript;
			if (attackerGeneralCombatScript) {
				attackerGeneralCombatScript.HPSuccessfullyRemovedFromTarget(me);
			}
		}
	}
	
	//a popup that says how much HP our attacker took out of us.
	protected void AttemptToDisplayHPLossPopup(GameObject attacker, float HPchange, Vector3 popupPosition) {
		if (displayHPPopupOnHealthChange) {
			//round, buddy:
			int roundedHPUpdate = Mathf.RoundToInt(HPchange);
			
			// Shows only positive rounded changes caused by non-AI attackers. Example: 0.4 rounds
			// to 0 and shows nothing, while 12.6 shows "13".
			if (roundedHPUpdate > 0 && attacker.GetComponent<ActorReferencesScript>() && attacker.GetComponent<ActorReferencesScript>().myInputManager.inputDevice != InputManagerScript.EnumInputDevice.AI) {
				
				GUIScript.guiScript.Create3DPopup(
					popupPosition,
					attacker,
					Mathf.Round(HPchange).ToString(),
					Color.white);
			}
		}
	}
	
	
	
	
	public bool GetIfAlive() {
		return alive;
	}
	public float GetMaxHP() {
		return MaxHP;
	}
	public float GetCurrentHP() {
		return currentHP;
	}
	
	public void SetCurrentHP(float newHP) {
		// Sets HP directly, with no clamp to 0..MaxHP and no death check.
		currentHP = newHP;
	}
}
