/*
 * Decides each control update's steering, strafing and throttle for a bike and senses the
 * obstacles that feed that choice. UpdateBikeControls resets inputs and every per-source turn and
 * strafe value, re-searches the road after a large move, and runs driveOnPath. For non-player
 * bikes it then runs avoidObstacles (which first fills forwardRayCastResults through
 * detectObstacleCollisions), rubber-banding, separation, melee and unstick logic, and lets one
 * source win by priority before clamping and handing the result to BikeScriptAI and the input
 * controller. Many branches read toRightOfRoad, which updateBikeOnRoadLocation keeps current.
 */
using UnityEngine;

public partial class AIBikeController
{
    void detectObstacleCollisions()
    {
        // Cleared up front so a return without a forward hit leaves no stale time-to-collide.
        timeToCollide = 0f;

        forwardRayCastResults.nullifyHitInfos();

        // Perpendicular to the heading within the road plane; the side casts below are spaced
        // along it.
        leftVectorRelativeToBikeHeading =
            (Vector3.Cross(currentBikeHeading, roadNormal)).normalized;

        // Both capsule ends lie along the road normal, 100 units apart, so each cast sweeps a tall
        // column along directionTo4thRoadNodeAhead rather than a single sphere.
        Vector3 endOfRaytracePosition = currentPosition + (roadNormal * 100f);

        forwardRayCastResults.forwardHitInfo.hit = Physics.CapsuleCast(currentPosition,
                                                                    endOfRaytracePosition,
                                                                    bikeWidth * 1.5f,
                                                                    directionTo4thRoadNodeAhead,
                                                                    out forwardRayCastResults.forwardHitInfo.hitInfo,
                                                                    traceDistance,
                                                                    ObstacleLayer);

        // The side fans are only cast when the wide center cast hits; otherwise they stay as
        // nullifyHitInfos left them, and avoidObstacles does nothing because it also requires the
        // center hit.
        if (!forwardRayCastResults.forwardHitInfo.hit)
        {
            return;
        }

        // Slot 0 of the left array is the farthest cast, 18 bike widths out.
        Vector3 raytraceForwardLeftCenterPos = (currentPosition + (leftVectorRelativeToBikeHeading * bikeWidth * 18));
        endOfRaytracePosition = raytraceForwardLeftCenterPos + (roadNormal * 100);

        forwardRayCastResults.leftHitInfoArray[0].hit = Physics.CapsuleCast(raytraceForwardLeftCenterPos,
                                                                            endOfRaytracePosition,
                                                                            bikeWidth,
                                                                            directionTo4thRoadNodeAhead,
                                                                            out forwardRayCastResults.leftHitInfoArray[0].hitInfo,
                                                                            traceDistance,
                                                                            ObstacleLayer);

        // Slots 1 to 8 step inward by two bike widths each: with a bike width of 1, slot 1 sits 16
        // to the left and slot 8 sits 2 to the left, so index 8 is the nearest lane.
        var iterator = 1;
        var raytraceIterator = 8;
        Vector3 spaceBetweenRaytraces = leftVectorRelativeToBikeHeading * (bikeWidth * 2);

        for (; iterator != 9; iterator++)
        {
            raytraceForwardLeftCenterPos = currentPosition + (spaceBetweenRaytraces * raytraceIterator);
            endOfRaytracePosition = raytraceForwardLeftCenterPos + (roadNormal * 100);

            if (debugCollisions) { Debug.DrawRay(raytraceForwardLeftCenterPos, directionTo4thRoadNodeAhead * traceDistance, Color.cyan, ControlUpdateFrequencyInSeconds); }
            forwardRayCastResults.leftHitInfoArray[iterator].hit = Physics.CapsuleCast(raytraceForwardLeftCenterPos,
                                                                                       endOfRaytracePosition,
                                                                                       bikeWidth,
                                                                                       directionTo4thRoadNodeAhead,
                                                                                       out forwardRayCastResults.leftHitInfoArray[iterator].hitInfo,
                                                                                       traceDistance,
                                                                                       ObstacleLayer);
            raytraceIterator--;
        }

        // The right fan mirrors the layout: multipliers 9 down to 1 put slot 0 at 18 widths to the
        // right and slot 8 at 2, so both arrays need at least 9 entries and index 8 is nearest on
        // both sides.
        iterator = 0;
        raytraceIterator = 9;
        for (; iterator != 9; iterator++)
        {
            raytraceForwardLeftCenterPos = currentPosition + (-spaceBetweenRaytraces * raytraceIterator);
            endOfRaytracePosition = raytraceForwardLeftCenterPos + (roadNormal * 100);

            if (debugCollisions) { Debug.DrawRay(raytraceForwardLeftCenterPos, directionTo4thRoadNodeAhead * traceDistance, Color.yellow, ControlUpdateFrequencyInSeconds); }
            forwardRayCastResults.rightHitInfoArray[iterator].hit = Physics.CapsuleCast(raytraceForwardLeftCenterPos,
                                                                                        endOfRaytracePosition,
                                                                                        bikeWidth,
                                                                                        directionTo4thRoadNodeAhead,
                                                                                        out forwardRayCastResults.rightHitInfoArray[iterator].hitInfo,
                                                                                        traceDistance,
                                                                                        ObstacleLayer);
            raytraceIterator--;
        }
    }

    void updateBikeOnRoadLocation()
    {
        // Needs the behind and front road nodes from the latest road search; the method outputs
        // the unsigned distance and the direction back to the center.
        distanceFromCenterOfRoad = Pathfinding.Mathfx.getDistanceFromRoadCenter(roadNodeBehindBike, roadNodeInFrontOfBike, currentPosition, out directionToRoadCenter);

        // If the way back to the center points along the left vector, the bike is on the right of
        // center; the left vector's x and z are paired with the direction's own y.
        if (Vector3.Dot(new Vector3(leftVectorRelativeToNextRoadNode.x, directionToRoadCenter.y, leftVectorRelativeToNextRoadNode.z), directionToRoadCenter) > 0f)
        {
            toRightOfRoad = true;
        }
        else
        {
            toRightOfRoad = false;
        }
    }

    /// <summary>
    /// Gathers each distinct transform hit by the last capsule casts; the forward hit is added
    /// without a duplicate check, and the list is only appended to here.
    /// </summary>
    void buildIntersectedTransformList()
    {
        if (forwardRayCastResults.forwardHitInfo.hit)
        {
            raytracedPossibleCollisionTransforms.Add(forwardRayCastResults.forwardHitInfo.hitInfo.transform);
        }

        foreach (var leftHitInfo in forwardRayCastResults.leftHitInfoArray)
        {
            if (leftHitInfo.hit)
            {
                if (!raytracedPossibleCollisionTransforms.Contains(leftHitInfo.hitInfo.transform))
                {
                    raytracedPossibleCollisionTransforms.Add(leftHitInfo.hitInfo.transform);
                }
            }
        }

        foreach (var rightHitInfo in forwardRayCastResults.rightHitInfoArray)
        {
            if (rightHitInfo.hit)
            {
                if (!raytracedPossibleCollisionTransforms.Contains(rightHitInfo.hitInfo.transform))
                {
                    raytracedPossibleCollisionTransforms.Add(rightHitInfo.hitInfo.transform);
                }
            }
        }
    }

    /// <summary>
    /// Returns whether this bike is within 5.825 units of the obstructing car's lane, treating both
    /// offsets as distances from the road center: on the same side the car's lane offset is
    /// subtracted, on the other side it is added. With this bike 4 right of center, a car lane 3 to
    /// the right gives 1 (close) and a car lane 3 to the left gives 7 (not close).
    /// </summary>
    bool checkIfWeAreCloseToTheLaneOfObstructingVehicle(UnityCarAIControlScript carAIScript)
    {
        float distanceFromCenterOfSelfToLane = 0f;

        if (toRightOfRoad)
        {
            if (carAIScript.shouldDriveOnRightSideOfRoad == true)
            {
                distanceFromCenterOfSelfToLane = (distanceFromCenterOfRoad - carAIScript.absoluteValueOfLaneDistanceFromRoadCenter);
            }
            else
            {
                distanceFromCenterOfSelfToLane = (distanceFromCenterOfRoad + carAIScript.absoluteValueOfLaneDistanceFromRoadCenter);
            }
        }
        else
        {
            if (carAIScript.shouldDriveOnRightSideOfRoad == false)
            {
                distanceFromCenterOfSelfToLane = (distanceFromCenterOfRoad - carAIScript.absoluteValueOfLaneDistanceFromRoadCenter);
            }
            else
            {
                distanceFromCenterOfSelfToLane = (distanceFromCenterOfRoad + carAIScript.absoluteValueOfLaneDistanceFromRoadCenter);
            }
        }
        if ((distanceFromCenterOfSelfToLane < 5.825f) && (distanceFromCenterOfSelfToLane > -5.825f))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Sets turnAmountDueToObstacles from the capsule-cast fan: it finds the nearest free lane on
    /// either side, takes a signed base value from which slot was free, then scales it by the time
    /// to collision and clamps it. It leaves the value as UpdateBikeControls zeroed it when nothing
    /// is ahead, when the obstacle is a car keeping to its own lane away from this bike, or when no
    /// escape slot is found.
    /// </summary>
    void avoidObstacles()
    {
        // Casting first keeps the hit data read below from this update.
        detectObstacleCollisions();

        differenceOfHorizontalDirectionOfCarAndBiker = 0f;

        float bikeForwardSpeed = bikeScript.GetForwardSpeed();

        if (forwardRayCastResults.forwardHitInfo.hit)
        {
            // Only cars contribute their own motion; any other obstacle uses this bike's sideways
            // speed instead.
            Car obstaclesCarObject = forwardRayCastResults.forwardHitInfo.hitInfo.transform.GetComponent<Car>();

            bool headingTowardsCar = false;

            bikeVelocity = this.bikeTransform.rigidbody.velocity;

            if (obstaclesCarObject != null)
            {
                UnityCarAIControlScript carAIScriptObject = obstaclesCarObject.carAIScript;

                // A car that reports driving in its lane is ignored unless this bike is close to
                // that lane.
                if ((carAIScriptObject.amIDrivingInMyLane == true) && (!checkIfWeAreCloseToTheLaneOfObstructingVehicle(carAIScriptObject)))
                {
                    return;
                }

                // The car's velocity in this bike's local frame, negated, so its x measures how
                // the car drifts across this bike's path.
                differenceOfHorizontalDirectionOfCarAndBiker = -transform.InverseTransformDirection(carAIScriptObject.carRigidbody.velocity).x;
                headingTowardsCar = true;
            }
            else
            {
                differenceOfHorizontalDirectionOfCarAndBiker =
                                    transform.InverseTransformDirection(bikeVelocity).x;
            }
            distToCollider = 0f;
            distToCollider = forwardRayCastResults.forwardHitInfo.hitInfo.distance;

            // Scans slots 8 down to 0, nearest lanes first, on both sides at once;
            // numberIteratorsInDetectionLoop counts the slots tried and sets the size of the base
            // turn.
            var raytraceIterator = 8;
            int numberIteratorsInDetectionLoop = 1;

            bool foundEscapeRoute = false, isTheEscapeRouteClose = false;

            for (; ((!foundEscapeRoute) && (raytraceIterator != -1)); raytraceIterator--, numberIteratorsInDetectionLoop++)
            {
                if (!forwardRayCastResults.leftHitInfoArray[raytraceIterator].hit)
                {
                    // In a kicking zone with toRightOfRoad false and within 1.2 units of the
                    // driveable limit, a free left slot is not taken.
                    if ((isAIInKickingZone) && (!toRightOfRoad) && (maxDriveableRoadRadius < distanceFromCenterOfRoad + 1.2f))
                    {

                    }
                    else if (differenceOfHorizontalDirectionOfCarAndBiker < 7.25f)
                    {
                        // The base grows with each slot tried: the first gives -0.11, the third
                        // -0.33, the ninth -0.99.
                        turnAmountDueToObstacles = -0.33f * numberIteratorsInDetectionLoop * 0.33333333f;
                        foundEscapeRoute = true;
                    }
                    else if (raytraceIterator > 0)
                    {
                        // With large sideways motion a full-strength value is used instead when
                        // the right side is blocked at this slot and the next one out, or when the
                        // kicking-zone rule applies on the right; break ends the scan without
                        // advancing the counter.
                        if (((forwardRayCastResults.rightHitInfoArray[raytraceIterator - 1].hit) && (forwardRayCastResults.rightHitInfoArray[raytraceIterator].hit))
                            ||
                            ((isAIInKickingZone) && (toRightOfRoad) && (maxDriveableRoadRadius < distanceFromCenterOfRoad + 1.2f)))
                        {
                            turnAmountDueToObstacles = -0.9f;//90% turn to the right
                            isTheEscapeRouteClose = true;
                            foundEscapeRoute = true;
                            break;
                        }
                        else if ((!(isAIInKickingZone)) && (toRightOfRoad) && (maxDriveableRoadRadius < distanceFromCenterOfRoad + 1.2f))
                        {
                            turnAmountDueToObstacles = 0.9f;//90% turn to the left
                            foundEscapeRoute = true;
                            break;
                        }
                    }
                }

                // A free right slot is used only if the left did not settle this slot, except that
                // a positive sideways difference lets the right side take over a slot where both
                // sides are free.
                if (!forwardRayCastResults.rightHitInfoArray[raytraceIterator].hit)
                {
                    if (!foundEscapeRoute)
                    {
                        if ((isAIInKickingZone) && (toRightOfRoad) && (maxDriveableRoadRadius < distanceFromCenterOfRoad + 1.2f))
                        {

                        }
                        else if (differenceOfHorizontalDirectionOfCarAndBiker > -7.25f)
                        {
                            foundEscapeRoute = true;
                            // Mirror of the left base: positive, 0.11 per slot tried.
                            turnAmountDueToObstacles = 0.33f * numberIteratorsInDetectionLoop * 0.33333333f;
                        }
                        else if (raytraceIterator > 0)
                        {
                            if (((forwardRayCastResults.leftHitInfoArray[raytraceIterator - 1].hit) && (forwardRayCastResults.leftHitInfoArray[raytraceIterator].hit))
                                ||
                                ((isAIInKickingZone) && (!(toRightOfRoad)) && (maxDriveableRoadRadius < distanceFromCenterOfRoad + 1.2f)))
                            {
                                turnAmountDueToObstacles = 0.9f;//90% turn to the left
                                isTheEscapeRouteClose = true;
                                foundEscapeRoute = true;
                                break;
                            }
                            else if ((!(isAIInKickingZone)) && (!(toRightOfRoad)) && (maxDriveableRoadRadius < distanceFromCenterOfRoad + 1.2f))
                            {
                                turnAmountDueToObstacles = -0.9f;//90% turn to the right
                                foundEscapeRoute = true;
                            }
                        }
                    }
                    else if (foundEscapeRoute)
                    {
                        if (differenceOfHorizontalDirectionOfCarAndBiker > 0f)
                        {
                            if ((isAIInKickingZone) && (toRightOfRoad) && (maxDriveableRoadRadius < distanceFromCenterOfRoad + 1.2f))
                            {
                            }
                            else
                            {
                                foundEscapeRoute = true;
                                turnAmountDueToObstacles = 0.33f * numberIteratorsInDetectionLoop * 0.33333333f;
                            }
                        }
                    }
                }
            }

            // After a non-breaking match the loop still advances the counter once, so the object
            // counts as close when the escape slot was the second or later one tried, or the third
            // or later after a break.
            bool closeObject = false;

            if (foundEscapeRoute == true)
            {
                if (numberIteratorsInDetectionLoop > 2)
                {
                    closeObject = true;
                }

                bool carIsComingTowardsUs = false;
                if (headingTowardsCar)
                {
                    Transform targetCarTransform = obstaclesCarObject.thisCarTransform;

                    // The car is treated as oncoming when this bike lies within 70 degrees of the
                    // car's forward direction.
                    if (Vector3.Angle(targetCarTransform.forward, currentPosition - targetCarTransform.position) < 70f)
                    {
                        carIsComingTowardsUs = true;
                    }
                }

                float aITurningCoefficient = 1f;

                // gasPedal here still holds the previous update's throttle, because
                // UpdateBikeControls resets it to 1 only after this method returns; a boosted
                // throttle allows 30% larger turns.
                if (gasPedal > 1.05f)
                {
                    aITurningCoefficient = 1.3f;
                }

                // Oncoming cars use the closing speed and double the base: 20 units away at speeds
                // 15 and 25 gives 0.5 seconds, so a base of -0.33 becomes -1.32 before being
                // clamped to -0.4, or -0.6 when close.
                if (carIsComingTowardsUs == true)
                {
                    //modify turn value based on time to collide!

                    timeToCollide = distToCollider / (bikeForwardSpeed + obstaclesCarObject.rigidbody.velocity.magnitude);
                    turnAmountDueToObstacles = (turnAmountDueToObstacles * 2f) / timeToCollide;

                    if (isTheEscapeRouteClose || closeObject)
                    {
                        turnAmountDueToObstacles = Mathf.Clamp(turnAmountDueToObstacles, -0.6f * aITurningCoefficient, 0.6f * aITurningCoefficient);
                    }
                    else
                    {
                        turnAmountDueToObstacles = Mathf.Clamp(turnAmountDueToObstacles, -0.4f * aITurningCoefficient, 0.4f * aITurningCoefficient);
                    }
                }
                else
                {
                    // Other obstacles use only this bike's speed: 30 units at 15 gives 2 seconds,
                    // so -0.33 becomes -0.165, inside the 0.25 limit.
                    timeToCollide = distToCollider / bikeForwardSpeed;
                    turnAmountDueToObstacles = (turnAmountDueToObstacles / timeToCollide);

                    if (closeObject)
                    {
                        turnAmountDueToObstacles = Mathf.Clamp(turnAmountDueToObstacles, -0.4f * aITurningCoefficient, 0.4f * aITurningCoefficient);
                    }
                    else
                    {
                        turnAmountDueToObstacles = Mathf.Clamp(turnAmountDueToObstacles, -0.25f * aITurningCoefficient, 0.25f * aITurningCoefficient);
                    }

                }
            }
        }
    }

    /// <summary>
    /// Sets isAPlayerNearby when any transform in the trigger list carries a TAGPlayer component;
    /// destroyed entries evaluate false and are skipped.
    /// </summary>
    void checkIfAPlayerIsNearby()
    {
        isAPlayerNearby = false;
        foreach (Transform currentTransform in bikeOnBikeGameObjectTransformsInsideDistanceTriggerZone)
        {
            if ((currentTransform) && (currentTransform.GetComponent<TAGPlayer>() != null))
            {
                isAPlayerNearby = true;
                break;
            }
        }
    }

    /// <summary>
    /// Clears magnet flags on this bike and, through each transform's ActorReferencesScript, on the
    /// bike magneting it and on the bike it magnets.
    /// </summary>
    public void breakAllMagnetLinks()
    {
        this.isMagneting = false;
        this.isMagnetingATarget = false;
        this.WeAreTheTargetOfAMagnet = false;

        if (TransformThatIsMagnettingMe != null)
        {
            AIBikeController attachedAIBikeController = TransformThatIsMagnettingMe.GetComponent<ActorReferencesScript>().AIBikeControllerScript;
            attachedAIBikeController.isMagnetingATarget = false;
            attachedAIBikeController.targetTransformWeAreMagneting = null;
            attachedAIBikeController.isMagneting = false;
        }
        TransformThatIsMagnettingMe = null;

        if (targetTransformWeAreMagneting != null)
        {
            AIBikeController attachedAIBikeController = targetTransformWeAreMagneting.GetComponent<ActorReferencesScript>().AIBikeControllerScript;
            attachedAIBikeController.WeAreTheTargetOfAMagnet = false;
            attachedAIBikeController.isMagneting = false;
        }
        targetTransformWeAreMagneting = null;
        TransformThatIsMagnettingMe = null;
    }

    /// <summary>
    /// Runs one control update. Early exits leave inputs as they are, except that disabled controls
    /// zero the pedals and steering; every other path zeroes each per-source turn and strafe value
    /// before recomputing them.
    /// </summary>
    public void UpdateBikeControls()
    {
        // Reset first so every early return reports no obstacle.
        isAnObstacleInFrontOfUs = false;

        if (bikeTransform == null)
        {
            return;
        }

        if (typeOfAI == AIType.SitStillAI)
        {
            return;
        }
        if (typeOfAI == AIType.debugDriveForwardAI)
        {
            inputController.gasPedal = 0.7f;
            return;
        }

        if (bikeScript.bKnockedOffBike == true)
        {
            return;
        }

        // Weapon-choice presses are held for a single update: selectBestMeleeWeapon sets a press
        // and release pair, and the next AI update clears it here.
        if (isPlayer == false)
        {
            inputController.chooseWeaponLeftPressed = false;
            inputController.chooseWeaponLeftReleased = false;
            inputController.chooseWeaponUpPressed = false;
            inputController.chooseWeaponUpReleased = false;
            inputController.chooseWeaponRightPressed = false;
            inputController.chooseWeaponRightReleased = false;
            inputController.brakePedal = 0;
            this.isInMeleeCombat = false;
        }

        drivingOffRoad = bikeScript.bDrivingOnTerrain;

        if (!inputController.GetIfBikeControlsEnabled())
        {
            inputController.brakePedal = 0;
            inputController.gasPedal = 0;
            inputController.horizontal = 0;
            return;
        }

        // && binds tighter than ||, so a reselection also happens for any bike, player included,
        // whose current weapon is null.
        if ((isPlayer == false) && (meleeWeaponSelected == false) || weaponSelectionScript.GetCurrentSelectedWeapon() == null)
        {
            if (selectBestMeleeWeapon() == true)
            {
                meleeWeaponSelected = true;
            }
        }

        if (bikeScriptAI != null)
        {
            bikeScriptAI.turningFactorOneToNegativeOne = 0f;
            bikeScriptAI.strafingFactorOneToNegativeOne = 0f;
        }

        turnAmount = 0.0f;
        turnAmountDriveOnPath = 0.0f;
        turnAmountDueToObstacles = 0.0f;
        turnAmountMeleeCombatMethod = 0.0f;
        turnAmountMinDistMethod = 0.0f;
        turnAmountTouchingAnotherBiker = 0.0f;

        strafeAmount = 0.0f;
        strafeAmountDriveOnPath = 0.0f;
        strafeAmountDueToObstacles = 0.0f;
        strafeAmountMeleeCombatMethod = 0.0f;
        strafeAmountMinDistMethod = 0.0f;
        strafeAmountTouchingAnotherBiker = 0.0f;

        // Lets driveOnPath and the other steering code run the side traces at most once in this
        // update.
        didWeCheckWhetherThereAreObstaclesToOurRightAndLeftThisUpdate = false;

        // lastPosition and currentPosition are both set by the last road-node search, so this
        // fires when that search saw a move of over 100 units, and then re-searches all nodes.
        if((Vector3.Distance(lastPosition, currentPosition) > 100) && (roadGameObject != null))
        {
            findRoadNodesBetweenBikeAIPathfinding(true);
        }

        driveOnPath();

        turnAmountDriveOnPath = Mathf.Clamp(turnAmountDriveOnPath, -1f, 1f);

        // Obstacle avoidance has first say; only when its turn is within ±0.05 does path steering
        // take over, and strafe copies the chosen turn.
        if (isPlayer == false)
        {
            turnAmountDueToObstacles = 0.0f;
            currentSteeringAlgorithm = "Obstacles";
            avoidObstacles();

            // Baseline throttle; rubber-banding and separation below may replace it.
            gasPedal = 1f;

            turnAmount = turnAmountDueToObstacles;
            strafeAmount = turnAmountDueToObstacles;

            if ((turnAmountDueToObstacles < 0.05f) && (turnAmountDueToObstacles > -0.05f))
            {
                strafeAmount = turnAmountDriveOnPath;
                turnAmount = turnAmountDriveOnPath;
                currentSteeringAlgorithm = "道路驾驶";
            }
        }

        // amICloseToTheFinishLine here still holds the previous update's result, since it is
        // recomputed further down.
        if ((applyRubberbanding == true) && (isAIPlayer == false) && (!amICloseToTheFinishLine))
        {
            CalculateRubberBandingDueToPlayer();
        }

        if (isPlayer == false)
        {
            if ((separateFromOtherAIs == true) && (isAIPlayer == false))
            {
                KeepAIBikersSeparate();
            }

            // Melee, spacing and unstick logic run only for bikes in view of the camera or within
            // 200 units of the player.
            if ((bikeScript.isInViewOfCamera == true) || (bikeScript.isWithin200UnitsOfPlayer == true))
            {
                if (isAIPlayer == false)
                {

                    // enemy inside melee range, be a devil!
                    MeleeCombatEnemyPlayers();

                    // Melee wins when obstacles are quiet and melee wants to move or is in its
                    // sweet spot; turning still follows the path while strafing follows melee,
                    // unless the bike is past the driveable limit, where strafe also follows the
                    // path.
                    if ((turnAmountDueToObstacles < 0.05f) && (turnAmountDueToObstacles > -0.05f) &&
                        ((Mathf.Abs(strafeAmountMeleeCombatMethod) > 0.01f) ||
                         (Mathf.Abs(turnAmountMeleeCombatMethod) > 0.01f) ||
                         (inMeleeRangeSweetspot == true)))
                    {

                        turnAmount = turnAmountDriveOnPath;
                        strafeAmount = strafeAmountMeleeCombatMethod;

                        if (distanceFromCenterOfRoad > maxDriveableRoadRadius)
                        {
                            strafeAmount = turnAmountDriveOnPath;
                        }

                        currentSteeringAlgorithm = "近战攻击";

                        if (inMeleeRangeSweetspot == true)
                        {
                            currentSteeringAlgorithm = "近战攻击最佳时刻";
                        }
                    }
                    else if ((turnAmountDueToObstacles < 0.1f) && (turnAmountDueToObstacles > -0.1f) &&
                         ((turnAmountMinDistMethod > 0.05f) || (turnAmountMinDistMethod < -0.05f))
                         && ((turnAmountDriveOnPath < 1f) && (turnAmountDriveOnPath > -1f)) &&
                         ((turnAmountMinDistMethod * turnAmountDriveOnPath <= 0) || (Mathf.Abs(turnAmountMinDistMethod) >= Mathf.Abs(turnAmountDriveOnPath)))
                         )
                    {
                        // Spacing wins when obstacles are small, the path turn is not saturated,
                        // and spacing either opposes the path turn or is at least as strong: path
                        // 0.3 with spacing -0.2 selects spacing, path 0.3 with spacing 0.2 keeps
                        // the path.
                        turnAmount = turnAmountMinDistMethod;
                        strafeAmount = turnAmountMinDistMethod;
                        currentSteeringAlgorithm = "保持距离";
                    }

                    // Unsticking from a touching bike overrides every other source whenever it
                    // produced a non-zero turn.
                    AiIsTouchingAnotherBikeHelpHimGetFree();

                    if (turnAmountTouchingAnotherBiker != 0f)
                    {
                        turnAmount = turnAmountTouchingAnotherBiker;
                        strafeAmount = strafeAmountTouchingAnotherBiker;
                        currentSteeringAlgorithm = "接触另一辆赛车";
                    }
                }
            }

            turnAmount = Mathf.Clamp(turnAmount, -1f, 1f);
            strafeAmount = Mathf.Clamp(strafeAmount, -1f, 1f);

            bikeScriptAI.turningFactorOneToNegativeOne = turnAmount;
            bikeScriptAI.strafingFactorOneToNegativeOne = strafeAmount;

            // Turns sharper than 0.5 apply the brake, except while unsticking.
            if (((turnAmount > 0.5f) || (turnAmount < -0.5f)) && (turnAmountTouchingAnotherBiker == 0f))
            {
                inputController.brakePedal = 0.8f;
            }

            if ((currentSteeringAlgorithm == "近战攻击") ||
                    (currentSteeringAlgorithm == "近战攻击最佳时刻"))
            {
                this.isInMeleeCombat = true;
            }

            // The squared distance is compared against 250 squared, so within 250 units of the
            // finish any throttle boost is capped at 1.
            FinishLineRaceScript finishLine = AIGameController.AIGameControllerScript.finishLineRaceScript;
            amICloseToTheFinishLine = false;

            if (finishLine != null)
            {
                if ((finishLine.transform.position - currentPosition).sqrMagnitude < (250f * 250f))
                {
                    amICloseToTheFinishLine = true;
                    if (gasPedal > 1f)
                    {
                        gasPedal = 1f;
                    }
                }
            }

            inputController.gasPedal = gasPedal;

            // Below a forward speed of 5 any brake set above is released.
            if (this.bikeScript.GetForwardSpeed() < 5f)
            {
                inputController.brakePedal = 0f;
            }
        }

        lastTurnAmount = turnAmount;

        lastStrafeAmount = strafeAmount;

        if (forwardRayCastResults.forwardHitInfo.hit == true)
        {
            isAnObstacleInFrontOfUs = true;
        }
    }

    /// <summary>
    /// Steers away from a bike it is colliding with, using the sign of the push-off force summed in
    /// FixedUpdate: positive gives 0.25 and negative -0.25, for both turn and strafe, with the
    /// brake released.
    /// </summary>
    private void AiIsTouchingAnotherBikeHelpHimGetFree()
    {
        turnAmountTouchingAnotherBiker = 0f;
        if (bikeScript.bikeTransformsWeAreCurrentlyCollidingWith.Count != 0)
        {//if we are touching/colliding with a bike play with the steering controls so that we can free ourselves
            if (forceSumForBikePushoffDuringFixedUpdate > 0f)
            {//turn to the left
                turnAmountTouchingAnotherBiker = 0.25f;
                strafeAmountTouchingAnotherBiker = 0.25f;
                this.inputController.brakePedal = 0f;
            }
            else if (forceSumForBikePushoffDuringFixedUpdate < 0f)
            {//turn to the right
                turnAmountTouchingAnotherBiker = -0.25f;
                strafeAmountTouchingAnotherBiker = -0.25f;
                this.inputController.brakePedal = 0f;
            }
            else
            {
                // Zero force still yields a non-zero turn, so UpdateBikeControls applies this
                // override; strafe keeps the 0 it was reset to.
                turnAmountTouchingAnotherBiker = 0.001f;
                this.inputController.brakePedal = 0f;
            }
        }
    }

    /// <summary>
    /// Shows the chosen steering source and the rubber-banding text above the bike;
    /// textMeshToShowAIState exists only if Awake created it, which happens under the same debug
    /// flag.
    /// </summary>
    void UpdateBikeAIDebugTextMesh()
    {
        if (SceneControllerScript.sceneControllerScript.showAIStatesDEBUG)
        {
            if (textMeshToShowAIState.GetComponent<MeshRenderer>().enabled == false)
            {
                textMeshToShowAIState.GetComponent<MeshRenderer>().enabled = true;
            }

            textMeshToShowAIState.text = currentSteeringAlgorithm;
            textMeshToShowAIState.text = textMeshToShowAIState.text + "\n" + rubberBandingDebugText;
        }
    }
}
