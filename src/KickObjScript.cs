/*
 * Reports each trigger entry to the assigned melee combat script's KickedSomething, with this
 * transform and the entering object.
 */
using UnityEngine;

public class KickObjScript : MonoBehaviour {
	private MeleeCombatScript myMeleeCombatScript;
	
	public void SetMeleeCombatScript(MeleeCombatScript meleeScript) {
		myMeleeCombatScript = meleeScript;
	}
	
	/// <summary>
	/// SetMeleeCombatScript must be called before any trigger entry.
	/// </summary>
	void OnTriggerEnter(Collider thingThatEnteredTrigger) {
		
		myMeleeCombatScript.GetComponent<MeleeCombatScript>().KickedSomething(this.transform, thingThatEnteredTrigger.gameObject);
	}
}
