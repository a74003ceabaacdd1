using UnityEngine;

public class GrenadeScript : MonoBehaviour {
    public GameObject DetonatorExplosion; //BLAAAAAH!!!  The explosion that occurs after throwing the Grenade
        //with a detonator


    /// <summary>
    /// Blow up as soon as we hit something, e.g. an enemy or the ground.
    /// </summary>
    void OnCollisionEnter()
    {
        //Explode and destroy this object.
        Instantiate(DetonatorExplosion, transform.position, Quaternion.identity);
        // Children are detached first so Destroy removes only the grenade and leaves them in the
        // scene.
        transform.DetachChildren();
        Destroy(gameObject);
    }


}
