using UnityEngine;

public class WeaponPickupScript : PimpedMonoBehaviour{

    public bool boolDEBUG1 = false;   //just for debuggin purposes.

    [Tooltip("The weapon that the player will acquire when he touches this object")]
    public Weapon AssociatedWeapon = null; //hold on we'll take a peak at that variable you set

	// Use this for initialization
	void Start () {
	
	}

    //check for whether we step on this gameobject.  We want to make the associated weapon
    //available to the player.
    void OnTriggerEnter(Collider thingThatEnteredTrigger)
    {
        //only a player's character will trigger this spot to give weapons. Not even an AI
        if (thingThatEnteredTrigger.GetComponent<TAGPlayer>())
        {
            // The weapon is handed over before the pickup is destroyed; the TAGPlayer check looks
            // only at the collider's own GameObject, while the weapon script is searched in its
            // children.
            AssignWeaponToPlayer(thingThatEnteredTrigger.gameObject);
            Destroy(gameObject);
        }
    }

    //give this weapon to the player's combat script 
    void AssignWeaponToPlayer(GameObject playerToGiveWeaponTo)
    {
        //get the weaponSelection script
        WeaponSelectionScript weaponSelectScript = playerToGiveWeaponTo.GetComponentInChildren<WeaponSelectionScript>();
        //add the weapon into the wepon selection script. 
        weaponSelectScript.AcquireNewWeapon(AssociatedWeapon, true);
    }

 
}
