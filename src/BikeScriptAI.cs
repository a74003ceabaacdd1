/*
 * Adds AI-only physics to a bike. getNearestPlayer finds the closest player bike, and
 * bikeBehaviorAISupplement then runs these steps in order: pull toward or push away from that
 * player, push off a bike it is touching, force the pedals when an override count is set, steer
 * and strafe, apply motor torque, damp sideways speed, and store the heading. The pedal values in
 * inputScript are shared: the override writes them, and the steering and torque steps read them
 * later in the same call. The nearest-player fields and the stored forward vector carry over to
 * later calls.
 */
using UnityEngine;
using System;

public class BikeScriptAI : MonoBehaviour
{
	private Transform thisBikeTransform;
	private Rigidbody thisBikeRigidbody;
	private BikeScript bikeScript;
	private AIBikeController aiBikeController;
	/// <summary>
	/// Holds the last torque that ApplyForwardOrReverseMotorTorque gave the wheels. That method
	/// also declares a local with the same name, so only its writes through this. reach this field.
	/// </summary>
	private float currentMotorTorque = 0f;
	private InputManagerScript inputScript;
	private bool runAIFixedUpdate;

	/// <summary>
	/// Sets the strafe force and is copied into inputScript.horizontal.
	/// turningFactorOneToNegativeOne sets the yaw torque in the same way.
	/// </summary>
	public float strafingFactorOneToNegativeOne;
	public float turningFactorOneToNegativeOne;
	/// <summary>
	/// Doubles the yaw torque, but only outside melee combat.
	/// </summary>
	public bool doubleTurnSpeed;

	private BikeScript nearestPlayerBikeScript;
	/// <summary>
	/// Set by getNearestPlayer from the sign of a dot product. It stays unchanged when the dot
	/// product is exactly zero.
	/// </summary>
	private bool isInFrontOfPlayer;
	/// <summary>
	/// Is 0 or ±25. The sign gives the side the push-off force acts on.
	/// </summary>
	public float forceSumForBikePushoff;
	/// <summary>
	/// Heading from the previous call. pushOffCloseBikes compares the current heading with it to
	/// measure how far the bike has turned.
	/// </summary>
	private Vector3 rigidbodyLastForwardVector;
	private float howLongHaveWeBeenCollidingWithAnotherBike;
	/// <summary>
	/// A countdown of calls, set to 20 after long bike-on-bike contact, that holds full brake and
	/// no gas.
	/// </summary>
	private int overrideFullBrakesAndNoGasForThisManyFixedUpdates;
	
#region Constants

	[Serializable]
	public class AngularChangeTracker
	{
		public float angularChangeOverTime;
		public float timeSinceLastReset;
	}

	private float MaxStrafeMultiplier = 20f;
	private float MaxSteeringMultiplier = 25f;
	public float HandBrakeRearTireReverseStrafeMultiplier = 35f;
	/// <summary>
	/// Each call keeps 95% of the local sideways speed. For example, 10 becomes 9.5, then 9.025.
	/// </summary>
	private float HorizontalDragMultiplier = 0.95f;
	private float MinForwardSpeedForFullStrafe = 40f;
	public float blackHoleAttractionMultiplier = 23f;
	
#endregion

	private AngularChangeTracker angleChangeTracker = new AngularChangeTracker();

	/// <summary>
	/// Expects a BikeScript on this object and an AIBikeController among its children. It gives the
	/// controller a back reference to this component.
	/// </summary>
	public void Awake()
	{
		thisBikeTransform = transform;
		thisBikeRigidbody = rigidbody;

		bikeScript = transform.GetComponent<BikeScript>();
		
		aiBikeController = bikeScript.GetComponentInChildren<AIBikeController>();
		inputScript = bikeScript.inputScript;

		aiBikeController.bikeScriptAI = this;
	}

	public void checkIfWeShouldShowNitroGraphics()
	{

	}

	/// <summary>
	/// Runs only the first time: it clears reverse gear and sets the flag. Later calls return at
	/// once.
	/// </summary>
	public void checkIfBikeScriptAIisReady()
	{
		if (this.runAIFixedUpdate == true)
		{
			return;
		}
		
		bikeScript.bInReverseGear = false;
		runAIFixedUpdate = true;
	}	
	
	private void ApplyHorizontalDragForce()
	{
		Vector3 localVelocity = thisBikeTransform.InverseTransformDirection(thisBikeRigidbody.velocity);
		float newHorizontalSpeed = localVelocity.x * HorizontalDragMultiplier;
		thisBikeRigidbody.velocity = thisBikeTransform.TransformDirection(new Vector3(newHorizontalSpeed, localVelocity.y, localVelocity.z));
	}

	public void bikeBehaviorAISupplement()
	{
		
		// Does nothing until the scene reports that play has started.
		if (!SceneControllerScript.sceneControllerScript.playHasStarted)
		{
			return;
		}

		if (!aiBikeController.amICloseToTheFinishLine)
		{
			this.magnetingPlayerAttraction();
		}
		
		pushOffCloseBikes();
		
		// Runs after pushOffCloseBikes, so a count set there takes effect in the same call. It
		// runs before steering and torque, so both read the forced pedals.
		if (overrideFullBrakesAndNoGasForThisManyFixedUpdates > 0)
		{
			inputScript.brakePedal = 1f;
			inputScript.gasPedal = 0f;
			overrideFullBrakesAndNoGasForThisManyFixedUpdates -= 1;
		}

		// Steering needs the rider on the bike, the wheels down and the bike not kicked. Torque
		// only needs the rider on the bike.
		if (!bikeScript.bKnockedOffBike && !bikeScript.bWheelsOffGroundForAwhile && !bikeScript.bKicked)
		{
			SteerStrafeForwardGear();
		}
		
		if (!bikeScript.bKnockedOffBike)
		{
			this.ApplyForwardOrReverseMotorTorque();
		}
		
		this.ApplyHorizontalDragForce();
		
		// Stored last, so the next call's angle check measures one call's turn.
		rigidbodyLastForwardVector = bikeScript.thisBikeTransformForward;
	}

	private void SteerStrafeForwardGear()
	{
		inputScript.horizontal = strafingFactorOneToNegativeOne;
		
		Vector3 dirForPushingBikeDirectly = bikeScript.thisBikeTransformRight;
		
		float MinForwardSpeedForFullEffect = 40f;
		float angleChangeForFullEffect = 45f;
		
#region Start Transform Input

		if (strafingFactorOneToNegativeOne != 0 || turningFactorOneToNegativeOne != 0)
		{
			float strafeMagnitude;
			float torqueMagnitude;
			
			// Below 50 front-wheel rpm there is no strafe and no turn. Otherwise both scale with
			// speed up to 40. At speed 20 the ratio is 0.5, so a factor of 1 gives a strafe of 20
			// and a torque of 22.5.
			if (bikeScript.colliderFL.rpm > 50f)
			{
				float ratioOfForwardVelocityToMax = Mathf.Clamp01(bikeScript.GetForwardSpeed() / MinForwardSpeedForFullStrafe);
				
				strafeMagnitude = strafingFactorOneToNegativeOne * MinForwardSpeedForFullEffect * ratioOfForwardVelocityToMax;
				torqueMagnitude = turningFactorOneToNegativeOne * angleChangeForFullEffect * ratioOfForwardVelocityToMax;
			}
			else
			{
				strafeMagnitude = 0f;
				torqueMagnitude = 0f;
			}
			
			float torqueFactorToMakeTransformMovementNotSuperLinear = 1f;
			
			// While braking, no strafe force is applied. The factor of 2 is used only in the
			// non-melee torque branch.
			if (inputScript.brakePedal > 0f)
			{
				torqueFactorToMakeTransformMovementNotSuperLinear = 2f;
			}
			else if (strafeMagnitude != 0f)
			{
				thisBikeRigidbody.AddForce(2f * dirForPushingBikeDirectly * strafeMagnitude, ForceMode.Acceleration);
			}
			
			// Used in melee while still within the drivable road radius. Outside it, the plain
			// turning torque below applies.
			if (aiBikeController.isInMeleeCombat &&
			    aiBikeController.distanceFromCenterOfRoad < aiBikeController.maxDriveableRoadRadius)
			{
				Vector3 newLocalVelocity = thisBikeTransform.InverseTransformDirection(thisBikeRigidbody.velocity);

				bool sidewaysSpeedClamped = false;
				
				float sqrTargetMovementDistance = (bikeScript.thisBikePosition - aiBikeController.targetOfMeleeCombat.transform.position).sqrMagnitude;
				
				// Within 2 units of the target, the bike copies the target's rotation instead of
				// turning. The local velocity is read again because the rotation, and so the local
				// frame, has changed.
				if (sqrTargetMovementDistance < (2.0f)*(2.0f))
				{
					aiBikeController.turnAmount = 0.0f;
					thisBikeRigidbody.rotation = aiBikeController.targetOfMeleeCombat.rotation;

					newLocalVelocity = thisBikeTransform.InverseTransformDirection(thisBikeRigidbody.velocity);
				}
				else
				{
					thisBikeRigidbody.AddRelativeTorque(Vector3.up * 2.5f*torqueMagnitude, ForceMode.Acceleration);
				}
				
				// Sideways speed limits get looser with distance: 2 within 2 units, 2.5 within
				// 3.5, 3 within 4.5, otherwise 4. At distance 3 (squared 9) the first test fails,
				// so a speed of 3.1 is cut to 2.5. The first tier whose distance test passes
				// decides, so at distance 1 a speed of 2.2 is left unchanged.
				if (Mathf.Abs(newLocalVelocity.x) > 2f &&
				    sqrTargetMovementDistance < (2.0f)*(2.0f))
				{
					if (newLocalVelocity.x > 0f)
					{
						newLocalVelocity.x = 2f;
					}
					else
					{
						newLocalVelocity.x = -2f;
					}

					sidewaysSpeedClamped = true;
				}
				else if (Mathf.Abs(newLocalVelocity.x) > 2.5 && 
				    		sqrTargetMovementDistance < (3.5f)*(3.5f))
				{
					if (newLocalVelocity.x > 0f)
					{
						newLocalVelocity.x = 2.5f;
					}
					else
					{
						newLocalVelocity.x = -2.5f;
					}

					sidewaysSpeedClamped = true;
				}
				else if (Mathf.Abs(newLocalVelocity.x) > 3f && 
				    		sqrTargetMovementDistance < (4.5f)*(4.5f))
				{
					if (newLocalVelocity.x > 0f)
					{
						newLocalVelocity.x = 3f;
					}
					else
					{
						newLocalVelocity.x = -3f;
					}

					sidewaysSpeedClamped = true;
				}
				else if (Mathf.Abs(newLocalVelocity.x) > 4f)
				{
					if (newLocalVelocity.x > 0f)
					{
						newLocalVelocity.x = 4f;
					}
					else
					{
						newLocalVelocity.x = -4f;
					}

					sidewaysSpeedClamped = true;
				}
				
				if (sidewaysSpeedClamped)
				{
					thisBikeRigidbody.velocity = thisBikeTransform.TransformDirection(newLocalVelocity);
				}
			}
			else if(torqueMagnitude != 0f)
			{
				if (doubleTurnSpeed)
				{
					torqueFactorToMakeTransformMovementNotSuperLinear = 2f;
				}

				thisBikeRigidbody.AddRelativeTorque(Vector3.up * torqueFactorToMakeTransformMovementNotSuperLinear * torqueMagnitude, ForceMode.Acceleration);
			}
		}

#endregion
	}

	/// <summary>
	/// Torque falls off with speed as 3000·(1 − speed/100). At speed 40 this gives 1800. Gas 0.5
	/// makes it 900, so each wheel gets 450. Above speed 100 the factor turns negative.
	/// </summary>
	private void ApplyForwardOrReverseMotorTorque()
	{
		float currentMotorTorque;
		
		float baseTorque = 3000f;
		
		currentMotorTorque = (1f - bikeScript.GetForwardSpeed()*0.01f)*baseTorque;
		if (inputScript.gasPedal > 0.05f)
		{
			this.currentMotorTorque = currentMotorTorque*inputScript.gasPedal;
		}
		else
		{
			// With gas at 0.05 or below, the brake gives negative torque of up to −1500.
			this.currentMotorTorque = -inputScript.brakePedal*baseTorque*0.5f;
		}
		
		// An object directly ahead blocks forward torque but not reverse torque.
		if (bikeScript.isObjectDirectlyInFrontOfBike && this.currentMotorTorque > 0)
		{
			this.currentMotorTorque = 0;
		}
		
		bikeScript.colliderRL.motorTorque = this.currentMotorTorque * 0.5f;
		bikeScript.colliderFL.motorTorque = this.currentMotorTorque * 0.5f;
	}

	/// <summary>
	/// Pushes along the nearest player's heading so the bike tends to stay with them. It does
	/// nothing beyond 60 units, for a team-mate, or while that player's nitro is on.
	/// </summary>
	private void magnetingPlayerAttraction()
	{
		bool isInTargetPursuit = false;
	
		if (bikeScript.nearestPlayerSqrDistance > (60f)*(60f))
		{
			return;
		}
	
		if (nearestPlayerBikeScript != null)
		{
			if (aiBikeController.targetTransformWeAreMagneting == nearestPlayerBikeScript.transform)
			{
				isInTargetPursuit = true;
			}
			
			if (aiBikeController.AITeam == nearestPlayerBikeScript.actorReferences.AIBikeControllerScript.AITeam)
			{
				return;
			}

			if (nearestPlayerBikeScript.bNitroOn)
			{
				return;
			}
			
			Vector3 attractionMagnitude = Vector3.zero;
			float attractionDampingFactor = 0.5f;
			float playerForwardSpeed = nearestPlayerBikeScript.GetForwardSpeed();
		
			// Chasing this player as the magnet target doubles the base pull.
			if (isInTargetPursuit)
			{
				attractionDampingFactor = 1.0f;
			}
			
		
			// Behind the player the base pull is 23·0.5·1.75 = 20.125 along the player's forward,
			// or 40.25 when chasing. If the player is above 60 and this bike is over 5% faster, a
			// braking term of 50, 40 or 30 along this bike's forward is subtracted for distances
			// under 8, 12 or 25. Under 3 or from 25 on, nothing is subtracted.
			if (!isInFrontOfPlayer)
			{
				attractionMagnitude = nearestPlayerBikeScript.thisBikeTransformForward * blackHoleAttractionMultiplier * attractionDampingFactor * 1.75f;

				if (playerForwardSpeed > 60f &&
				    bikeScript.GetForwardSpeed() > playerForwardSpeed*(1.05f))
				{
					if (bikeScript.nearestPlayerSqrDistance < (3f)*(3f))
					{
						// all good
					}
					else if (bikeScript.nearestPlayerSqrDistance < (8f)*(8f))
					{
						attractionMagnitude -= bikeScript.thisBikeTransformForward * 50f;
					}
					else if (bikeScript.nearestPlayerSqrDistance < (12f)*(12f))
					{
						attractionMagnitude -= bikeScript.thisBikeTransformForward * 40f;
					}
					else if (bikeScript.nearestPlayerSqrDistance < (25f)*(25f))
					{
						attractionMagnitude -= bikeScript.thisBikeTransformForward * 30f;
					}
				}
		
			}
			else
			{
				// In front of the player the base push is 11.5 backward along the player's
				// heading, or 23 when chasing. If this bike is under 97% of the player's speed,
				// 80, 75 or 65 is added forward using the same distance bands.
				attractionMagnitude = -nearestPlayerBikeScript.thisBikeTransformForward * blackHoleAttractionMultiplier * attractionDampingFactor;

				if (playerForwardSpeed > 60f &&
				    bikeScript.GetForwardSpeed() < playerForwardSpeed*(0.97f))
				{
					if (bikeScript.nearestPlayerSqrDistance < (3f)*(3f))
					{
						// all good
					}
					else if (bikeScript.nearestPlayerSqrDistance < (8f)*(8f))
					{
						attractionMagnitude += bikeScript.thisBikeTransformForward * 80f;
					}
					else if (bikeScript.nearestPlayerSqrDistance < (12f)*(12f))
					{
						attractionMagnitude += bikeScript.thisBikeTransformForward * 75f;
					}
					else if (bikeScript.nearestPlayerSqrDistance < (25f)*(25f))
					{
						attractionMagnitude += bikeScript.thisBikeTransformForward * 65f;
					}
				}
				
				
			}

			// Removes the vertical part so the pull never lifts or presses the bike.
			attractionMagnitude.y = 0f;
			bikeScript.thisBikeRigidbody.AddForce(attractionMagnitude, ForceMode.Acceleration);
		
			
		}
	}

	/// <summary>
	/// Scans every player transform and keeps the smallest squared distance, starting from 1e9.
	/// With no players the bike script stays null, and the 60-unit check in
	/// magnetingPlayerAttraction rejects the 1e9 distance.
	/// </summary>
	public void getNearestPlayer() 
	{
		bikeScript.nearestPlayerSqrDistance = (1e9f);
		nearestPlayerBikeScript = null;
		
		foreach (var curPlayerTransform in AIGameController.AIGameControllerScript.playerTransforms)
		{
			float curPlayerSqrDistance = (curPlayerTransform.position - bikeScript.thisBikePosition).sqrMagnitude;
			if (bikeScript.nearestPlayerSqrDistance > curPlayerSqrDistance) 
			{
				bikeScript.nearestPlayerSqrDistance = curPlayerSqrDistance;
				nearestPlayerBikeScript = curPlayerTransform.GetComponent<BikeScript>();
			}
		}
		
		bikeScript.isWithin200UnitsOfPlayer = false;
		if (nearestPlayerBikeScript != null)
		{
			// A positive dot product means the player is ahead of this bike along the player's own
			// heading, so this bike is behind.
			float dotProduct = Vector3.Dot(nearestPlayerBikeScript.thisBikePosition - bikeScript.thisBikePosition, nearestPlayerBikeScript.thisBikeTransformForward);

			if (dotProduct > 0) 
			{
				isInFrontOfPlayer = false;
			}
			else if (dotProduct < 0) 
			{
				isInFrontOfPlayer = true;
			}
			
			if (bikeScript.nearestPlayerSqrDistance < (200f)*(200f))
			{
				bikeScript.isWithin200UnitsOfPlayer = true;
			}
		}
	}

	private void pushOffCloseBikes()
	{	
		// With no bikes in the trigger zone, all contact timers and push-off sums reset. With
		// bikes nearby but not touching, only the force sums reset, so the contact time is kept.
		if (aiBikeController.bikeOnBikeGameObjectTransformsInsideDistanceTriggerZone.Count == 0)
		{
			this.howLongHaveWeBeenCollidingWithAnotherBike = 0f;
			this.angleChangeTracker.timeSinceLastReset = 0f;
			this.angleChangeTracker.angularChangeOverTime = 0f;
			this.forceSumForBikePushoff = 0f;
			this.aiBikeController.forceSumForBikePushoffDuringFixedUpdate = 0f;
			return;
		}
		
		if (bikeScript.bikeTransformsWeAreCurrentlyCollidingWith.Count == 0)
		{
			this.forceSumForBikePushoff = 0f;
			this.aiBikeController.forceSumForBikePushoffDuringFixedUpdate = 0;
			return;
		}
		
		this.howLongHaveWeBeenCollidingWithAnotherBike += Time.deltaTime;
		
		// Only the first bike in contact is used.
		Transform bikeWeAreColldingWith = bikeScript.bikeTransformsWeAreCurrentlyCollidingWith[0];
		
		Vector3 bikeScriptRight = bikeScript.thisBikeTransformRight;
		Vector3 bikeScriptRightProjectedOntoWorldXZ = new Vector3(bikeScriptRight.x, 0f, bikeScriptRight.z).normalized;
		
		forceSumForBikePushoff = 0f;
		
		// After 0.8 seconds of contact, the bike brakes for 20 calls and pushes away from the
		// other bike. If the other bike is on the right (local x > 0) the sum is −25, which flips
		// the push direction to the left.
		if (this.howLongHaveWeBeenCollidingWithAnotherBike > 0.8f)
		{
			this.overrideFullBrakesAndNoGasForThisManyFixedUpdates = 20;
			if (transform.InverseTransformPoint(bikeWeAreColldingWith.position).x > 0f)
			{
				forceSumForBikePushoff += -25f;
			}
			else
			{
				forceSumForBikePushoff += 25f;
			}
			
			aiBikeController.forceSumForBikePushoffDuringFixedUpdate = forceSumForBikePushoff;
		}
		
		if(forceSumForBikePushoff != 0f)
		{
			if (forceSumForBikePushoff < 0f) bikeScriptRightProjectedOntoWorldXZ *= -1f;
			
			angleChangeTracker.angularChangeOverTime += Vector3.Angle(bikeScript.thisBikeTransformForward, rigidbodyLastForwardVector);
			angleChangeTracker.timeSinceLastReset += Time.deltaTime;
			
			// More than 7 degrees of summed turn in the window freezes yaw. Once the window resets
			// below 7, yaw is released again.
			if (thisBikeRigidbody.constraints == RigidbodyConstraints.None &&
			    7.0f < angleChangeTracker.angularChangeOverTime)
			{
				thisBikeRigidbody.constraints = RigidbodyConstraints.FreezeRotationY;
			}
			else if (thisBikeRigidbody.constraints == RigidbodyConstraints.FreezeRotationY &&
			         7.0f > angleChangeTracker.angularChangeOverTime &&
			         angleChangeTracker.timeSinceLastReset > 0)
			{
				thisBikeRigidbody.constraints = RigidbodyConstraints.None;
			}

			if (thisBikeRigidbody.constraints == RigidbodyConstraints.None)
			{
				// Pushes 2.5 units ahead of centre, so the 45 sideways acceleration also swings
				// the nose away. This applies only while yaw is free.
				thisBikeRigidbody.AddForceAtPosition(bikeScriptRightProjectedOntoWorldXZ * 45f, bikeScript.thisBikePosition + bikeScript.thisBikeTransformForward*2.5f, ForceMode.Acceleration);
				Debug.DrawRay(bikeScript.thisBikePosition + bikeScript.thisBikeTransformForward*2.5f, bikeScriptRightProjectedOntoWorldXZ*225, Color.yellow);
			}

			if (angleChangeTracker.timeSinceLastReset > 0.4f)
			{
				angleChangeTracker.timeSinceLastReset = 0;
				angleChangeTracker.angularChangeOverTime = 0;
			}
		}

	}
}
