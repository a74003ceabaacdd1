/*
 * Hands a dead actor's drops to whoever collects them, then removes the drop object.
 * TransferDropsToRecipient is a coroutine, so it does nothing unless started with StartCoroutine.
 * A weapon is granted first, then health, nitro and money, each with its own 3D popup and sound,
 * and each spaced by TimeBetweenEachAdditionalPopup so the popups do not stack. With the defaults
 * of 1 health, 1 nitro and 1 money, the popups appear at about 0s, 1.1s and 2.2s, and the object
 * is destroyed right after the money popup.
 */
using UnityEngine;
using System.Collections;

public class ItemDropScript : PimpedMonoBehaviour {

	[Tooltip("The weapon that this actor will drop when he dies")]
	public Weapon weaponToDropPrefab;
	
	[Tooltip("The amount of health that this actor will drop when he dies")]
	public float healthToDrop = 1.0f;

	public float nitroToDrop = 1.0f;

	public int moneyToDrop = 1;
	
	public bool transferWeaponWeAreHolding = true;
	
	//some y-offset from the pivot of the object picking this item up
	Vector3 PopupIndicatorInitialPositionOffset = new Vector3(0,1.2f,0f);
	Color32 NitroPopupColor = new Color32(32, 211, 236, 255);
	
	float TimeBetweenEachAdditionalPopup = 1.1f;

    public IEnumerator TransferDropsToRecipient(GameObject itemDropRecipient, WeaponSelectionScript weaponSelectionScript=null)
    {
        ActorReferencesScript recipient = itemDropRecipient.GetComponent<ActorReferencesScript>();

        // When a WeaponSelectionScript is passed and transfer is enabled, the left-slot weapon
        // replaces the inspector prefab. A null slot then means no weapon is given.
        if(weaponSelectionScript != null && transferWeaponWeAreHolding){//this is necessary for our rider - the bike doesn't hold the weapon
            //findout the weapon that we're holding
            this.weaponToDropPrefab = weaponSelectionScript.weaponInventory[(int)WeaponSelectionScript.WEAPONSLOT.LEFT];
        }
        
        // If the recipient has no ActorReferencesScript, nothing is given, but the drop object is
        // still destroyed below.
        if(recipient)
        {
            if(this.weaponToDropPrefab)
            {
                recipient.myWeaponSelectionScript.AcquireNewWeapon(weaponToDropPrefab, true);
            }

            if(this.healthToDrop > 0)
            {
                recipient.HealthTrackerPrefab.AddToCurrentHP(this.healthToDrop);
				
				GUIScript.guiScript.Create3DPopup(itemDropRecipient.transform.position + PopupIndicatorInitialPositionOffset, itemDropRecipient, "+" + healthToDrop.ToString(), Color.red);
				GUIScript.guiScript.PlayHealthPickupSoundEffect();

				yield return new WaitForSeconds(TimeBetweenEachAdditionalPopup);
            }
            
			if(nitroToDrop > 0){
				recipient.myPlayerResourcesObj.AddToNitro(nitroToDrop);
				GUIScript.guiScript.Create3DPopup( itemDropRecipient.transform.position + PopupIndicatorInitialPositionOffset, itemDropRecipient, "+" + nitroToDrop.ToString(), NitroPopupColor);
				GUIScript.guiScript.PlayNitroPickupSoundEffect();
				yield return new WaitForSeconds(TimeBetweenEachAdditionalPopup);
			}
			
			// Money is the last drop, so there is no wait after its popup.
			if(moneyToDrop > 0){
				recipient.myPlayerResourcesObj.AddToMoney(moneyToDrop);
				GUIScript.guiScript.Create3DPopup( itemDropRecipient.transform.position + PopupIndicatorInitialPositionOffset, itemDropRecipient, "$" + moneyToDrop.ToString(), Color.green);
				GUIScript.guiScript.PlayMoneyPickupSoundEffect();
			}
        }

        //goodbye my friend, we done with you
        Destroy(this.gameObject);
    }
}
