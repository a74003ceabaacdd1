/*
 * Base for combat behaviours: it caches references taken from an actor's ActorReferencesScript and
 * can move the currently selected weapon object onto the left or right hand mount.
 * SetImportantReferences must run before ShiftPhysicalWeaponToAppropriateHand or any derived use
 * of these fields, which start out null.
 */
using UnityEngine;

public class ModularCombatScript : PimpedMonoBehaviour {

    protected ActorReferencesScript myActorReferences;
    protected Rigidbody bikeRigidbody;
    protected InputManagerScript myInputManager;
    protected WeaponSelectionScript myWeaponSelectionScript;
    protected PlayerRiderAnimScript riderAnimScript;

    //references
    public void SetImportantReferences(ActorReferencesScript actorReferences)
    {
        // Every other field is read off this actor: the weapon selection script from its combat
        // object, the animation script from its rider prefab.
        myActorReferences = actorReferences;
        riderAnimScript = actorReferences.riderPrefab.GetComponent<PlayerRiderAnimScript>();
        myInputManager = actorReferences.myInputManager;
        bikeRigidbody = actorReferences.myBikeScript.rigidbody;
        myWeaponSelectionScript = actorReferences.myCombatObject.GetComponent<WeaponSelectionScript>();
    }

    //change the global transform of the weapon object to appropriately be in the right 
    //transform once done.  For example switching from a punch in the left hand back to the right,
    //if the player wants to roll.
    protected void ShiftPhysicalWeaponToAppropriateHand(MeleeCombatScript.AttackSide newAttackSide)
    {
        // Only RIGHT picks the right-hand mount; any other AttackSide value falls through to the
        // left hand.
        if (newAttackSide == MeleeCombatScript.AttackSide.RIGHT)
        {
            Transform currentWeaponTrans = myWeaponSelectionScript.GetCurrentSelectedWeapon().PhysicalWeaponObject.transform;
            Transform newWeaponTransform = myWeaponSelectionScript.GetRightHandWeaponTransform();

            // Taking the mount's parent first and then copying its world rotation and position
            // puts the weapon where the mount sits and makes it follow that parent afterwards.
            currentWeaponTrans.parent = newWeaponTransform.parent;
            currentWeaponTrans.rotation = newWeaponTransform.rotation;
            currentWeaponTrans.position = newWeaponTransform.position;
        }
        else
        {
            Transform currentWeaponTrans = myWeaponSelectionScript.GetCurrentSelectedWeapon().PhysicalWeaponObject.transform;
            Transform newWeaponTransform = myWeaponSelectionScript.GetLeftHandWeaponTransform();

            currentWeaponTrans.parent = newWeaponTransform.parent;
            currentWeaponTrans.rotation = newWeaponTransform.rotation;
            currentWeaponTrans.position = newWeaponTransform.position;

        }
    }

    /// <summary>
    /// Empty here; derived combat scripts can override it to react when a move is cancelled.
    /// </summary>
    public virtual void CurrentMoveCancelled()
    {

    }

}
