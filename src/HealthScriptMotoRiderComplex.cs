using UnityEngine;
using System.Collections;

/// <summary>
/// Player health: it recharges near zero, knocks the rider off after enough damage from other
/// players, and raises flags the HUD polls.
/// </summary>
public class HealthScriptMotoRiderComplex : HealthScriptMotoRider {
	
	[TooltipAttribute("How fast our health recharges (per second).  Note: Our health will only recharge until our currentHP is a bit past the current knocked-off line")]
	public float HPRechargeSpeed = 1.0f;
	[TooltipAttribute("How much health, from the current knocked-off line, should be eligible for recharging.  This way, if the player waits a second to recharge, his health will never be right on the knocked off line, where he'd be vulnerable of being knocked off his bike by a single hit.")]
	public float RechargeHPThreshold = 5.0f;
	[TooltipAttribute("If the player receives this much damage FROM ANOTHER PLAYER, he'll fall off of his bike.  This is to make players feel more powerful, which is why it only applies to damage received from other players")]
	public float OtherPlayerFalloffDamage = 90f;
	
	
	
	private float damageReceivedFromOtherPlayerSinceLastFalloff;		//this float keeps track of how much raw damage a player has received directly from other players.  When it's greater than 
																		//  OtherPlayerFalloffDamage, the player falls off of his bike.  This is to make players feel more powerful.  They don't get
																		//  knocked off by every little thing, but if a player consistently loses HP to another player, he's susceptible to be knocked off
																		//  his own bike.
																		
	private bool HPChangedForGUIPurposes = false;
	
	
	
	private bool bDisplayDeadGUIMessage = false;//set adfter a few seconds.  lets a player who died know we're in the process of killing him.
	
	
	
	
	
	
	protected override void SetupInitHealth() {
		currentHP = initialHP;
	}
	
	void Update() {
		CheckForHPRecharge();
	}
	
	
	
	
	//slowly recharge our HP:
	private void CheckForHPRecharge() {
		//only recharge when we are just about to crash.
		//this way, if we're getting pummeled, we don't randomly recharge just when we need health the most.
		if (currentHP < RechargeHPThreshold) {
			// Runs only while currentHP is below RechargeHPThreshold, so HP creeps up to about the
			// threshold and stops. Example: a speed of 1.0 adds about 0.017 per frame at 60 fps,
			// so going from 0 to 5 takes about 5 seconds.
			AddToCurrentHP(HPRechargeSpeed * Time.deltaTime);
		}
	}
	
	
	
	public override bool DamageDealtAttempt(float damageWeWantToTakeOff, GameObject attacker, Collider ourColliderThatWasAttacked) {
		
		
		if (base.DamageDealtAttempt(damageWeWantToTakeOff, attacker, ourColliderThatWasAttacked)) {
			
			// Only attackers carrying TAGPlayer count toward the PvP total. attacker is
			// dereferenced, so it must not be null.
			if (attacker.GetComponent<TAGPlayer>()) {
				
				//the player has death-threatened us, but let's keep tabs of it and see how much damage we're receiving from this particular player.
				//if this damage input goes over the "falloff damage limit", we'll drop this player off his bike:
				damageReceivedFromOtherPlayerSinceLastFalloff += damageWeWantToTakeOff;
				// Abs lets large negative totals trip it too. Example with the default 90: nine
				// hits of 10 reach exactly 90 and do not trip it. The tenth does, and the total
				// resets to zero.
				if (Mathf.Abs(damageReceivedFromOtherPlayerSinceLastFalloff) > OtherPlayerFalloffDamage) {
					Debug.Log("PvP beatdown!!!", this.gameObject);
					StartCoroutine(myActorReferences.GetComponent<BikeScript>().FallOffBikeFromBeatDown());
					damageReceivedFromOtherPlayerSinceLastFalloff = 0.0f;
				}
			}
			
			
			return true;
		}
		else {
			//nothing lethal (or from player) was detected; no HP loss needed.
			return false;
		}
	}
	
	
	

	
	public override void SubtractFromCurrentHP(float hpToSubtract) {
		
		if (alive) {
			// The clamp keeps HP within 0..MaxHP, so the checks below see zero at the lowest.
			currentHP = Mathf.Clamp(currentHP + hpToSubtract, 0.0f, MaxHP);
			HPChangedForGUIPurposes = true;
			myActorReferences.myCamera.GetComponent<BleedBehavior>().DoFullScreenDamageEffect();
				
			
			//player should fall off of his bike when his stamina hits zero:
			if (currentHP <= 0.0f && !myActorReferences.GetComponent<BikeScript>().bKnockedOffBike) {
					
				StartCoroutine(myActorReferences.GetComponent<BikeScript>().FallOffBikeFromBeatDown());
			}
			
			
			
			// Must run after the clamp, because it is what turns alive false when HP reaches zero.
			CheckForDeath();
			
			
			
			//we should never run this if there's still unfinished death business.
			//this will only get called once (because alive will always be false after death):
			if (!alive) {
				// Reached only on the call where CheckForDeath flipped alive. Every later call
				// skips the whole block.
				StartCoroutine(TellGUIToDisplayGameOver());
				
				//tell the scene controller that a player died, so it can run our kill camera, etc:
				StartCoroutine(SceneControllerScript.sceneControllerScript.PlayerDied(myActorReferences));
			}
		}
	}
	
	
	
	
	public override void AddToCurrentHP(float hpToAdd) {
		
		// Unlike SubtractFromCurrentHP, this does not check alive, so recharge still changes HP
		// after death.
		currentHP = Mathf.Clamp(currentHP + hpToAdd, 0.0f, MaxHP);
		HPChangedForGUIPurposes = true;
	}
	
	
	
	IEnumerator TellGUIToDisplayGameOver() {
		// GetIfDisplayDeadGUIMessage stays false for three seconds after death.
		yield return new WaitForSeconds(3f);
		
		bDisplayDeadGUIMessage = true;
		
	}
	
	//returns true if it's safe to display a "the player has died" message to all players in the scene.
	public bool GetIfDisplayDeadGUIMessage() {
		return bDisplayDeadGUIMessage;
	}
	
	
	//we only want to display the HUD hp change once:
	public void HpGUIcomputed() {
		// The HUD calls this after showing a change, so each change is drawn once. Any later HP
		// change sets the flag again.
		HPChangedForGUIPurposes = false;
	}
	
	public bool GetIfHealthChangeForGUI() {
		return HPChangedForGUIPurposes;
	}
}
