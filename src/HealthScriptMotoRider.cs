/*
 * Applies damage to a bike rider's health. A hit is accepted only outside the invincibility
 * window; it then lowers HP, cancels the melee attack, stuns the rider's actions, plays a body or
 * head reaction and reports the loss. The actor, attribute, animation and melee references come
 * through the Set methods and must be in place before any hit arrives. Reaching zero HP while
 * still mounted starts the bike's fall-off coroutine, and on death items drop only for a non-AI
 * killer.
 */
using UnityEngine;
using System.Collections;

public class HealthScriptMotoRider : HealthTrackerScript
{
	
	[TooltipAttribute("How long the actor will be invincible for, after he takes damage")]
	public float InvincibleAfterHitDuration = 0;

	[TooltipAttribute("How much HP the actor loses when he crashes his bike by hitting a wall, truck, etc")]
	public float HPLossOnCrash = 20.0f;
	
	/// <summary>
	/// Starting far in the past lets the first hit always pass the invincibility check. With a
	/// duration of 0, a second hit in the same frame is still rejected, because Time.time must be
	/// strictly greater.
	/// </summary>
	protected float momentOfLastDamageDealt = -9999.0f;
	
	protected ActorReferencesScript myActorReferences;
	private MeleeCombatScript myMeleeCombatScript;
	private PlayerRiderAnimScript riderAnimScript;
	private RiderAttributesScript riderAttributeScript;
	
	protected Vector3 healthPopupOffset = new Vector3(0, 1.1f, 0);
	
	//bool that tells whether the rider's actions are stunned or not
	private bool bRiderActionsStunned=false;
	private float momentWhenRiderActionsStunned;
	protected float StunTimeOnTakeDamage = 1.0f;
	
	
	public void SetActorReferencesScript(ActorReferencesScript actorWhoPosessesThisHealthTracker)
	{
		myActorReferences = actorWhoPosessesThisHealthTracker;
	}

	public void SetRiderAttributesScript(RiderAttributesScript script)
	{
		riderAttributeScript = script;
	}
	
	public void SetRiderAnimScript(PlayerRiderAnimScript animScript)
	{
		riderAnimScript = animScript;
	}
	
	public void SetMeleeCombatScript(MeleeCombatScript meleeScript)
	{
		myMeleeCombatScript = meleeScript;
	}
	
	
	public void RemoveBikeCrashedHP()
	{
		// SubtractFromCurrentHP adds its argument, so the loss is passed negated: 50 HP with the
		// default 20 leaves 30.
		SubtractFromCurrentHP(-HPLossOnCrash);
		
		CheckForDeath();
	}
	

	public override bool DamageDealtAttempt(float damageWeWantToTakeOff, GameObject attacker, Collider ourColliderThatWasAttacked)
	{
		if(Time.time > momentOfLastDamageDealt + InvincibleAfterHitDuration)
		{
			//we're applying damage
			momentOfLastDamageDealt = Time.time;
			SubtractFromCurrentHP(-damageWeWantToTakeOff);
			myMeleeCombatScript.CancelCurrentMeleeAttack();
			
			StartCoroutine(StunRiderActions(StunTimeOnTakeDamage));
			
			PlayAttackedAnimation(attacker.transform.position, ourColliderThatWasAttacked);
			
			AttemptToDisplayHPLossPopup(attacker, damageWeWantToTakeOff, myActorReferences.transform.position + healthPopupOffset);
			
			InformAttackerOfHPRemoved(attacker, myActorReferences.gameObject);
			
			return true;
		}
		else
		{
			return false;
		}
	}
	
	
	//kind of a dumb hack while we're getting the headshots and whatnot working, but seems to work with the values provided
	public override void SubtractFromCurrentHP(float hpToSubtract)
	{
		// The result is clamped to 0..MaxHP, so a 10 HP rider hit for 25 ends at 0, not -15.
		currentHP = Mathf.Clamp(currentHP + hpToSubtract, 0, MaxHP);
		
		// The knocked-off check keeps the fall coroutine from starting again on later hits once
		// the rider is off the bike.
		if(currentHP <= 0 && !myActorReferences.GetComponent<BikeScript>().bKnockedOffBike)
		{
			StartCoroutine(myActorReferences.GetComponent<BikeScript>().FallOffBikeFromBeatDown());
		}
		
		
		
		CheckForDeath();
	}
	
	
	public override void AddToCurrentHP(float hpToAdd)
	{
		currentHP = Mathf.Clamp(currentHP + hpToAdd, 0, MaxHP);
	}

	
	public IEnumerator StunRiderActions(float riderActionsStunnedDuration)
	{
		//start our stun by setting the moment, setting the bool to true
		momentWhenRiderActionsStunned = Time.time;
		bRiderActionsStunned = true;
		
		// A newer stun moves momentWhenRiderActionsStunned forward, so an older coroutine that
		// wakes up finds its end time not yet reached and leaves the flag set. Stuns of 1 s at 0 s
		// and at 0.5 s therefore end at 1.5 s, not 1 s.
		yield return new WaitForSeconds (riderActionsStunnedDuration);
		
		//check if we should end our stun...
		if(Time.time >= momentWhenRiderActionsStunned + riderActionsStunnedDuration)
		{
			bRiderActionsStunned = false;
		}
	}
	
	private void PlayAttackedAnimation(Vector3 attackerPosition, Collider colliderThatWasHit)
	{
		// Only the body, head or helmet collider triggers a reaction; a hit on any other collider
		// plays nothing.
		if(colliderThatWasHit == riderAttributeScript.mainBodyCollider)
		{
			riderAnimScript.AttackedBody();
		}
		else if(colliderThatWasHit == riderAttributeScript.mainHeadCollider)
		{
			riderAnimScript.AttackedHead();
		}
		else if(myActorReferences.helmetPrefab && colliderThatWasHit == myActorReferences.helmetPrefab.collider)
		{
			riderAnimScript.AttackedHead();
		}
	}

	protected override System.Collections.IEnumerator DropItems()
	{
		// The killer is read before the delay, so the drop goes to the actor credited at death.
		GameObject recipient = ActorWhoWillGetCreditForKill;
		
		yield return new WaitForSeconds(DelayAfterDeathToDropItems);
		// Items drop only when the actor has an item-drop prefab and the recipient has an
		// InputManagerScript whose device is not AI.
		if(myActorReferences.ItemDropPrefab && recipient.GetComponent<InputManagerScript>() && recipient.GetComponent<InputManagerScript>().inputDevice != InputManagerScript.EnumInputDevice.AI)
		{
			StartCoroutine((Instantiate(myActorReferences.ItemDropPrefab) as ItemDropScript).TransferDropsToRecipient(recipient, myActorReferences.myCombatObject.GetComponent<WeaponSelectionScript>()));
		}
		
	}

	public bool RiderStillAlive()
	{
		return alive;	
	}
	
	public bool GetIfRiderActionsStunned()
	{
		return bRiderActionsStunned;
	}
	
	public bool GetIfRiderIsDeflecting()
	{
		return myMeleeCombatScript.GetIfDeflecting();
	}
	
	protected override void InformAttackerOfKill()
	{
		// Only a killer with an ActorReferencesScript gets the kill message.
		if(ActorWhoWillGetCreditForKill.GetComponent<ActorReferencesScript>())
		{
			ActorWhoWillGetCreditForKill.GetComponent<ActorReferencesScript>().generalCombatScript.SetKillMessageToDisplay(myActorReferences.nickNameForGUI);
		}	
	}

	
	public ActorReferencesScript GetActorReferencesScript()
	{
		return myActorReferences;
	}
}
