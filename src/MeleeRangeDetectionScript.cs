/*
 * Drives an AI bike's melee decisions from a range trigger. When an enemy bike enters, it records
 * that bike, refreshes the difficulty timings, and starts two coroutines that set deflect and
 * attack flags on the input manager. Both coroutines keep looping while bikeInRange is set and the
 * AI type allows them, and they end once OnTriggerExit clears the target. Every trigger enter and
 * exit is also passed on to the melee combat script.
 */
using UnityEngine;
using System.Collections;

public class MeleeRangeDetectionScript : MonoBehaviour
{
	
	//set in inspector
	public AIBikeController aiBikeController;
	public MeleeCombatScript meleeCombatScript;	
	public InputManagerScript inputController;
	
	/// <summary>
	/// The enemy bike currently targeted; when it is null, both coroutines stop at their next
	/// check.
	/// </summary>
	private Transform bikeInRange;
	
	private float timeToWaitBasedOnDifficulty; // do something inside of this many seconds if a bike is still around in OnTriggerEnter() with a different teamID..
	private float timeToWaitForDeflectCheckBasedOnDifficulty;
	
	void Start ()
	{
		recalculateDifficulty();
	}
	
	/// <summary>
	/// Reads the global difficulty, copies it into the controller's debug field, and picks the two
	/// wait times; a value without a case keeps the previous timings.
	/// </summary>
	public void recalculateDifficulty()
	{
		AIBikeController.AIDifficulty myDifficulty = AIGameController.AIGameControllerScript.bikeDifficulty;
		aiBikeController.bikeDifficultyDebug = myDifficulty;
		switch(myDifficulty)
		{
			case (AIBikeController.AIDifficulty.Easy):
			
				timeToWaitBasedOnDifficulty = 0.45f;
				// A 99999-second wait between deflect checks means Easy bikes effectively never
				// deflect.
				timeToWaitForDeflectCheckBasedOnDifficulty = 99999;
				break;
				
			case (AIBikeController.AIDifficulty.Normal):
			
				timeToWaitBasedOnDifficulty = 0.3f;
				timeToWaitForDeflectCheckBasedOnDifficulty = 0.2f;
				break;
				
			case (AIBikeController.AIDifficulty.Hard):
			
				timeToWaitBasedOnDifficulty = 0.2f;
				timeToWaitForDeflectCheckBasedOnDifficulty = 0.19f;
				break;
				
			case (AIBikeController.AIDifficulty.VeryHard):
			
				timeToWaitBasedOnDifficulty = 0.05f;
				timeToWaitForDeflectCheckBasedOnDifficulty = 0.025f;
				break;
				
			case (AIBikeController.AIDifficulty.PerfectDeflect):
			
				//basically we want to be able to READ the inputs and do the perfect deflect!
				timeToWaitBasedOnDifficulty = 0.05f; 
				timeToWaitForDeflectCheckBasedOnDifficulty = 0.025f; //it doesn't matter here, because the actiion can only ever be a perfect deflect!
				break;
				
		}
	}
	
	IEnumerator ShouldWeDeflect()
	{
		while(bikeInRange != null && (aiBikeController.typeOfAI == AIBikeController.AIType.DeflectionAI || aiBikeController.typeOfAI == AIBikeController.AIType.AttackingAI ))
		{
			if(bikeInRange == null) yield break;
			yield return new WaitForSeconds(timeToWaitForDeflectCheckBasedOnDifficulty);
			
			AIBikeController.AIDifficulty myDifficulty = AIGameController.AIGameControllerScript.bikeDifficulty;
			// Outside PerfectDeflect, a check goes ahead only when Random.Range(0,5) returns 0;
			// the integer overload excludes 5, so this passes about one check in five.
			if(myDifficulty != AIBikeController.AIDifficulty.PerfectDeflect && UnityEngine.Random.Range(0,5) != 0 ) continue;
			
			if(bikeInRange == null) yield break;
			
			
			
			if(myDifficulty == AIBikeController.AIDifficulty.PerfectDeflect)
			{
				// PerfectDeflect deflects whenever the opponent is in a normal attack, even
				// mid-move; the other difficulties also require this bike to be idle.
				if( (meleeCombatScript.currentlyDeflecting == false) && meleeCombatScriptOfBikeInRange.currentlyExecutingAMove && meleeCombatScriptOfBikeInRange.attackTypeEnumBeingExecuted == MeleeCombatScript.AttackTypeEnum.NORMAL_ATTACK)
				{
					inputController.deflectPressed = true;
					// The press lasts 0.1 s, and with the following 0.9 s wait the whole cycle
					// makes up the one second.
					yield return new WaitForSeconds(0.1f);
					inputController.deflectPressed = false;
					yield return new WaitForSeconds(0.9f); //we have to wait one second before we can execute another deflect!
				}
			}
			else
			{
				if(meleeCombatScript.currentlyExecutingAMove == false && meleeCombatScript.currentlyDeflecting == false && meleeCombatScriptOfBikeInRange.currentlyExecutingAMove && meleeCombatScriptOfBikeInRange.attackTypeEnumBeingExecuted == MeleeCombatScript.AttackTypeEnum.NORMAL_ATTACK)
				{
					inputController.deflectPressed = true;
					yield return new WaitForSeconds(0.1f);
					inputController.deflectPressed = false;
					yield return new WaitForSeconds(0.9f); //we have to wait one second before we can execute another deflect!
				}
			}
		}
	}
	
	/// <summary>
	/// Runs only for AttackingAI bikes. After each wait, an idle bike kicks if it is in a kick
	/// zone, and otherwise swings toward the enemy's side. Example on Hard: an attack is followed
	/// by 1.1 s plus the next loop's 0.2 s, so attacks come 1.3 s apart.
	/// </summary>
	IEnumerator ShouldWeAttack()
	{
		while(bikeInRange != null && aiBikeController.typeOfAI == AIBikeController.AIType.AttackingAI )
		{
			yield return new WaitForSeconds(timeToWaitBasedOnDifficulty);
			if(bikeInRange == null) yield break;
			
			if(meleeCombatScript.currentlyExecutingAMove == false && meleeCombatScript.currentlyDeflecting == false)
			{
				if(aiBikeController.isAIInKickingZone == true)
				{
					inputController.kickPressed = true;
				}
				else
				{
					// InverseTransformPoint puts the enemy in this object's local space, where a
					// negative x means the enemy is on the left.
					if(transform.InverseTransformPoint(bikeInRange.position).x < 0 )
					{
						inputController.leftAttackPressed = true;
					}
					else
					{
						inputController.rightAttackPressed = true;
					}
				}
				
				yield return new WaitForSeconds(timeToWaitBasedOnDifficulty + 0.9f);
			}
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		meleeCombatScript.MeleeRangeTriggerExit(other);
		// Only the tracked bike clears bikeInRange; other colliders leaving do not stop the
		// coroutines.
		if(other.transform == bikeInRange)
		{
			bikeInRange = null;
		}
	}
	
	/// <summary>
	/// The combat script of the targeted bike, which ShouldWeDeflect reads to see whether that bike
	/// is attacking.
	/// </summary>
	MeleeCombatScript meleeCombatScriptOfBikeInRange;
	void OnTriggerEnter(Collider other)
	{	
		meleeCombatScript.MeleeRangeTriggerEnter(other);
		if(other.transform.GetComponent<ActorReferencesScript>() != null)
		{			
			ActorReferencesScript AIComponents = other.transform.GetComponent<ActorReferencesScript>();
			int teamIDOfBikeInRange = AIComponents.myAIbikeControlScript.AITeam;
			
			//if its an enemy that we can attack, then do the following...
			if(teamIDOfBikeInRange != aiBikeController.AITeam && teamIDOfBikeInRange != 999)
			{
				recalculateDifficulty();
				
				meleeCombatScriptOfBikeInRange = AIComponents.myCombatObject.GetComponent<MeleeCombatScript>();
				
				bikeInRange = other.transform;
				// A new enemy entering replaces the previous target: both loops are stopped and
				// restarted against the new bike.
				StopAllCoroutines(); //so we don't get doubled coroutines
				StartCoroutine( ShouldWeDeflect() );
				StartCoroutine( ShouldWeAttack() );
			}
		}
	}
}
