using UnityEngine;

public class ExpendablesCombatScript : ModularCombatScript {

    //the extra expendable object the player is holding in his hand. Grenade or dynamite. 
    protected GameObject currentCopyOfExpendableObjectInHand = null;





    //create a copy of the object the player is holding physically in his hand
    protected GameObject CreateExpendableCopyOfPhysicalWeapon()
    {  
        Weapon heldWeapon = myWeaponSelectionScript.GetCurrentSelectedWeapon();

        // The copy spawns at the held object's world pose and takes its parent, so it stays in the
        // hand until released.
        GameObject copiedWeaponObject = Instantiate(heldWeapon.PhysicalWeaponObject, heldWeapon.PhysicalWeaponObject.transform.position, heldWeapon.PhysicalWeaponObject.transform.rotation) as GameObject;
        copiedWeaponObject.transform.parent = heldWeapon.PhysicalWeaponObject.transform.parent;

        return copiedWeaponObject;
        
    }

    /// <summary>
    /// This releases the expendable projectile we've been holding in our hands, usually right after releasing it with a throw.
    /// Then the copy drops from our hand and becomes an electron.. I mean a projectile. 
    /// </summary>
    public virtual Rigidbody ReleaseCopyOfExpendableWeaponInHand()
    {
        if (currentCopyOfExpendableObjectInHand == null)
        {
            Debug.Log("我们正设法从我们的手中发布一件可消耗武器的副本，但没有副本可以发布。这或许是个失误。", gameObject);
            return null;
        }
        else
        {
            // Unparenting first lets the copy move on its own instead of following the rider's
            // hand.
            currentCopyOfExpendableObjectInHand.transform.parent = null;

            //turn the collider on for this object, since it is the master copy reference outside the bike
            currentCopyOfExpendableObjectInHand.GetComponentInChildren<Collider>().enabled = true;

            Rigidbody rigidbody = currentCopyOfExpendableObjectInHand.GetComponentInChildren<Rigidbody>();
            //if the weapon has a rigidbody, then release it into the physics engine the instant we turn off the kinematic(?) status for this body
            if (rigidbody)
            {
                rigidbody.isKinematic = false;
                // The projectile inherits the bike's velocity, so it keeps moving with the rider
                // instead of stopping in the air.
                rigidbody.velocity = bikeRigidbody.velocity;
                rigidbody.interpolation = RigidbodyInterpolation.Interpolate;      
            }

            // Null when the copy has no rigidbody, so callers must check before using it.
            return rigidbody;
        }
    }
 

    protected bool StillInRiderHand(GameObject copyOfDroppable)
    {
        // Only parents are compared, so a copy counts as held when it sits under either hand
        // weapon transform's parent.
        if (copyOfDroppable.transform.parent == myWeaponSelectionScript.GetRightHandWeaponTransform().parent ||
            copyOfDroppable.transform.parent == myWeaponSelectionScript.GetLeftHandWeaponTransform().parent)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool IsACopyOfThePhysicalWeaponInHand()
    {
        if (currentCopyOfExpendableObjectInHand != null)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
