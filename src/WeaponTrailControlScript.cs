using UnityEngine;
using System.Collections;
/// <summary>
/// One half of the script of the WeaponTrailControl.   This one is responsible for telling the 
/// weapon trail object what to do and for what point in time.  We can also initially attach this
/// object to an object that will just exist before it gets destroyed by the script. (Like if we were
/// going to blow up a bike and wanted a trail for a little bit).
/// 
/// WeaponsTrail is so named because it was the only class when the game was made that could create a trail for
/// a SWORD.  Sword class.   Now we're going to use it to draw booster rocket trails, whenever that ultra suit
/// has our rider zipping along, along with maybe just piece-by-piece ejected vehicle pieces.
/// </summary>
public class WeaponTrailControlScript : PimpedMonoBehaviour {

    [Tooltip("The weapontrail object associated with this weapon.")]
    public WeaponTrail myWeaponTrail;   //the weapon trail object that will actually be going through the motions of creating a trail. 

    /// <summary>
    /// Stays null until SetActorToFollow, and both update methods read its position.
    /// </summary>
    Transform myActorForTrailToFollow = null; //the actor we're attached to

    bool drawTrail = false; //whether we should draw the trail meesh in question

    [Tooltip("How long an individual section of our trail mesh will last before disappearing.")]
    public float TrailSectionLifetime = 0.2f; //how long an individual piece of our trail mesh will last. 
 
    /// <summary>
    /// True until SetActorToFollow; Update draws only when this is false.
    /// </summary>
    bool freeStanding = true;   //a placeholder variable to indicate whether we should use the 'followActor' update list, or just have us on the standalone update

    //for when we want just a single trail mesh to float in the air and exist for a time. We'll always have this be the second call
    //after declaring an instance of ourselves
    public void SetActorToFollow(Transform actorToFollow)
    {
        myActorForTrailToFollow = actorToFollow;
        freeStanding = false;   //use the first update
        // Disabling stops both Update and FixedUpdate until something enables the component again.
        enabled = false; //turn off the second update. 
    }

    //start drawing the trail
    public void StartDrawingTrail()
    {
        drawTrail = true;
        // The section lifetime is pushed to the trail each time drawing starts, so inspector
        // changes apply on the next start.
        myWeaponTrail.SetTrailSectionLifeTime(TrailSectionLifetime);
    }

    //just before we're finished with the single instance trail(mostly used for booster rockets)
    public IEnumerator StopDrawingTrail()
    {
        drawTrail = false;

        // Waits 10% longer than a section lives, e.g. 0.22 s for a 0.2 s lifetime, so the last
        // sections expire before updates stop.
        yield return new WaitForSeconds(TrailSectionLifetime*1.1f);

        //we won't need this script's update to keep running
        enabled = false;   

    }

	void FixedUpdate () 
    {
	    if (drawTrail == true)
        {
            // Adds trail points at the physics step only while drawing, using the followed
            // transform's current position.
            myWeaponTrail.Itterate(Time.time, myActorForTrailToFollow.position);
        }

        
     
	}

    /// <summary>
    /// If and when we enable this trail script, this will keep the mesh being drawn behind the object from a trail of positions
    /// we move towards the weapon trail.  This is what let's us draw a long sword past our rider while he is dead/knocked off on the ground,
    /// e.g.
    /// </summary>
    void Update () 
    { 
        //For use when the bike rider is in a masochistic state and wants a sword trail for whatever reason (even if they're on the air ejected, etc)
        if (freeStanding == false)
        {
            // Runs every frame once an actor is set, even after drawing stops, until the component
            // is disabled.
            myWeaponTrail.UpdateTrail(Time.time, Time.deltaTime, myActorForTrailToFollow.position);
        }
	}
}
