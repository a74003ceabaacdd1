using UnityEngine;

/// <summary>
/// cars & the parent car actually requires the AttackableColliderScript for this script to operate. 
/// If I moved some variables around, I could make this script more flexible.
/// </summary>
public class HealthScriptCarPart : HealthTrackerScript {

    /// <summary>
    /// Forced off in Start when there are more than two players or graphics are low or very low.
    /// </summary>
    [Tooltip("Whether the damaged mesh falls off when it's health reaches 0")]
	public bool fallOffWhenDestroyed = false; 									//Whether or not this car mesh falls off when its destroyed
    [Tooltip("Whether the damaged mesh falls off as soon as the non-damaged mesh dies")]
    public bool fallOffWhenDamagedMeshShows = false; //whether the mesh falls off and breaks into bits as soon as it's damaged version comes up and looks damaged

	public GameObject damagedMesh;												//The mesh that gets activated when this hit's 0 health
	Rigidbody damagedMeshRigidbody;												//its rigidbody associated w/ the damage mesh(we will set to drop appropriately)
	Rigidbody carRigidbody;														//this car's rigidbody
    [Tooltip("When the damaged mesh falls off we activate these gameObjects(Things inside the vehicle usually that were not visible before)")]
    public GameObject[] gameObjectsToActivateWhenMeshFallsOff = null; //whenever the mesh falls off, we should make these non-player-to-bike components
        //visible to the player. 

	HealthScriptCarPart[] carPartHealthScripts;									//All of the car part scripts in this car. When this object is destroyed, we destroy all

	//So if we have one accidental collision, the engine doesn't blow up from several firings
	float hitTimer;

    /// <summary>
    /// Once the damaged mesh has been shown, a later zero-HP event with fallOffWhenDestroyed makes
    /// it fall off.
    /// </summary>
    bool damagedMeshVisible = false;
    /// <summary>
    /// Once set, SubtractFromCurrentHP returns at once, which also stops the -3000 cascade from
    /// re-entering this part.
    /// </summary>
    bool meshHasFallenOff = false;   //so we can adjust function when this mesh is called after it has fallen off.

    //so we don't use layer 0 after the thing has touched the ground and should have a collider
    int meshPieceLayer = 1;


    /// <summary>
    /// Recurses toward the root and stops at the first transform with a rigidbody, which may be
    /// this one.
    /// </summary>
    void  findCarRigidbody ( Transform currentTrans   )
    {
        if (currentTrans.rigidbody != null)	//get a hold of the Car's rigidbody instead. until we get to the root
        {
            carRigidbody = currentTrans.rigidbody;
            return;
        }
        findCarRigidbody(currentTrans.parent);

    }




    protected override void Start()
    {
        base.Start();

        // Starting the timer at Time.time means hits in the first half second after Start are
        // ignored.
        hitTimer = Time.time;

        findCarRigidbody(transform);

        //if we have the rigidbody, get the rigidbody too, we can make it fall off.
        if (damagedMesh != null && damagedMesh.rigidbody != null)
        {
            damagedMeshRigidbody = damagedMesh.rigidbody;
        }

        // Debris is moved to this layer in makeMeshFallOff so it no longer triggers health
        // scripts.
        meshPieceLayer = LayerMask.NameToLayer("CarOnWorld");


        //Set up the reference to all of the child part scripts of the car.
        carPartHealthScripts = gameObject.GetComponentsInChildren<HealthScriptCarPart>();


        //when we have 3+ players, we swap this out for favor of frame rate and speed in patching cars.  Same for the very low graphics level(??)
        if (RROverseerScript.rrOverseerScript.activePlayers > 2 || RROverseerScript.rrOverseerScript.lowOrVeryLowGraphicsQuality == true)
        {
            // These overrides win over the inspector values, so with 3+ players or low quality no
            // part ever falls off.
            fallOffWhenDamagedMeshShows = false;
            fallOffWhenDestroyed = false;
        }
    }

	//Attack is from collider, returns whether to continue to absorb the attack anymore
	public override bool DamageDealtAttempt(float damageWeWantToTakeOff, GameObject attacker, Collider colliderThatWasHit = null)
	{
		//ignore multiple hits that come in within half a second
		if (Time.time - hitTimer > 0.5f)
		{
			// Only hits more than 0.5 s after the last accepted one count; hits at 1.0, 1.3 and
			// 1.6 s apply twice, at 1.0 and 1.6.
			hitTimer = Time.time;

            if (attacker != null)
            {
                //tell the attacking health script how much hp we took off. 
                InformAttackerOfHPRemoved(attacker, gameObject);
                //show the popup as well.
                AttemptToDisplayHPLossPopup(attacker, damageWeWantToTakeOff, transform.position);
            }

			// SubtractFromCurrentHP adds its argument, so damage is passed negated; 20 damage on
			// 50 HP leaves 30.
			SubtractFromCurrentHP(-damageWeWantToTakeOff);
		}
        // Returns true even for hits dropped by the timer.
        return true;
	}

    /// <summary>
    /// Whenever the mesh falls off, we need to activate the hidden gameobjects that weren't visible before,
    /// gameobjects associated with the player/human driving. 
    /// </summary>
    void activateHiddenGameObjects()
    {
        // Objects that are already active are left as they are.
        foreach (GameObject gameObjectToMakeVisible in gameObjectsToActivateWhenMeshFallsOff)
        {
            if (gameObjectToMakeVisible.activeInHierarchy == false)
            {
                gameObjectToMakeVisible.SetActive(true);
            }
        }
    }

    /// <summary>
    /// When the mesh falls off, we gotta like damage all part scripts so they don't have access to their UI when this is gone. 
    /// </summary>
    void damageAllCarPartChildren()
    {
        foreach (HealthScriptCarPart carPartHealthScript in carPartHealthScripts)
        {
            // The array includes this script too, but by now its collider is off and
            // meshHasFallenOff is set, so it is skipped.
            if (carPartHealthScript.collider != null && carPartHealthScript.collider.enabled == true)
            {
                // -3000 clamps any part to 0 HP and matches the special case in
                // SubtractFromCurrentHP that forces the mesh off.
                carPartHealthScript.SubtractFromCurrentHP(-3000);
            }
        }
    }

	void makeMeshFallOff()
	{
        damageAllCarPartChildren(); //tell our child scripts that they've been forced into pieces, e.g., when we hit with a certain amount of damage, f -4000.. before the car falls apart.

        // Read before detaching so the debris starts at the car's speed.
        Vector3 origSpeedOfCollider = carRigidbody.velocity;
		//Give the Damaged Mesh a non-default layer so it doesn't trigger the health script
		damagedMesh.layer = meshPieceLayer;

        //detach the damage Mesh from the parent. (only if there IS a parent, so it's not destroyed accident along with the mesh!
        if (damagedMesh.transform.parent != null)
        {
            // Once unparented, the debris no longer moves with the car or its pooling.
            damagedMesh.transform.parent = null;
        }

		
		//set the collider to appropriate settings
		damagedMesh.collider.enabled = true;
		
		//Set the damaged mesh to a non-kinematic, and air resistance interpolation
		damagedMeshRigidbody.isKinematic = false;
        damagedMeshRigidbody.interpolation = RigidbodyInterpolation.Interpolate;
        // Velocity is set after turning off kinematic so it takes effect on the now simulated
        // body.
        damagedMeshRigidbody.velocity = origSpeedOfCollider;

		//To make it look nicer as it tumbles, add some rotation- weird but it looks 
		//more like things are peeling off the car as its debris
        
        //make sure it's flying away from the car after falling off.  
        //The ejected part will still be very close to the inside of the car, leading to unwanted collisions against the car, like you'd slide against something that's already broken off the car lol. 
        damagedMeshRigidbody.AddTorque(Random.onUnitSphere * 7f, ForceMode.Impulse);

        // The impulse grows with the part's distance from the car's center; a part 2 m out gets an
        // impulse of 10.
        damagedMeshRigidbody.AddForce((transform.position - carRigidbody.position) * 5, ForceMode.Impulse);

        //Bam! Now let's turn on the hidden rider gameobjects.
        activateHiddenGameObjects();

        //Now add the mesh we're creating to a queue of active meshes in the game that will be removed when the player 
        //gets too far from the spawning point or after a certain amount of time. 
        TrafficControllerScript2.trafficControllerScript2.activeCarMeshList.Enqueue(damagedMesh);
	}

    //when the health script is called to reset itself before it is added to a pool and deactivated..
    public void resetHealthScript()
    {
        // Parts without a damaged mesh are left as they are, HP and collider included.
        if (damagedMesh == null)
        {
            return; //nothing to do. 
        }

        //re-establish the damaged mesh as an active gameobject, since the car it hit detached it from the parent. 
        if (damagedMesh.activeInHierarchy == false)
        {
            damagedMesh.SetActive(true);
        }

        meshHasFallenOff = false;
        damagedMeshVisible = false;
        currentHP = initialHP;
        collider.enabled = true;
        damagedMesh.renderer.enabled = false;
        // Expects the visible mesh renderer on the parent transform; SubtractFromCurrentHP hides
        // the same renderer.
        transform.parent.renderer.enabled = true;
        
        //reset the damagedMesh rigidbody values if it exists, setting up for a kinematic, nonkinematic
        //switch
        if (damagedMeshRigidbody != null)
        {
            // Puts the debris back into the held kinematic state that makeMeshFallOff later
            // undoes.
            damagedMesh.collider.enabled = false;
            damagedMeshRigidbody.isKinematic = true;
            damagedMeshRigidbody.interpolation = RigidbodyInterpolation.None;
        }
    }


	public override void SubtractFromCurrentHP(float hpToSubtract)
	{
        // After the fall-off, further damage, including the -3000 cascade, has no effect.
        if (meshHasFallenOff == true) //why set the hp lower (when it goes negative) after the object fell off already
        {
            return; 
        }

        //subtract away the floats; automatically prevent this from dealing negative damage
        currentHP = Mathf.Clamp(currentHP + hpToSubtract, 0f, MaxHP);


		//When the health goes from damaged to destroyed, we disable the regular mesh, enable the damaged mesh, set the damaged mesh to fall
		//under gravity, and then release the rigidbody
		if (currentHP <= 0)
		{
            //q fix because a part script is sorta misunderstood, since the damagedMeshVisible variable will fire before checking the two
            //statements.  Normally when we call sh -3000 damage, after we check for this boolean, then make it visible below, this mesh would all
            //just immediately drop off. 
            bool extraSpecialAdjustmentToMesh = false; //true if we need to make non visible mesh -3000 fall off normally
            // A -3000 cascade hit on a part that only falls off when destroyed briefly acts as
            // fall-off-on-damage, so its mesh drops at once instead of only showing.
            if (hpToSubtract == -3000 && fallOffWhenDamagedMeshShows == false && fallOffWhenDestroyed == true)
            {
                extraSpecialAdjustmentToMesh = true;
                fallOffWhenDamagedMeshShows = true;
            }


            //make our original parent mesh non-visible
            transform.parent.renderer.enabled = false;

            //if this damaged mesh is visible, and can detaic upon zero hp, then we proceed to set off the mesh falling off stuff. 
            //also if the fall off mesh is set to false, and the fall off damaged show boolean is set to true, we'll make the damaged  mesh active right aawy
            if ((fallOffWhenDestroyed == true && damagedMeshVisible == true) || (fallOffWhenDamagedMeshShows == true && damagedMesh))
            {
                //disable our collider A.S.A.P to prevent needless physics calculations controls.
                collider.enabled = false;

                //before we disable our regular parent mesh, make the damage mesh visible, so we don't see nothing when the one disables
                //and the other may not be enabled, prompted by one frame delay when the object is destroyed, yada yada.
                if (fallOffWhenDamagedMeshShows == true)
                {
                    // Shown before makeMeshFallOff runs, so there is no frame with neither mesh
                    // visible.
                    damagedMesh.renderer.enabled = true;
                    damagedMeshVisible = true;
                }

                // Must be set before makeMeshFallOff, whose cascade also reaches this script and
                // has to return at once.
                meshHasFallenOff = true;     //we don't want to display and subsequently destroy the mesh anymore for this part of the car.
                //disable our collider to prevent needless physics calculations (slow).
                collider.enabled = false;

                makeMeshFallOff();


                //if we forcibly made the program think the adjusted -3k damage was supposed to fall off normally,
                //fix the parameters to how they're supposed to be with respect to damagedmesh visible and the part's ability
                //to fall off normally(when no damage is dealt to it)
                if (extraSpecialAdjustmentToMesh == true)
                {
                    // Puts back the flag that was forced for the -3000 case above.
                    fallOffWhenDamagedMeshShows = false;
                }
            }

            else //make our damaged mesh visible because we can't have it fall off later
            {
                // Showing the damaged mesh here sets up a later fall-off when fallOffWhenDestroyed
                // is set.
                if (damagedMesh && meshHasFallenOff == false)
                {
                    damagedMesh.renderer.enabled = true;
                    damagedMeshVisible = true;
                }



                if (fallOffWhenDestroyed == true)
                {
                    // Parked at 1 HP so the next accepted hit brings it to 0 again, now with the
                    // damaged mesh visible, and it falls off.
                    currentHP = 1;
                }
                else //actually we want to set the collider to not be a trigger, solid state
                    //So we will collider with the trees/houses/obstacles and such
                {
                    // A part that never falls off stops taking hits once destroyed.
                    collider.enabled = false;
                }
            }

            

		}
	}

	/// <summary>
	/// Clamped to the range 0 to MaxHP; 90 plus 30 with a MaxHP of 100 gives 100.
	/// </summary>
	public override void AddToCurrentHP(float hpToAdd)
	{
		//we can't have more hp than anticipated for the part
		currentHP = Mathf.Clamp(currentHP + hpToAdd, 0f, MaxHP);
	}
}
