/*
 * Drives an AI vehicle along a road described by an ordered array of road nodes, by writing motor,
 * brake and steering inputs to a CarControl component. Start reads the node array from
 * AIGameController, searches every node for the pair around the vehicle and launches
 * VehicleUpdate. Each VehicleUpdate pass runs after a short random delay and then starts a fresh
 * copy of itself. A pass re-searches nodes near the last result, caps speed, steers toward a node
 * about 30 units ahead shifted sideways by the lane offset, and brakes for another AI vehicle
 * ahead in the same lane. The loop ends for good if the vehicle is turning hard while far off the
 * road.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Pathfinding;


public class EdysVehicleAIControlScript : CarExternalInput
{
    public bool driveCourseBackwards;

    protected Vector3 currentPosition;

    /// <summary>
    /// Holds the same array object as AIGameController's field, so the squared distances written
    /// into it by findRoadNodesBetweenBikeAIPathfinding are visible to every instance of this
    /// script.
    /// </summary>
    protected roadNodeDistances[] roadNodeInfo;

    public Transform pathfindingTarget;

    /// <summary>
    /// Signed sideways offset of the steering target; a positive value moves it to the right of the
    /// direction of increasing node index. Vehicles are treated as sharing a lane only when this
    /// value matches exactly.
    /// </summary>
    public float laneDistanceFromRoadCenter = 0.0f;
    public float absoluteValueOfLaneDistanceFromRoadCenter = 0.0f;

    /// <summary>
    /// Half the road width minus 2; for example a width of 20 gives 8.
    /// </summary>
    protected float roadRadius = 0.0f;

    protected Vector3 directionToRoadCenter;

    public float distanceFromCenterOfRoad;

    protected float forwardSpeed;

    public float maxSpeed;

    public bool keepDrivingWhenWayOffRoad = false;

    public bool offRoadTurnOffVehicleDebug = false;
    public bool carInFrontOfMeDebug = false;

    protected Vector3 currentBikeHeading;
    /// <summary>
    /// Index of the node judged to be behind the vehicle by its heading; with the front index it
    /// also bounds the next narrowed search.
    /// </summary>
    public int roadNodeBehindBikeIndex;
    public int roadNodeInFrontOfBikeIndex;
    public Vector3 roadNodeBehindBike;
    public Vector3 roadNodeInFrontOfBike;

    protected Vector3 directionToNextRoadNode;
    protected Vector3 leftVectorRelativeToNextRoadNode;

    protected float turnAmountDriveOnPath;


    protected float easedTurnAmount;

    protected int currentLookAheadIndex;


    void Start()
    {
        roadNodeInfo = AIGameController.AIGameControllerScript.roadNodeInfoForAIPathing;

        maxSpeed = 25.0f;

        //Get rid of the estimated location target at the beginning of the game
        if (pathfindingTarget != null && pathfindingTarget.gameObject != null)
        {
            pathfindingTarget.gameObject.SetActive(false);
        }

        m_CarControl = GetComponent<CarControl>();

        // Without a road object roadRadius stays 0, so the off-road stop triggers beyond 10 units
        // from the center.
        if (GameObject.FindObjectOfType<RoadObjectScript>())
        {
            //Sets the rough radius of the road
            roadRadius = GameObject.FindObjectOfType<RoadObjectScript>().roadWidth / 2.0f - 2.0f;
        }
        else
        {
            Debug.Log("WARNING!!!! Object needs the EZRoadCreator object to find the width of the road (or some other way...", gameObject);
        }


        m_CarControl.handbrakeInput = 0.0f;
        m_CarControl.gearInput = 1;
        m_CarControl.brakeInput = 0.0f;



        // A full search is needed here because the stored indices still hold their defaults, and a
        // narrowed search would only look at the first few nodes.
        findRoadNodesBetweenBikeAIPathfinding(true);

        StartCoroutine(VehicleUpdate());
    }



    //Method to put the vehicle back at the beginning of the road when it has reached the end of the game's track
    public virtual void ReinitializeObject()
    {
        rigidbody.velocity = Vector3.zero;
        rigidbody.angularVelocity = Vector3.zero;

        absoluteValueOfLaneDistanceFromRoadCenter = Mathf.Abs(laneDistanceFromRoadCenter);
        // Stops the running update chain first; otherwise two chains would each keep spawning
        // successors.
        StopAllCoroutines();
        gameObject.SetActive(true);
        // The restarted loop begins with a wait, so the full search below finishes before its
        // first pass.
        StartCoroutine(VehicleUpdate());

        //Re-find road nodes and distance from center of road
        findRoadNodesBetweenBikeAIPathfinding(true);
        distanceFromCenterOfRoad = Mathfx.getDistanceFromRoadCenter(roadNodeBehindBike, roadNodeInFrontOfBike, currentPosition, out directionToRoadCenter);
    }




    IEnumerator VehicleUpdate()
    {
        // The random delay spreads the passes of different vehicles over different frames.
        yield return new WaitForSeconds(Random.Range(0.0125f, 0.025f));



        findRoadNodesBetweenBikeAIPathfinding(false);

        // Waits one frame, so the distance below uses the position captured in the previous frame.
        yield return true;

        distanceFromCenterOfRoad = Mathfx.getDistanceFromRoadCenter(roadNodeBehindBike, roadNodeInFrontOfBike, currentPosition, out directionToRoadCenter);




        m_CarControl.brakeInput = 0.0f;

        // Velocity along the vehicle's own forward axis; it is negative when rolling backwards,
        // which never cuts the motor.
        forwardSpeed = transform.InverseTransformDirection(rigidbody.velocity).z;
        m_CarControl.motorInput = 1.0f;
        if (forwardSpeed > maxSpeed)
        {
            m_CarControl.motorInput = 0.0f;
        }




        //Maintain the distance between the center of the road
        if (!driveOnPath())
        {

        }
        // Steering comes from driveOnPath and lies between -1 and 1.
        m_CarControl.steerInput = turnAmountDriveOnPath;




        //Debug, check if vehicle is turning miles off the road. If it is, turn it off
        if (!keepDrivingWhenWayOffRoad && (Mathf.Abs(turnAmountDriveOnPath) > 0.5f) && (distanceFromCenterOfRoad > roadRadius + 10.0f))
        {
            offRoadTurnOffVehicleDebug = true;
            m_CarControl.brakeInput = 0.0f;
            m_CarControl.motorInput = 0.0f;

            yield break;
        }



        //Car in front of me debug
        float raycastDistance = 95.0f;
        // Sweeps a 2-unit sphere 95 units ahead on the vehicle layer; the instance ID check below
        // skips this vehicle's own hits.
        RaycastHit[] hitInfoArray = Physics.SphereCastAll(transform.position, 2.0f, transform.forward, raycastDistance, TagAndLayerHolder.LayerVehicleColliders);

        foreach (RaycastHit hitInfo in hitInfoArray)
        {
            EdysVehicleAIControlScript aiControlScipt = hitInfo.transform.GetComponent<EdysVehicleAIControlScript>();

            if (aiControlScipt != null)
            {
                if (gameObject.GetInstanceID() != aiControlScipt.gameObject.GetInstanceID())
                {
                    // This braking overrides the motor value set earlier in the pass; the next
                    // pass resets the brake to 0 before checking again.
                    if (aiControlScipt.laneDistanceFromRoadCenter == laneDistanceFromRoadCenter)
                    {
                        m_CarControl.motorInput = 0.0f;
                        m_CarControl.brakeInput = 0.2f;
                        carInFrontOfMeDebug = true;
                    }
                }
            }
        }










        // Each pass starts a new coroutine and this one then ends.
        StartCoroutine(VehicleUpdate());
    }



    //Finds the road nodes directly behind and in front of the vehicle
    public virtual void findRoadNodesBetweenBikeAIPathfinding(bool searchAllNodes)
    {
        currentPosition = transform.position;
        currentBikeHeading = transform.forward;

        int lastIndex = roadNodeInfo.Length - 1;
        int searchStartIndex = 0;
        int searchEndIndex = lastIndex;

        if (!searchAllNodes)
        {
            //Only search the nodes around the ones found last time
            searchStartIndex = Mathf.Clamp(roadNodeBehindBikeIndex - 4, 0, lastIndex);
            // For example, with nodes 10 behind and 11 in front, nodes 6 to 15 are searched.
            searchEndIndex = Mathf.Clamp(roadNodeInFrontOfBikeIndex + 4, 0, lastIndex);
        }

        for (int i = searchStartIndex; i <= searchEndIndex; i++)
        {
            // Squared distances avoid square roots. Only entries inside the window are refreshed;
            // the others keep values from earlier searches.
            roadNodeInfo[i].roadNodeDistanceToBike = (currentPosition - roadNodeInfo[i].roadNodeLocation).sqrMagnitude;
        }

        // Requests four nodes from the window through the helper.
        roadNodeDistances[] closestNodes = RRStaticFunctions.getClosestRoadNodes(roadNodeInfo, 4, searchStartIndex, searchEndIndex);

        int nodeIndex = 0;
        bool foundNodeInFront = false;
        bool foundNodeBehind = false;

        for (; nodeIndex < closestNodes.Length; nodeIndex++)
        {
            // An angle above 90 degrees puts the node in the half-space behind the heading. Only
            // the first node found on each side is kept.
            if (Vector3.Angle(currentBikeHeading, closestNodes[nodeIndex].roadNodeLocation - currentPosition) > 90.0f)
            {
                if (foundNodeBehind)
                {
                    continue;
                }

                roadNodeBehindBike = closestNodes[nodeIndex].roadNodeLocation;
                roadNodeBehindBikeIndex = closestNodes[nodeIndex].NodeIndex;
                foundNodeBehind = true;
            }
            else
            {
                if (foundNodeInFront)
                {
                    continue;
                }

                roadNodeInFrontOfBike = closestNodes[nodeIndex].roadNodeLocation;
                roadNodeInFrontOfBikeIndex = closestNodes[nodeIndex].NodeIndex;
                foundNodeInFront = true;
            }

            if (foundNodeInFront && foundNodeBehind)
            {
                break;
            }
        }

        //Fill in whichever node was not found
        if (!foundNodeInFront)
        {
            if (!foundNodeBehind)
            {
                roadNodeInFrontOfBikeIndex = closestNodes[nodeIndex].NodeIndex;
            }
            else
            {
                // With only a node behind found, the next index is used as the front node, clamped
                // to the last node.
                roadNodeInFrontOfBikeIndex = Mathf.Clamp(roadNodeBehindBikeIndex + 1, 0, lastIndex);
            }
            roadNodeInFrontOfBike = roadNodeInfo[roadNodeInFrontOfBikeIndex].roadNodeLocation;
        }

        if (!foundNodeBehind)
        {
            if (!foundNodeInFront)
            {
                roadNodeBehindBikeIndex = closestNodes[nodeIndex].NodeIndex;
            }
            else
            {
                // With only a node in front found, the previous index is used as the behind node,
                // clamped to 0.
                roadNodeBehindBikeIndex = Mathf.Clamp(roadNodeInFrontOfBikeIndex - 1, 0, lastIndex);
            }
            roadNodeBehindBike = roadNodeInfo[roadNodeBehindBikeIndex].roadNodeLocation;
        }

        directionToNextRoadNode = (roadNodeInFrontOfBike - roadNodeBehindBike).normalized;
        // In Unity's left-handed space, crossing a direction with up gives the vector to its left.
        leftVectorRelativeToNextRoadNode = Vector3.Cross(directionToNextRoadNode, transform.up).normalized;
    }



    //Steers towards a point further down the road, offset to the vehicle's lane
    bool driveOnPath()
    {
        turnAmountDriveOnPath = 0.0f;

        calculateCurrentLookAheadIndexUsingRoadMarkers();

        Vector3 targetPosition = roadNodeInfo[currentLookAheadIndex].roadNodeLocation;

        Vector3 laneOffsetDirection;
        // The last node has no successor, so its predecessor gives the road direction.
        if (currentLookAheadIndex == roadNodeInfo.Length - 1)
        {
            Vector3 roadDirection = roadNodeInfo[currentLookAheadIndex - 1].roadNodeLocation - roadNodeInfo[currentLookAheadIndex].roadNodeLocation;
            laneOffsetDirection = Vector3.Cross(roadDirection, transform.up).normalized;
        }
        else
        {
            // Both branches build a vector pointing toward lower indices; crossing it with up
            // gives the right side of the direction of increasing index.
            Vector3 roadDirection = roadNodeInfo[currentLookAheadIndex].roadNodeLocation - roadNodeInfo[currentLookAheadIndex + 1].roadNodeLocation;
            laneOffsetDirection = Vector3.Cross(roadDirection, transform.up).normalized;
        }

        targetPosition += laneOffsetDirection * laneDistanceFromRoadCenter;

        // The steer value is the sideways part of the unit direction to the target. A target
        // straight ahead gives 0, one directly right gives 1, and one 45 degrees left gives about
        // -0.71.
        Vector3 localDirectionToTarget = transform.InverseTransformDirection(targetPosition - currentPosition).normalized;
        turnAmountDriveOnPath = localDirectionToTarget.x;

        if (pathfindingTarget != null)
        {
            // Moves the optional marker so the current target can be seen.
            pathfindingTarget.position = targetPosition;
        }

        return true;
    }



    //Moves the look ahead index along the road until it is at least 30 units away from the vehicle
    void calculateCurrentLookAheadIndexUsingRoadMarkers()
    {
        int lastIndex = roadNodeInfo.Length - 1;
        float sqrDistanceToLookAheadNode;

        // Driving backwards starts from the node classified as behind and walks toward lower
        // indices; otherwise it starts in front and walks toward higher ones.
        if (driveCourseBackwards)
        {
            currentLookAheadIndex = roadNodeBehindBikeIndex;
            sqrDistanceToLookAheadNode = (currentPosition - roadNodeBehindBike).sqrMagnitude;
        }
        else
        {
            currentLookAheadIndex = roadNodeInFrontOfBikeIndex;
            sqrDistanceToLookAheadNode = (currentPosition - roadNodeInFrontOfBike).sqrMagnitude;
        }

        // 900 is 30 squared, so the walk stops at the first node at least 30 units away.
        while (sqrDistanceToLookAheadNode < 900.0f)
        {
            if (driveCourseBackwards)
            {
                currentLookAheadIndex = Mathf.Clamp(currentLookAheadIndex - 1, 0, lastIndex);
                // The walk also stops at the first or last node, even when that node is closer
                // than 30 units.
                if (currentLookAheadIndex == 0)
                {
                    return;
                }
            }
            else
            {
                currentLookAheadIndex = Mathf.Clamp(currentLookAheadIndex + 1, 0, lastIndex);
                if (currentLookAheadIndex == lastIndex)
                {
                    return;
                }
            }

            sqrDistanceToLookAheadNode = (currentPosition - roadNodeInfo[currentLookAheadIndex].roadNodeLocation).sqrMagnitude;
        }
    }

}
