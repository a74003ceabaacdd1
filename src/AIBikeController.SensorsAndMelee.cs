/*
 * Holds the controller's steering, sensing and magnet fields, and implements the sensing and
 * lateral-spacing logic that UpdateBikeControls draws on. Trigger callbacks track which transforms
 * are inside the bike's distance trigger; MeleeCombatEnemyPlayers reads that list to pick an enemy
 * and compute a melee strafe. GetSensoryArrayFrontOfBike fills sensoryForwardRayCastResults with a
 * fan of rays along the road, and GetHorizontalObstaclesAndBikesAndPlayers traces sideways from
 * the bike's front and back. KeepMinimumDistanceFromOtherAI combines both into
 * turnAmountMinDistMethod. Raycast hits whose root is this bike's root are skipped throughout.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class AIBikeController
{
    /// <summary>
    /// Copied from AIGameController in setupBikeAI and used here as the lifetime of debug rays.
    /// </summary>
    public float ControlUpdateFrequencyInSeconds;

    /// <summary>
    /// Each steering source writes its own turn and strafe pair; UpdateBikeControls picks one pair
    /// per update, and the last-prefixed fields keep the previous result.
    /// </summary>
    public float strafeAmount;
    public float turnAmount;
    public float turnAmountTouchingAnotherBiker;
    private float turnAmountMinDistMethod;
    private float turnAmountMeleeCombatMethod;
    public float turnAmountDueToObstacles;
    public float turnAmountDriveOnPath;
    private float lastTurnAmount;
    public float strafeAmountTouchingAnotherBiker;
    private float strafeAmountMinDistMethod;
    private float strafeAmountMeleeCombatMethod;
    public float strafeAmountDueToObstacles;
    public float strafeAmountDriveOnPath;
    private float lastStrafeAmount;

    private bool inMeleeRangeSweetspot = false;

    private float lookAheadCoefficient;

    /// <summary>
    /// Throttle set by rubber-banding and separation and written to the input controller on each AI
    /// update; values above 1 are boosts.
    /// </summary>
    float gasPedal;

    public bool isPlayer;

    /// <summary>
    /// Filled by the trigger callbacks; it may hold duplicates and destroyed transforms, and
    /// MeleeCombatEnemyPlayers removes the destroyed ones.
    /// </summary>
    [HideInInspector]
    public List<Transform> bikeOnBikeGameObjectTransformsInsideDistanceTriggerZone;

    public LayerMask ObstacleAndMeleeAndShootableLayers;
    public LayerMask ObstacleLayer;
    RaycastHit leftRelativeToRoadRayCastResultsFront;
    RaycastHit leftRelativeToRoadRayCastResultsBack;
    RaycastHit rightRelativeToRoadRayCastResultsFront;
    RaycastHit rightRelativeToRoadRayCastResultsBack;

    /// <summary>
    /// 0 means no side hit; otherwise the nearer of the front and back traces on that side.
    /// </summary>
    float leftRelativeToRoadTraceDistance = 0f;
    float rightRelativeToRoadTraceDistance = 0f;
    bool leftRelativeToRoadWasHit = false;
    bool rightRelativeToRoadWasHit = false;
    RaycastHit leftRelativeToRoadHitRayCastResult;
    RaycastHit rightRelativeToRoadHitRayCastResult;

    /// <summary>
    /// Reallocated with 9 entries on each forward sensing pass; index 0 is the ray nearest the
    /// bike.
    /// </summary>
    public bool[] forwardLeftSensory;
    public bool[] forwardRightSensory;
    public bool forwardSensory = false;
    float forwardRaytraceSpacing;

    public bool debugForwardSensory = false;
    bool playerBikeToRight = false;
    bool playerBikeToLeft = false;
    public bool applyRubberbanding = false;

    public string currentSteeringAlgorithm;
    /// <summary>
    /// isMagneting marks that a magnet throttle rule applied this update; the next four fields
    /// record a pairing on each bike.
    /// </summary>
    public bool isMagneting;
    public bool isMagnetingATarget = false;
    public bool WeAreTheTargetOfAMagnet = false;
    public Transform targetTransformWeAreMagneting = null;
    public Transform TransformThatIsMagnettingMe = null;
    /// <summary>
    /// Reset each update so the side traces run at most once per update.
    /// </summary>
    bool didWeCheckWhetherThereAreObstaclesToOurRightAndLeftThisUpdate = false;
    /// <summary>
    /// Two thirds of roadRadius, set in setupBikeAI; past it, several steering sources stop pushing
    /// further out.
    /// </summary>
    public float maxDriveableRoadRadius;

    /// <summary>
    /// Built on each road search from the bike's local normal with z dropped, turned into world
    /// space.
    /// </summary>
    Vector3 roadNormal;
    Vector3 leftVectorRelativeToBikeHeading;
    public float traceDistance;

    Vector3 directionToNextRoadNode;
    /// <summary>
    /// Points from the road node behind the bike to the third node after the one in front; the
    /// capsule casts sweep along it.
    /// </summary>
    Vector3 directionTo4thRoadNodeAhead;

    public float timeToCollide;
    public Vector3 bikeVelocity;
    float distToCollider;

    public Vector3 directionToRoadCenter;
    public float distanceFromCenterOfRoad;
    public bool toRightOfRoad;
    [HideInInspector]
    public bool isAPlayerNearby = false;
    public bool isInMeleeCombat = false;
    public Transform targetOfMeleeCombat;
    public bool isAnObstacleInFrontOfUs;
    public bool amICloseToTheFinishLine = false;
    /// <summary>
    /// Its sign picks the unstick direction in AiIsTouchingAnotherBikeHelpHimGetFree.
    /// </summary>
    public float forceSumForBikePushoffDuringFixedUpdate;

    public Vector3 leftVectorRelativeToNextRoadNode;

    public List<Transform> raytracedPossibleCollisionTransforms;

    float differenceOfHorizontalDirectionOfCarAndBiker = 0f;
    bool wereWeAvoidingObstaclesLastFrame = false;
    public bool debugCollisions = false;
    bool drawDebugTrackSpheres = false;
    string rubberBandingDebugText;

    /// <summary>
    /// Every collider entering the trigger is added, so repeated entries produce duplicates; exit
    /// removes one occurrence. The list is allocated in setupBikeAI.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        bikeOnBikeGameObjectTransformsInsideDistanceTriggerZone.Add(other.transform);

        return;
    }

    void OnTriggerExit(Collider other)
    {
        bikeOnBikeGameObjectTransformsInsideDistanceTriggerZone.Remove(other.transform);

        return;
    }

    void SensoryArray()
    {
        GetSensoryArrayFrontOfBike();
    }

    /// <summary>
    /// Casts one ray along directionToNextRoadNode plus parallel fans to the left and right, and
    /// records per ray the first hit whose root is not this bike's root.
    /// </summary>
    void GetSensoryArrayFrontOfBike()
    {
        sensoryForwardRayCastResults.nullifyHitInfos();

        leftVectorRelativeToBikeHeading =
            (Vector3.Cross(currentBikeHeading, roadNormal)).normalized;

        forwardLeftSensory = new bool[9];
        forwardRightSensory = new bool[9];
        forwardSensory = false;

        RaycastHit[] hitInfoArray;
        Transform rootBikeTransform = this.transform.root;

        //Logic to determine the distance between the many forward sensory raytaces to the left and right of bike.
        forwardRaytraceSpacing = bikeWidth * 0.4f;

        hitInfoArray = Physics.RaycastAll(currentPosition, directionToNextRoadNode, traceDistance, ObstacleAndMeleeAndShootableLayers);

        sensoryForwardRayCastResults.forwardHitInfo.hit = false;

        foreach (var hitInfo in hitInfoArray)
        {
            if (hitInfo.collider.transform.root != rootBikeTransform)
            {
                sensoryForwardRayCastResults.forwardHitInfo.hit = true;
                sensoryForwardRayCastResults.forwardHitInfo.hitInfo = hitInfo;
                forwardSensory = true;
                break;
            }
        }

        if (debugForwardSensory)
        {
            Debug.DrawRay(currentPosition, (directionToNextRoadNode * traceDistance), Color.red, ControlUpdateFrequencyInSeconds);
        }

        Vector3 currentEndpoint;

        for (int iterator = 0; iterator != sensoryForwardRayCastResults.leftHitInfoArray.Length; iterator++)
        {
            // Ray i starts (i + 1)·0.4 bike widths out, so with a width of 1 the nine left rays
            // start at 0.4 to 3.6; unlike the capsule fan, index 0 is the nearest. The loop bound
            // comes from the result arrays while the bool arrays have 9 entries, so the result
            // arrays must not be longer than 9.
            currentEndpoint = (currentPosition + (leftVectorRelativeToBikeHeading * forwardRaytraceSpacing * (iterator + 1)));

            if (debugForwardSensory)
            {
                Debug.DrawRay(currentEndpoint, (directionToNextRoadNode * traceDistance), Color.cyan, ControlUpdateFrequencyInSeconds);
            }

            hitInfoArray = Physics.RaycastAll(currentEndpoint, directionToNextRoadNode, traceDistance, ObstacleAndMeleeAndShootableLayers);

            // Cleared before each cast so a slot with no valid hit stays false.
            sensoryForwardRayCastResults.leftHitInfoArray[iterator].hit = false;

            foreach (var hitInfo in hitInfoArray)
            {
                if (hitInfo.collider.transform.root != rootBikeTransform)
                {
                    forwardLeftSensory[iterator] = true;
                    sensoryForwardRayCastResults.leftHitInfoArray[iterator].hit = true;
                    sensoryForwardRayCastResults.leftHitInfoArray[iterator].hitInfo = hitInfo;
                    break;
                }
            }
        }

        for (int iterator = 0; iterator != sensoryForwardRayCastResults.rightHitInfoArray.Length; iterator++)
        {
            currentEndpoint = (currentPosition + (-leftVectorRelativeToBikeHeading * forwardRaytraceSpacing * (iterator + 1)));

            if (debugForwardSensory)
            {
                Debug.DrawRay(currentEndpoint, (directionToNextRoadNode * traceDistance), Color.grey, ControlUpdateFrequencyInSeconds);
            }

            hitInfoArray = Physics.RaycastAll(currentEndpoint, directionToNextRoadNode, traceDistance, ObstacleAndMeleeAndShootableLayers);

            sensoryForwardRayCastResults.rightHitInfoArray[iterator].hit = false;

            foreach (var hitInfo in hitInfoArray)
            {
                if (hitInfo.collider.transform.root != rootBikeTransform)
                {
                    forwardRightSensory[iterator] = true;
                    sensoryForwardRayCastResults.rightHitInfoArray[iterator].hit = true;
                    sensoryForwardRayCastResults.rightHitInfoArray[iterator].hitInfo = hitInfo;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Traces sideways across the road from half a bike length ahead of and behind the center, on
    /// both sides, and keeps per side whether anything was hit and the nearer distance: with a
    /// front hit at 2.5 and a back hit at 1.8, the left distance becomes 1.8.
    /// </summary>
    void GetHorizontalObstaclesAndBikesAndPlayers()
    {
        // Set first so callers skip repeating this in the same update.
        didWeCheckWhetherThereAreObstaclesToOurRightAndLeftThisUpdate = true;
        leftRelativeToRoadTraceDistance = 0f;
        rightRelativeToRoadTraceDistance = 0f;
        leftRelativeToRoadWasHit = false;
        rightRelativeToRoadWasHit = false;
        bool bikeLeftBehind = false, bikeRightBehind = false;

        RaycastHit[] hits;

        hits = Physics.RaycastAll((currentPosition + (transform.forward * bikeLength * 0.5f)), leftVectorRelativeToNextRoadNode.normalized, traceDistance, ObstacleAndMeleeAndShootableLayers);
        Debug.DrawRay((currentPosition + (transform.forward * bikeLength * 0.5f)), (leftVectorRelativeToNextRoadNode.normalized * traceDistance), Color.green, ControlUpdateFrequencyInSeconds);

        foreach (RaycastHit hit in hits)
        {
            if (hit.collider.transform.root != transform.root)
            {
                leftRelativeToRoadWasHit = true;
                leftRelativeToRoadRayCastResultsFront = hit;
                break;
            }
        }

        if (leftRelativeToRoadWasHit)
        {
            leftRelativeToRoadTraceDistance = leftRelativeToRoadRayCastResultsFront.distance;
            leftRelativeToRoadHitRayCastResult = leftRelativeToRoadRayCastResultsFront;
        }

        hits = Physics.RaycastAll((currentPosition - (transform.forward * bikeLength * 0.5f)), leftVectorRelativeToNextRoadNode.normalized, traceDistance, ObstacleAndMeleeAndShootableLayers);
        Debug.DrawRay((currentPosition - (transform.forward * bikeLength * 0.5f)), (leftVectorRelativeToNextRoadNode.normalized * traceDistance), Color.blue, ControlUpdateFrequencyInSeconds);

        foreach (RaycastHit hit in hits)
        {
            if (hit.collider.transform.root != transform.root)
            {
                bikeLeftBehind = true;
                leftRelativeToRoadWasHit = true;
                leftRelativeToRoadRayCastResultsBack = hit;
                break;
            }
        }

        if (bikeLeftBehind)
        {
            // A zero distance means the front trace found nothing, so the back hit is taken as it
            // is.
            if (leftRelativeToRoadTraceDistance > leftRelativeToRoadRayCastResultsBack.distance || leftRelativeToRoadTraceDistance == 0f)
            {
                leftRelativeToRoadTraceDistance = leftRelativeToRoadRayCastResultsBack.distance;
                leftRelativeToRoadHitRayCastResult = leftRelativeToRoadRayCastResultsBack;
            }
        }

        hits = Physics.RaycastAll((currentPosition + (transform.forward * bikeLength * 0.5f)), -leftVectorRelativeToNextRoadNode.normalized, traceDistance, ObstacleAndMeleeAndShootableLayers);
        Debug.DrawRay((currentPosition + (transform.forward * bikeLength * 0.5f)), -(leftVectorRelativeToNextRoadNode.normalized * traceDistance), Color.red, ControlUpdateFrequencyInSeconds);

        foreach (RaycastHit hit in hits)
        {
            if (hit.collider.transform.root != transform.root)
            {
                rightRelativeToRoadWasHit = true;
                rightRelativeToRoadRayCastResultsFront = hit;
                break;
            }
        }
        if (rightRelativeToRoadWasHit)
        {
            rightRelativeToRoadTraceDistance = rightRelativeToRoadRayCastResultsFront.distance;
            rightRelativeToRoadHitRayCastResult = rightRelativeToRoadRayCastResultsFront;
        }

        hits = Physics.RaycastAll((currentPosition - (transform.forward * bikeLength * 0.5f)), -leftVectorRelativeToNextRoadNode.normalized, traceDistance, ObstacleAndMeleeAndShootableLayers);
        Debug.DrawRay((currentPosition - (transform.forward * bikeLength * 0.5f)), -(leftVectorRelativeToNextRoadNode.normalized * traceDistance), Color.black, ControlUpdateFrequencyInSeconds);

        foreach (RaycastHit hit in hits)
        {
            if (hit.collider.transform.root != transform.root)
            {
                rightRelativeToRoadWasHit = true;
                bikeRightBehind = true;
                rightRelativeToRoadRayCastResultsBack = hit;
                break;
            }
        }

        if (bikeRightBehind)
        {
            if (rightRelativeToRoadTraceDistance > rightRelativeToRoadRayCastResultsBack.distance || rightRelativeToRoadTraceDistance == 0f)
            {
                rightRelativeToRoadTraceDistance = rightRelativeToRoadRayCastResultsBack.distance;
                rightRelativeToRoadHitRayCastResult = rightRelativeToRoadRayCastResultsBack;
            }
        }
    }

    /// <summary>
    /// Returns the first index whose ray hit something closer than distance, or 9999 when none did;
    /// callers must check for 9999 before indexing.
    /// </summary>
    int getClosestBlockedRaycastAtDistance(hitInfoResult[] listOfRaycasts, float distance)
    {
        for (int i = 0; i != (listOfRaycasts.Length); i++)
        {
            if (listOfRaycasts[i].hit && (listOfRaycasts[i].hitInfo.distance < distance))
            {
                return i;
            }
        }

        return 9999;
    }

    /// <summary>
    /// Returns the first index whose ray is free or hit beyond distance, or 9999 when every ray is
    /// blocked closer.
    /// </summary>
    int getClosestEmptyForwardRaycastAtDistance(hitInfoResult[] listOfRaycasts, float distance)
    {
        for (int i = 0; i != (listOfRaycasts.Length); i++)
        {
            if (listOfRaycasts[i].hit == false)
            {
                return i;
            }
            else if (listOfRaycasts[i].hitInfo.distance > distance)
            {
                return i;
            }
        }

        return 9999;
    }

    /// <summary>
    /// Picks an enemy from the trigger list and sets strafeAmountMeleeCombatMethod to hold it at
    /// attack range, setting inMeleeRangeSweetspot when it is in range. Attack inputs are cleared
    /// first, and nothing more happens unless this bike is magneting, has a melee weapon and has
    /// something in its trigger.
    /// </summary>
    void MeleeCombatEnemyPlayers()
    {
        targetOfMeleeCombat = null;
        inputController.kickPressed = false;
        inputController.rightAttackPressed = false;
        inputController.leftAttackPressed = false;

        playerBikeToRight = false;
        playerBikeToLeft = false;

        inMeleeRangeSweetspot = false;
        bikeScriptAI.doubleTurnSpeed = false;

        if (!isMagnetingATarget)
        {
            return;
        }

        if (bestMeleeWeapon == null)
        {
            return;
        }

        if (bikeOnBikeGameObjectTransformsInsideDistanceTriggerZone.Count == 0)
        {
            return;
        }

        float strafeRangeCenterWeTryToMaintain = bikeWidth * 0.5f;
        float meleeAttackMaximumRange = 0f;
        float meleeAttackMinimumRange = 0f;

        // A pushing AI works between 1 and 2 with the default kickRange of 2; an attacking AI from
        // a fifth of the weapon range up to the full range. Other types keep both at 0, so any
        // positive gap counts as out of range.
        if (pushingAI)
        {
            meleeAttackMaximumRange = kickRange;
            meleeAttackMinimumRange = kickRange * 0.5f;
        }
        else if (typeOfAI == AIType.AttackingAI)
        {
            meleeAttackMaximumRange = bestMeleeWeapon.weaponRange;
            meleeAttackMinimumRange = bestMeleeWeapon.weaponRange * 0.2f;
        }

        for (int i = 0; i < bikeOnBikeGameObjectTransformsInsideDistanceTriggerZone.Count; i++)
        {
            Transform transformOfBikeInZone = bikeOnBikeGameObjectTransformsInsideDistanceTriggerZone[i];

            // Destroyed entries are removed in place and the index is stepped back so the next
            // entry is not skipped.
            if (transformOfBikeInZone == null)
            {
                bikeOnBikeGameObjectTransformsInsideDistanceTriggerZone.RemoveAt(i);
                i--;
                continue;
            }

            float teamIDOfBikeInZone = 0;
            ActorReferencesScript actorReferences = transformOfBikeInZone.GetComponent<ActorReferencesScript>();
            if (actorReferences != null)
            {
                teamIDOfBikeInZone = actorReferences.AIBikeControllerScript.AITeam;
            }
            else
            {
                continue;
            }

            // Every enemy in the list is processed in turn, so the last one, not the nearest,
            // decides the final strafe; team 999 is skipped as well as this bike's own team.
            if ((teamIDOfBikeInZone != this.AITeam) && (teamIDOfBikeInZone != 999))
            {
                targetOfMeleeCombat = transformOfBikeInZone;

                float distance;
                // On the driveable road the side comes from the enemy's local x; beyond it, from
                // the projection onto the direction to the road center, read through
                // toRightOfRoad.
                if (distanceFromCenterOfRoad < maxDriveableRoadRadius)
                {
                    distance = this.bikeScript.thisBikeTransform.InverseTransformDirection(transformOfBikeInZone.position - currentPosition).x;

                    if (distance > 0)
                    {
                        playerBikeToRight = true;
                    }
                    else
                    {
                        playerBikeToLeft = true;
                    }
                }
                else
                {
                    distance = Vector3.Dot(transformOfBikeInZone.position - currentPosition, directionToRoadCenter);

                    if (toRightOfRoad)
                    {
                        if (distance > 0)
                        {
                            playerBikeToLeft = true;
                        }
                        else
                        {
                            playerBikeToRight = true;
                        }
                    }
                    else
                    {
                        if (distance > 0)
                        {
                            playerBikeToRight = true;
                        }
                        else
                        {
                            playerBikeToLeft = true;
                        }
                    }
                }

                Debug.DrawRay(currentPosition, (directionToRoadCenter.normalized * distance), Color.gray, 0.05f);

                // The gap is measured from the bike's side rather than its center and is never
                // negative: a lateral offset of 4 with a half width of 0.5 gives 3.5.
                distance = Mathf.Clamp((Mathf.Abs(distance) - strafeRangeCenterWeTryToMaintain), 0f, 999f);

                // Too close: a strafe of 0.05, negative when the enemy is to the right.
                if (distance < meleeAttackMinimumRange)
                {
                    strafeAmountMeleeCombatMethod = 0.05f;

                    if (playerBikeToRight == true)
                    {
                        strafeAmountMeleeCombatMethod = -strafeAmountMeleeCombatMethod;
                    }
                }
                else if (distance > meleeAttackMaximumRange)
                {
                    // Too far: 0.3, raised to 0.4 past 10 and 0.5 past 13, negative when the enemy
                    // is to the left, so the sign is opposite to the too-close case; with a weapon
                    // range of 3, a gap of 3.5 gives 0.3.
                    strafeAmountMeleeCombatMethod = 0.3f;

                    if (distance > 13f)
                    {
                        strafeAmountMeleeCombatMethod = 0.5f;
                    }
                    else if (distance > 10f)
                    {
                        strafeAmountMeleeCombatMethod = 0.4f;

                    }

                    if (playerBikeToLeft == true)
                    {
                        strafeAmountMeleeCombatMethod = -strafeAmountMeleeCombatMethod;
                    }
                }
                else
                {
                    // In range: only sideways drift beyond ±0.07 is countered, with a 0.1 strafe
                    // of the opposite sign.
                    inMeleeRangeSweetspot = true;

                    float bikeHorVelocity = bikeScript.horizontalSpeedInFixedUpdate;
                    if (bikeHorVelocity > 0.07f)
                    {
                        strafeAmountMeleeCombatMethod = -0.1f;
                    }
                    else if (bikeHorVelocity < -0.07f)
                    {
                        strafeAmountMeleeCombatMethod = 0.1f;
                    }
                }
            }
        }

        // A positive strafe is cancelled when the bike is past the driveable limit on the right of
        // center, a negative one when past it on the left, and the sweet-spot flag is dropped with
        // it.
        if (strafeAmountMeleeCombatMethod > 0f)
        {
            if ((toRightOfRoad) && (distanceFromCenterOfRoad > maxDriveableRoadRadius))
            {
                turnAmountMeleeCombatMethod = 0f;
                strafeAmountMeleeCombatMethod = 0f;
                inMeleeRangeSweetspot = false;
            }
        }
        else if (strafeAmountMeleeCombatMethod < 0f)
        {
            if ((!toRightOfRoad) && (distanceFromCenterOfRoad > maxDriveableRoadRadius))
            {
                turnAmountMeleeCombatMethod = 0f;
                strafeAmountMeleeCombatMethod = 0f;
                inMeleeRangeSweetspot = false;
            }
        }
    }

    /// <summary>
    /// Builds turnAmountMinDistMethod to keep space from riders that are not players, using the
    /// side traces and the forward sensing fan; it returns 0 when the trigger list is empty.
    /// </summary>
    void KeepMinimumDistanceFromOtherAI()
    {
        if (!didWeCheckWhetherThereAreObstaclesToOurRightAndLeftThisUpdate)
        {
            GetHorizontalObstaclesAndBikesAndPlayers();
        }

        turnAmountMinDistMethod = 0f;
        float MaxDistanceToStartDrivingInSameLaneAsSlowerAI = 10;

        if (bikeOnBikeGameObjectTransformsInsideDistanceTriggerZone.Count == 0)
        {
            return;
        }
        // Side pushes scale with how far inside HorizontalSpaceToKeepBetweenAI the hit is: with a
        // spacing of 3 and a hit at 1, 0.45·2/3 = 0.3.
        if ((leftRelativeToRoadWasHit) && (leftRelativeToRoadTraceDistance < HorizontalSpaceToKeepBetweenAI) && (leftRelativeToRoadHitRayCastResult.collider.transform.root.GetComponent<TAGPlayer>() == null))
        {
            turnAmountMinDistMethod +=
                    0.45f * ((HorizontalSpaceToKeepBetweenAI - leftRelativeToRoadTraceDistance) / HorizontalSpaceToKeepBetweenAI);
        }
        if ((rightRelativeToRoadWasHit) && (rightRelativeToRoadTraceDistance < HorizontalSpaceToKeepBetweenAI) && (rightRelativeToRoadHitRayCastResult.collider.transform.root.GetComponent<TAGPlayer>() == null))
        {
            turnAmountMinDistMethod -=
                0.45f * ((HorizontalSpaceToKeepBetweenAI - rightRelativeToRoadTraceDistance) / HorizontalSpaceToKeepBetweenAI);
        }

        if ((sensoryForwardRayCastResults.forwardHitInfo.hit) && (sensoryForwardRayCastResults.forwardHitInfo.hitInfo.collider.transform.root.GetComponent<TAGPlayer>() == null))
        {
            // Blocked ahead within 10 units: a free nearest left ray lowers the value by 0.45;
            // otherwise it rises by 0.45 when the left side's first free ray lies farther out than
            // the right side's, and falls by 0.45 if not.
            if (sensoryForwardRayCastResults.forwardHitInfo.hitInfo.distance < MaxDistanceToStartDrivingInSameLaneAsSlowerAI)
            {
                int emptyRaycast = getClosestEmptyForwardRaycastAtDistance(sensoryForwardRayCastResults.leftHitInfoArray, MaxDistanceToStartDrivingInSameLaneAsSlowerAI);
                if (emptyRaycast == 0)
                {
                    turnAmountMinDistMethod -= 0.45f;
                }
                else
                {
                    int emptyRaycastRight = getClosestEmptyForwardRaycastAtDistance(sensoryForwardRayCastResults.rightHitInfoArray, MaxDistanceToStartDrivingInSameLaneAsSlowerAI);
                    if (emptyRaycast > emptyRaycastRight)
                    {
                        turnAmountMinDistMethod += 0.45f;
                    }
                    else
                    {
                        turnAmountMinDistMethod -= 0.45f;
                    }
                }
            }
        }
        else
        {
            int raycastVectorLocation = getClosestBlockedRaycastAtDistance(sensoryForwardRayCastResults.leftHitInfoArray, MaxDistanceToStartDrivingInSameLaneAsSlowerAI);
            if ((raycastVectorLocation != 9999) && (sensoryForwardRayCastResults.leftHitInfoArray[raycastVectorLocation].hitInfo.collider.transform.root.GetComponent<TAGPlayer>() == null))
            {
                // Lateral distance is taken from the ray's index: index 2 with a ray spacing of
                // 0.4 is 1.2, which with a spacing goal of 3 adds 0.45·1.8/3 = 0.27.
                float distance = (raycastVectorLocation + 1) * forwardRaytraceSpacing;

                if (distance < HorizontalSpaceToKeepBetweenAI)
                {
                    turnAmountMinDistMethod += 0.45f * ((HorizontalSpaceToKeepBetweenAI - distance) / HorizontalSpaceToKeepBetweenAI);

                }
            }
            else
            {
                // The right fan is checked only when the left fan found nothing usable.
                raycastVectorLocation = getClosestBlockedRaycastAtDistance(sensoryForwardRayCastResults.rightHitInfoArray, MaxDistanceToStartDrivingInSameLaneAsSlowerAI);
                if ((raycastVectorLocation != 9999) && (sensoryForwardRayCastResults.rightHitInfoArray[raycastVectorLocation].hitInfo.collider.transform.root.GetComponent<TAGPlayer>() == null))
                {
                    float distance = (raycastVectorLocation + 1) * forwardRaytraceSpacing;

                    if (distance < HorizontalSpaceToKeepBetweenAI)
                    {
                        turnAmountMinDistMethod -= 0.45f * ((HorizontalSpaceToKeepBetweenAI - distance) / HorizontalSpaceToKeepBetweenAI);
                    }
                }
            }
        }

        // Same edge rule as the melee strafe: a positive value is dropped past the limit right of
        // center, a negative one past it left of center.
        if (turnAmountMinDistMethod > 0f)
        {
            if ((toRightOfRoad) && (distanceFromCenterOfRoad > maxDriveableRoadRadius))
            {
                turnAmountMinDistMethod = 0f;
            }
        }
        else if (turnAmountMinDistMethod < 0f)
        {
            if ((!toRightOfRoad) && (distanceFromCenterOfRoad > maxDriveableRoadRadius))
            {
                turnAmountMinDistMethod = 0f;
            }
        }
    }
}
