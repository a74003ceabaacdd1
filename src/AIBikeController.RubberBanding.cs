/*
 * Adjusts an AI bike's throttle relative to the nearest player or to a magnet partner, and spaces
 * same-team AI apart. CalculateRubberBandingDueToPlayer first lets
 * calculateRubberbandingOrMagneting drop a partner more than 70 units away. It then targets the
 * remaining partner or the nearest entry of playerTransforms, may pair with it within 30 units,
 * and sets gasPedal by whether the target is ahead or behind. KeepAIBikersSeparate runs after it
 * in the same update and can overwrite gasPedal. A pairing is recorded on both bikes: in this
 * bike's target fields and in the target's WeAreTheTargetOfAMagnet and
 * TransformThatIsMagnettingMe.
 */
using UnityEngine;

public partial class AIBikeController
{
    /// <summary>
    /// Resets isMagneting and the gas multiplier and ends a magnet pairing whose target is beyond
    /// 70 units, clearing the flags on both bikes.
    /// </summary>
    private void calculateRubberbandingOrMagneting()
    {
        float distance = 0f;
        isMagneting = false;

        int index;
        bool alreadyTargetingATransform = false;
        inputController.gasPedalMultiplier = 1f;

        Transform targetPlayerOrAITransform = null;

        if (isMagnetingATarget)
        {
            distance = (targetTransformWeAreMagneting.position - this.currentPosition).magnitude;

            if (distance > 70f)
            {
                getClosestPlayerDistanceAndIndex(out distance, out index);

                isMagnetingATarget = false;
                // The partner's controller is reached through ActorReferencesScript.AIObject, so
                // every magnet target needs one.
                AIBikeController OtherAIScript = targetTransformWeAreMagneting.GetComponent<ActorReferencesScript>().AIObject.GetComponent<AIBikeController>();
                OtherAIScript.WeAreTheTargetOfAMagnet = false;
                OtherAIScript.TransformThatIsMagnettingMe = null;
                targetTransformWeAreMagneting = null;
                alreadyTargetingATransform = false;
            }
            else
            {
                alreadyTargetingATransform = true;
                targetPlayerOrAITransform = targetTransformWeAreMagneting;
            }
        }

        if (!alreadyTargetingATransform)
        {
            getClosestPlayerDistanceAndIndex(out distance, out index);

            if (index == -1)
            {
                return;
            }

            targetPlayerOrAITransform = playerTransforms[index];
        }
    }

    /// <summary>
    /// Changes gasPedal when another AI-controlled bike of the same team is close, unless this bike
    /// is magneting.
    /// </summary>
    void KeepAIBikersSeparate()
    {
        if (this.isMagnetingATarget)
        {
            return;
        }

        // Squared distances avoid a square root; 55 squared means a 55-unit radius.
        const float minDistForUpdate = 55f * 55f;

        float closestDistance = 999999f;
        AIBikeController closestAI = null;

        // Skips empty slots, non-AI input devices, this bike itself by instance ID, and other
        // teams, keeping the closest remaining bike.
        foreach (AIBikeController currentAI in SceneControllerScript.sceneControllerScript.AllMotorcycleRidersAIScripts)
        {
            if (currentAI == null)
            {
                continue;
            }

            if (currentAI.inputController.inputDevice != InputManagerScript.EnumInputDevice.AI)
            {
                continue;
            }

            if (currentAI.gameObject.GetInstanceID() == this.gameObject.GetInstanceID())
            {
                continue;
            }

            if (currentAI.AITeam != this.AITeam)
            {
                continue;
            }

            float distance = (this.bikeScript.thisBikePosition - currentAI.bikeScript.thisBikePosition).sqrMagnitude;
            if (closestDistance > distance)
            {
                closestDistance = distance;
                closestAI = currentAI;
            }
        }

        if (closestAI == null)
        {
            return;
        }

        int differenceInNodeIndex = Mathf.Abs(closestAI.roadNodeInFrontOfBikeIndex - this.roadNodeInFrontOfBikeIndex);
        // Both the node gap and the distance must be under 55. The bike whose front road node has
        // the higher index gets 1.55 and the other 0.35: at node 120 against 118 this bike speeds
        // up, and with equal indices this bike slows.
        if ((differenceInNodeIndex < 55) && (minDistForUpdate > closestDistance))
        {
            if (this.roadNodeInFrontOfBikeIndex > closestAI.roadNodeInFrontOfBikeIndex)
            {
                gasPedal = 1.55f;
                rubberBandingDebugText = "击退: +55%";
            }
            else
            {
                gasPedal = 0.35f;
                rubberBandingDebugText = "击退: -65%";
            }
        }
    }

    /// <summary>
    /// Sets gasPedal, and for a player bike inputController.gasPedalMultiplier, from where the
    /// target lies along the road.
    /// </summary>
    void CalculateRubberBandingDueToPlayer()
    {
        float distance = 0f;
        isMagneting = false;

        int index;

        bool alreadyTargetingATransform = false;
        inputController.gasPedalMultiplier = 1f;

        Transform targetPlayerOrAITransform = null;

        calculateRubberbandingOrMagneting();    //lets go of a magnet target more than 70 m away
        // A pairing that survived the 70-unit check keeps its partner as the target.
        if (isMagnetingATarget)
        {
            distance = (targetTransformWeAreMagneting.position - this.currentPosition).magnitude;
            alreadyTargetingATransform = true;
            targetPlayerOrAITransform = targetTransformWeAreMagneting;
        }

        if (!alreadyTargetingATransform)
        {
            // Otherwise the nearest entry of playerTransforms is used; index -1 means there was
            // none besides this bike.
            getClosestPlayerDistanceAndIndex(out distance, out index);

            if (index == -1)
            {
                return;
            }

            targetPlayerOrAITransform = playerTransforms[index];
        }

        float targetPlayerOrAIDistance;

        // Supplies whether the target is ahead and, in targetPlayerOrAIDistance, the distance used
        // for the 30- and 9-unit thresholds; the rubber-band formulas use the straight-line
        // distance instead.
        bool playerOrAIInFront = RRStaticFunctions.isTargetVector3InFrontOfTransform(bikeTransform,
                                    targetPlayerOrAITransform,
                                    null,
                                    AIRoadMarkers,
                                    roadNodeInFrontOfBikeIndex,
                                    roadNodeBehindBikeIndex,
                                    distanceFromCenterOfRoad,
                                    directionToRoadCenter,
                                    out targetPlayerOrAIDistance);

        // A new pairing needs the target within 30 units, this bike neither magneting nor
        // magnet-targeted, the target not already targeted, and the target moving faster than 2.
        if (targetPlayerOrAIDistance < 30f)
        {
            if ((!this.WeAreTheTargetOfAMagnet) && (!this.isMagnetingATarget))
            {
                AIBikeController targetAI = targetPlayerOrAITransform.GetComponent<ActorReferencesScript>().AIObject.GetComponent<AIBikeController>();
                if ((!targetAI.WeAreTheTargetOfAMagnet) && (targetAI.currentForwardSpeed > 2f))
                {
                    targetAI.WeAreTheTargetOfAMagnet = true;
                    targetAI.TransformThatIsMagnettingMe = this.bikeTransform;
                    isMagnetingATarget = true;
                    targetTransformWeAreMagneting = targetPlayerOrAITransform;
                }
            }
        }

        if (playerOrAIInFront)
        {
            if ((targetPlayerOrAIDistance < 30f) && (!WeAreTheTargetOfAMagnet) && (isMagnetingATarget))
            {
                this.isMagneting = true;
                // Magnet ahead: 1 + 1.025·d/28, so 14 units gives about 1.51; within 9 units and
                // more than 1.5 faster than the target, it drops to 0.9.
                this.gasPedal = (1f + (1.025f * targetPlayerOrAIDistance / 28f));

                if (targetPlayerOrAIDistance < 9f)
                {
                    if (targetTransformWeAreMagneting.GetComponent<ActorReferencesScript>().myBikeScript.GetForwardSpeed() + 1.5f < this.currentForwardSpeed)
                    {
                        this.gasPedal = 0.9f;
                    }
                }

                if (SceneControllerScript.sceneControllerScript.showAIStatesDEBUG)
                {
                    rubberBandingDebugText = "磁铁: +" + Mathf.Round(gasPedal * 100) + "%";
                }
            }
            else
            {
                // Rubber band ahead: 1 + distance/55, so 27.5 units gives 1.5.
                gasPedal = 1f + (distance / 55f);
                if (SceneControllerScript.sceneControllerScript.showAIStatesDEBUG)
                {
                    rubberBandingDebugText = "橡皮筋: +" + Mathf.Round(gasPedal * 100) + "%";
                }

                if (targetPlayerOrAIDistance < 9f)
                {
                    if (targetPlayerOrAITransform.GetComponent<ActorReferencesScript>().myBikeScript.GetForwardSpeed() + 1.5f < this.currentForwardSpeed)
                    {
                        this.gasPedal = 0.9f;
                        rubberBandingDebugText = "橡皮筋: -10%";
                    }
                }
            }

            // A player gets half the boost as a multiplier: 1.5 becomes 1.25.
            if (isPlayer == true)
            {
                gasPedal = 1f + ((this.gasPedal - 1f) * 0.5f);
                inputController.gasPedalMultiplier = gasPedal;
            }
        }
        else
        {
            if ((targetPlayerOrAIDistance < 30f) && (!WeAreTheTargetOfAMagnet) && (isMagnetingATarget))
            {
                this.isMagneting = true;
                // Magnet behind: 1 − 1.025·d/30, so 20 units gives about 0.32, which is then
                // raised to the 0.6 floor.
                this.gasPedal = (1f - (1.025f * targetPlayerOrAIDistance * 0.03333f));

                if (targetPlayerOrAIDistance < 9f)
                {
                    if (targetTransformWeAreMagneting.GetComponent<ActorReferencesScript>().myBikeScript.GetForwardSpeed() - 1.5f > this.currentForwardSpeed)
                    {
                        this.gasPedal = 1.1f;
                    }
                }

                if (SceneControllerScript.sceneControllerScript.showAIStatesDEBUG)
                {
                    rubberBandingDebugText = "磁铁: -" + Mathf.Round((1f - gasPedal) * 100) + "%";
                }

                if (gasPedal < 0.6f)
                {
                    gasPedal = 0.6f;
                    rubberBandingDebugText = "磁铁: -60%";
                }

                AIBikeController targetPlayerOrAIScript = targetPlayerOrAITransform.GetComponent<ActorReferencesScript>().AIObject.GetComponent<AIBikeController>();

                // Being faster than a target moving above 5 also pins the throttle at 0.6.
                if ((this.currentForwardSpeed > targetPlayerOrAIScript.currentForwardSpeed) && (targetPlayerOrAIScript.currentForwardSpeed > 0.25f * 20f))
                {
                    this.gasPedal = 0.6f;
                    rubberBandingDebugText = "磁铁: -60%";
                }

                if (isPlayer == true)
                {
                    rubberBandingDebugText = "磁铁: 0%";
                }
            }
            else
            {
                // Rubber band behind: 1 − distance/75, floored at 0.68; 15 units gives 0.8, while
                // 30 units gives 0.6 and is raised to 0.68.
                gasPedal = 1f - (distance / 75f);

                if (SceneControllerScript.sceneControllerScript.showAIStatesDEBUG)
                {
                    rubberBandingDebugText = "橡皮筋: -" + Mathf.Round((1f - gasPedal) * 100) + "%";
                }

                if (gasPedal < 0.68f)
                {
                    gasPedal = 0.68f;

                    if (SceneControllerScript.sceneControllerScript.showAIStatesDEBUG)
                    {
                        rubberBandingDebugText = "橡皮筋: -" + Mathf.Round((1f - gasPedal) * 100) + "%";
                    }
                }

                // Within 9 units of a target more than 2 faster, the throttle rises to 1.1
                // instead.
                if (targetPlayerOrAIDistance < 9f)
                {
                    if (targetPlayerOrAITransform.GetComponent<ActorReferencesScript>().myBikeScript.GetForwardSpeed() - 2f > this.currentForwardSpeed)
                    {
                        this.gasPedal = 1.1f;
                        rubberBandingDebugText = "橡皮筋: +10%";
                    }
                }

                if (isPlayer == true)
                {
                    if (SceneControllerScript.sceneControllerScript.showAIStatesDEBUG)
                    {
                        rubberBandingDebugText = "橡皮筋: 0%";
                    }
                }
            }

            // A player with the target behind is never slowed: the multiplier returns to 1.
            if (isPlayer == true)
            {
                inputController.gasPedalMultiplier = 1f;
            }
        }
    }
}
