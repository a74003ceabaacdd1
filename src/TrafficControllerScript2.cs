using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Pathfinding;


public class TrafficControllerScript2 : PimpedMonoBehaviour
{
    public enum TrafficDensity
    {
        None,
        Low,
        Medium,
        High,
        VeryHigh,
        VeryVeryHigh,
    }

    public enum TrafficDirection
    {
        AllOncoming,
        NormalFlow,
        AllInRaceDirection,
        CrazyMode,//this is where we ignore facing direction and assign all cars randomly so that they'll drive towards us
        RightLaneOnly,
        LeftLaneOnly,
    }


    /// <summary>
    /// These hold lane offsets from the road center, in the same order as the non-null lane
    /// position objects.
    /// </summary>
    List<float> RightLaneDistanceFromCenter = new List<float>();
    List<float> LeftLaneDistanceFromCenter = new List<float>();

    public ParticleSystem CarStormCloudEffect;
    public bool keepCarCollidersOnWhenFarFromPlayerDebug = false;
    [Tooltip("how much traffic the race will have Note: this is currently all or none basically.  None will spawn no vehicles and all of the other enum settings spawn the exact same number and frequency of vehicles")]
    public TrafficDensity trafficDensity;
    public TrafficDirection trafficDirection = TrafficDirection.AllOncoming;
    [Tooltip("Are we raining cars?")]
    public bool isCarRainModeOn = false;

    public bool doVehiclesTargetThePlayer = false;

    [Tooltip("What vehicles will be spawnable in the scene.")]
    public GameObject[] vehiclesPool;//this is an erray of prefabs that we can instantiate in the scene.
    [Tooltip("each index of this connects to the corresponding index in the vehiclesPool, to tell how many vehicles of that type to put in the pool.")]
    public int[] vehiclesPoolCount;

    [Tooltip("Array of invisible gameobjects that should be placed in the center of the lanes on the right side of the road's center (if we only have 1 left and right lane, you only need one element here.  The invisible object should be placed between the first and second pathfindingNodes of the road. The purpose is to let our right lane vehicles know where to be spawned.")]
    public GameObject[] rightSideLanePositions;
    [Tooltip("Array of invisible gameobjects that should be placed in the center of the lanes on the left side of the road's center (if we only have 1 left and right lane, you only need one element here.  The invisible object should be placed between the first and second pathfindingNodes of the road. The purpose is to let our left lane vehicles know where to be spawned.")]
    public GameObject[] leftSideLanePositions;

    roadNodeDistances[] roadNodeInfo;

    static System.Random random = new System.Random();



    public float trafficMaxSpeed = 25;

    [HideInInspector]
    public static TrafficControllerScript2 trafficControllerScript2;
    public List<GameObject> listOfAllActiveVehicles = new List<GameObject>();

    /// <summary>
    /// This is a Fisher–Yates shuffle. Each j is drawn from [i, n-1] so every order is equally
    /// likely. It returns a new list and leaves the input unchanged. Empty and single-item lists
    /// come back as copies.
    /// </summary>
    public static List<T> RandomPermutation<T>(List<T> sequence) {
        T[] retval = sequence.ToArray();
        for (int i = 0; i < retval.Length - 1; ++i) {
            int j = random.Next(i, retval.Length); //Don't select from the entire array on subsequent loops
            if (j != i) {
                T tmp = retval[i]; retval[i] = retval[j]; retval[j] = tmp;
            }
        }
        return retval.ToList<T>();
    }

    /// <summary>
    /// These start at 0 and 6 and hold those values until the first spawn cycle recalculates them.
    /// </summary>
    public static int furthestAllowedVehicleIndex = 0;
    public static int earliestAllowedVehicleIndex = 6;
    List<Vector3>pathfindingMarkers;
    public LayerMask VehicleLayers;
    public LayerMask GroundLayers;
    //we incriment this at the end of the race, so that when the checkpoint this spawns at is hit by a new race, it's actually spawns until then.
    int furthestVehicleSpawnLocationIndex = 0;//the score of the last checkpoint that has vehicle support. Where we will want to possibly spawn a vehicle.
    int earliestVehicleSpawnLocationIndex = 0;//the lowest score of all the trailing players
    public bool haveTrafficFollowAIDebug = false;
    //this is how fast we spawn a vehicle.  Value is in terms of seconds, so the higher the number the slower we spawn new vehicles.
    float spawnSpeed = 1.5f;

    int lastLaneWeSpawnedOn;

    
    float carMeshTimer;
    int activeCarMeshCount;

    bool areWeInCrazyMode = false;

    public Queue<GameObject> activeCarMeshList = new Queue<GameObject>();

    Transform carStormTransform;


    void Awake() 
    {
        // This is a static instance, and the last component to run Awake replaces it.
        trafficControllerScript2 = this;
    }


    public void activateCarRainMode()
    {
        carStormTransform = CarStormCloudEffect.transform;
        isCarRainModeOn = true;
        CarStormCloudEffect.gameObject.SetActive(true);
        StartCoroutine(CreateCarRain());
    }

    public void StartupTraffic()
    {
        // roadNodeInfo and pathfindingMarkers must be set before the lane loops, which look up
        // nodes and markers.
        roadNodeInfo = AIGameController.AIGameControllerScript.roadNodeInfoForAIPathing;
        if (trafficDensity == TrafficDensity.None)
        {
            // About 1e20 seconds between spawn cycles, so in practice nothing spawns.
            spawnSpeed = 99999999999999999999f;
        }
        changeTrafficSystem(trafficDensity, trafficDirection, trafficMaxSpeed, doVehiclesTargetThePlayer);
        pathfindingMarkers = AIGameController.AIGameControllerScript.AIPathingRoadMarkers;

        if (rightSideLanePositions.Length == 0 || leftSideLanePositions.Length == 0)
        {
            Debug.Log("WARNING!!!!! The traffic manager can't spawn out pedestrian vehicles without the right and left side position arrays each having at least one entry!", gameObject);
            RRStaticFunctions.Pause();
        }

        //populate the rightLane and leftLaneDistanceArrays
        foreach (GameObject lanePosition in rightSideLanePositions)
        {
            if (lanePosition != null)
            {
                int roadNodeInFrontOfBikeIndexHolder;
                int roadNodeBehindBikeIndexHolder;
                findRoadNodesBetweenPointForLanePositioning(lanePosition.transform.position, lanePosition.transform.forward, out roadNodeInFrontOfBikeIndexHolder, out roadNodeBehindBikeIndexHolder);
                Vector3 discardVector;
                RightLaneDistanceFromCenter.Add(Pathfinding.Mathfx.getDistanceFromRoadCenter(pathfindingMarkers[roadNodeBehindBikeIndexHolder], pathfindingMarkers[roadNodeInFrontOfBikeIndexHolder], lanePosition.transform.position, out discardVector));   
            }
            else
            {
                Debug.Log("WARNING!!! There is an empty entry in our rightSideLanes array.  Either add an item or make the array smaller!!", gameObject);
                RRStaticFunctions.Pause();
            }
        }

        //same as above for left lanes now
        foreach (GameObject lanePosition in leftSideLanePositions)
        {
            if (lanePosition != null)
            {
                int roadNodeInFrontOfBikeIndexHolder;
                int roadNodeBehindBikeIndexHolder;
                findRoadNodesBetweenPointForLanePositioning(lanePosition.transform.position, lanePosition.transform.forward, out roadNodeInFrontOfBikeIndexHolder, out roadNodeBehindBikeIndexHolder);
                Vector3 discardVector;
                LeftLaneDistanceFromCenter.Add(Pathfinding.Mathfx.getDistanceFromRoadCenter(pathfindingMarkers[roadNodeBehindBikeIndexHolder], pathfindingMarkers[roadNodeInFrontOfBikeIndexHolder], lanePosition.transform.position, out discardVector));   
            }
            else
            {
                Debug.Log("WARNING!!! There is an empty entry in our leftSideLanes array.  Either add an item or make the array smaller!!", gameObject);
                RRStaticFunctions.Pause();
            }
        }

        
        //instantiate all our cars and disable them so that we can keep them on hand if we need them
        initializeVehiclePool();

        StartCoroutine(CreateVehiclesDuringRace());
    }


    /// <summary>
    /// The prefab index i advances only for non-null prefabs, so a null entry does not use up a
    /// count. If counts run short, an error is logged and the remaining prefabs are skipped.
    /// </summary>
    void initializeVehiclePool()
    {
        int i = 0, j = 0;
        foreach (GameObject vehicle in vehiclesPool)
        {
            
            if (vehicle)
            {
                if (vehiclesPoolCount.Length <= i)
                {
                    Debug.LogError("车辆池计数长度没有车辆池车辆排列长。");
                    break;
                }
                while (vehiclesPoolCount[i] != j)
                {
                    // Pooled cars are parked at y -8000, far below the track, with X and Z spread
                    // by prefab index.
                    listOfAllActiveVehicles.Add(Instantiate(vehicle, new Vector3((i + 2) * UnityEngine.Random.Range(100, 600), -8000, (i + 2) * UnityEngine.Random.Range(100, 600)), transform.rotation) as GameObject);
                    j++;
                }
                j = 0;
                i++;
            }
            
        }

        // Parked cars are made kinematic so they do not fall while waiting in the pool.
        setVehiclesAsKinematic();
        // The list is shuffled because getAVehicleToSpawnOnTheTrack takes the first free car in
        // list order. Without this, prefab types would spawn in the order they were created.
        listOfAllActiveVehicles = RandomPermutation(listOfAllActiveVehicles);
    }


    //not really finding between them so much as figuring out which one is in front (relative to direction we are heading) and which one is behind.
    void findRoadNodesBetweenPointForLanePositioning(Vector3 currentPosition, Vector3 currentHeading, out int roadNodeInFrontOfBikeIndex, out int roadNodeBehindBikeIndex)
    {
        int i = 0, iterationStart = 0, iterationEnd = (roadNodeInfo.Length - 1);

        //Notice the i start point
        for (i = iterationStart; i != (iterationEnd + 1); i++)
        {
            roadNodeInfo[i].roadNodeDistanceToBike = (currentPosition - roadNodeInfo[i].roadNodeLocation).sqrMagnitude;
        }

        // This writes squared distances into the shared road node array from AIGameController,
        // then takes the 4 closest nodes.
        roadNodeDistances[] currentClosestRoadNodes = RRStaticFunctions.getClosestRoadNodes(roadNodeInfo, 4, iterationStart, iterationEnd);

        i = 0;
        int lowestScore = iterationEnd;
        foreach (roadNodeDistances d in currentClosestRoadNodes)
        {
            if (lowestScore > d.NodeIndex)
                lowestScore = d.NodeIndex;
        }


        //take our two closest nodes on the path and figure out the direction from one to the other.  That tells us our direction home on the current path
        currentHeading = (roadNodeInfo[(lowestScore + 1)].roadNodeLocation - roadNodeInfo[(lowestScore)].roadNodeLocation).normalized;

        bool foundNodeInFrontOfBike = false;
        bool foundNodeBehindBike = false;
        //take our 4 closest nodes on the path, and figure out which one is in front of us, and also which one is behind us
        Vector3 foundNodeInFrontOfBikeVector3 = Vector3.zero;
        roadNodeInFrontOfBikeIndex = 0;
        Vector3 foundNodeBehindBikeVector3 = Vector3.zero;
        roadNodeBehindBikeIndex = 0;

        int closestNodeToBike = currentClosestRoadNodes[0].NodeIndex;

        while (i != currentClosestRoadNodes.Length)
        {

            // A node more than 90 degrees off the heading counts as behind. The first node found
            // on each side wins, in the order getClosestRoadNodes returns them. If all four lie on
            // one side, the other out index stays 0.
            if (Vector3.Angle(currentHeading, (currentClosestRoadNodes[i].roadNodeLocation - currentPosition)) > 90)
            {
                if (foundNodeBehindBike == false)
                {
                    foundNodeBehindBikeVector3 = currentClosestRoadNodes[i].roadNodeLocation;
                    roadNodeBehindBikeIndex = currentClosestRoadNodes[i].NodeIndex;
                    foundNodeBehindBike = true;
                }
            }
            else
            {
                if (foundNodeInFrontOfBike == false)
                {
                    foundNodeInFrontOfBikeVector3 = currentClosestRoadNodes[i].roadNodeLocation;
                    roadNodeInFrontOfBikeIndex = currentClosestRoadNodes[i].NodeIndex;
                    foundNodeInFrontOfBike = true;
                }
            }

            if (foundNodeInFrontOfBike && foundNodeBehindBike)
            {
                break;
            }

            i++;
        }
    }


    bool checkForOverlappingVehicles(Vector3 pos)
    {
        //first thing that we need to do is raycast down to figure out the y position of the road at this exact position, because otherwise if the road is
        // on top of something else, it could trigger false casts of the proximity (by seeing a vehicle that isnt really in the same lane but seems to be because
        // it's on a different lane above or below)
        RaycastHit[] hitDetails = Physics.RaycastAll(pos, Vector3.down, 100.0f, GroundLayers);
        Vector3 newPos = Vector3.zero;
        RaycastHit cache;
        cache = new RaycastHit();

        if (hitDetails.Length > 0)
            cache = hitDetails[0];

        foreach (RaycastHit hit in hitDetails)
        {
            if (hit.distance < cache.distance)
                cache = hit;
        }

        newPos = cache.point;

        // Any collider on the vehicle layers within 8 units counts as an overlap.
        Collider[] cols = Physics.OverlapSphere(newPos, 8.0f, VehicleLayers);
        foreach (Collider col in cols)
        {
            return true;
        }

        return false;

    }



    void setVehiclesAsKinematic()
    {
        foreach (GameObject vehicle in listOfAllActiveVehicles)
        {
            vehicle.rigidbody.isKinematic = true;
        }
    }



    void calculateRoadNodeToSpawnVehicleInFrontAndBehindPlayer()
    {
        //first, find the furthest spawning checkpoint, and the earliest any of the players has spawned in this race (so that we don't start spawning in new cars between them)
        furthestVehicleSpawnLocationIndex = 0;
        furthestAllowedVehicleIndex = 0;
        earliestAllowedVehicleIndex = 9999999;
        earliestVehicleSpawnLocationIndex = 9999999;
        int tempFrontAheadAllowedVehicleIndexHolder = 0;
        int tempBehindAheadAllowedVehicleIndexHolder = 9999999;
        List<ActorReferencesScript> players = SceneControllerScript.sceneControllerScript.playerActors;

        if (haveTrafficFollowAIDebug)
            players = SceneControllerScript.sceneControllerScript.AllMotorcycleRiders;


        foreach (ActorReferencesScript actor in players)
        {
            if (actor.AIBikeControllerScript.roadNodeInFrontOfBikeIndex > tempFrontAheadAllowedVehicleIndexHolder)
            { tempFrontAheadAllowedVehicleIndexHolder = actor.AIBikeControllerScript.roadNodeInFrontOfBikeIndex; }

            if (actor.AIBikeControllerScript.roadNodeBehindBikeIndex < tempBehindAheadAllowedVehicleIndexHolder)
            { tempBehindAheadAllowedVehicleIndexHolder = actor.AIBikeControllerScript.roadNodeBehindBikeIndex; }

        }
        //just sets the furthest vehicle spawn location index to be the furthest in the group of players
        furthestAllowedVehicleIndex = Mathf.Clamp(tempFrontAheadAllowedVehicleIndexHolder + 105, 6, (AIGameController.AIGameControllerScript.roadNodeInfoForAIPathing.Length - 1));
        // Spawn indices sit inside the removal window: spawns at +80 ahead and -60 behind,
        // removals past +105 and -95, so a fresh car is not removed on the next check. For
        // example, with the front index 200, the behind index 150 and 1000 nodes, this gives 305,
        // 280, 55 and 90. Each result is clamped to [6, Length-1].
        furthestVehicleSpawnLocationIndex = Mathf.Clamp(tempFrontAheadAllowedVehicleIndexHolder + 80, 6, (AIGameController.AIGameControllerScript.roadNodeInfoForAIPathing.Length - 1));
        earliestAllowedVehicleIndex = Mathf.Clamp(tempBehindAheadAllowedVehicleIndexHolder - 95, 6, (AIGameController.AIGameControllerScript.roadNodeInfoForAIPathing.Length - 1));
        earliestVehicleSpawnLocationIndex = Mathf.Clamp(tempBehindAheadAllowedVehicleIndexHolder - 60, 6, (AIGameController.AIGameControllerScript.roadNodeInfoForAIPathing.Length - 1));
    }


    //returns the lane index to spawn in, within the right or left side lane array.
    //spawnInRightLane tells whether that index is for the right side of the track; otherwise it is for the left side.
    //driveCourseBackwards means whether we drive on current direction (facingDirection/forwardsDirection) or if we should do it backwards (opposite)
    int pickALaneToSpawnAt(out bool spawnInRightLane , out bool driveCourseBackwards)
    {
        if ((leftSideLanePositions.Length + rightSideLanePositions.Length) == 2)
        {
            //this means we only have one right lane and one left lane, which means that we could get stuck in a loop trying to randomly pick a different lane each time, which wouldn't end.  So we need to skip this process of dynamically picking a lane since we don't have more than one
            lastLaneWeSpawnedOn = 9;//set to 9 for debugging only
        }

        int pickedLane = UnityEngine.Random.Range(0, (leftSideLanePositions.Length + rightSideLanePositions.Length));
        // The body always returns, so this acts as an if. A repeat of the last lane is retried by
        // recursion until a different lane comes up.
        while (pickedLane == lastLaneWeSpawnedOn)
        {
            return pickALaneToSpawnAt(out spawnInRightLane, out driveCourseBackwards);
        }
        lastLaneWeSpawnedOn = pickedLane;

        spawnInRightLane = false;
        if (pickedLane > (leftSideLanePositions.Length - 1))
        {
            //we're using an index that exceeds the left side array.  That means we're using the right side array
            pickedLane -= leftSideLanePositions.Length;
            spawnInRightLane = true;
            //if we're set to flow the opposite way as everyone on the right lane, then switch that here so that we drive backwards
            if (trafficDirection == TrafficDirection.AllOncoming)
            {
                driveCourseBackwards = true;
            }
            else
            {
                driveCourseBackwards = false;
            }
        }
        else
        {
            if (trafficDirection == TrafficDirection.AllInRaceDirection)
            {
                driveCourseBackwards = false;
            }
            else
            {
                driveCourseBackwards = true;
            }
        }

        return pickedLane;
    }


    bool getAVehicleToSpawnOnTheTrack(out UnityCarAIControlScript AIcontrolScript)
    {
        // This returns the first car not on the track, in the shuffled pool order. It returns
        // false when every pooled car is in use.
        AIcontrolScript = null;
        foreach (GameObject vehicle in listOfAllActiveVehicles)
        {
            UnityCarAIControlScript script = vehicle.GetComponent<Car>().carAIScript;
            if (!script.isOnTrack)
            {
                AIcontrolScript = script;
                return true;
            }
        }
        return false;
    }


    /// <summary>
    /// The timer grows by spawnSpeed + 0.25 per call. At spawnSpeed 1.5, that is 1.75 per call, so
    /// it passes 6 on the fourth call, at 7.0. It then drops two pieces above 30 or one above 25
    /// and resets.
    /// </summary>
    void checkForTooManyCarMeshPieces()
    {
        carMeshTimer += spawnSpeed + .25f;
        activeCarMeshCount = activeCarMeshList.Count;
        if (carMeshTimer > 6)
        {
            if (activeCarMeshList.Count > 30)
            {
                carMeshTimer = 0;
                GameObject remove = activeCarMeshList.Dequeue(); 
                // Pieces that have been parented again are dequeued but left active.
                if(remove.transform.parent == null)
                    remove.SetActive(false);

                carMeshTimer = 0;
                remove = activeCarMeshList.Dequeue();
                if (remove.transform.parent == null)
                    remove.SetActive(false);
            }
            else if (activeCarMeshList.Count > 25)
            {
                carMeshTimer = 0;
                GameObject remove = activeCarMeshList.Dequeue();
                if (remove.transform.parent == null)
                    remove.SetActive(false);
            }

        }
        //remove all excessive car mesh pieces from the scene
        while (activeCarMeshList.Count > 15)
        {
            GameObject remove = activeCarMeshList.Dequeue();
            remove.SetActive(false);
        }
    }

    IEnumerator CreateCarRain()
    {
         
        while (!SceneControllerScript.sceneControllerScript.playHasStarted)
        {
            yield return new WaitForSeconds(1.5f);
        }

        while (isCarRainModeOn)
        {
            // Car rain ignores density. It runs every 0.5 to 1 seconds and places two cars in
            // front per cycle, without the overlap and lane-only checks.
            yield return new WaitForSeconds(UnityEngine.Random.Range(.5f, 1));

            
            checkForTooManyCarMeshPieces();

            if (areWeInCrazyMode)
            {
                int randomizer = UnityEngine.Random.Range(0, 2);
                if (randomizer == 0)
                {
                    trafficDirection = TrafficDirection.AllOncoming;
                }
                else if (randomizer == 1)
                {
                    trafficDirection = TrafficDirection.AllInRaceDirection;
                }
            }
            

            //we are going to spawn two vehicles at a time, however we only get one instance where the timer waits before it runs
            calculateRoadNodeToSpawnVehicleInFrontAndBehindPlayer();


            //this is so we only do this calculation once per...two vehicles spawned, which is ok as long as we don't spawn them too fast
            foreach (GameObject vehicle in listOfAllActiveVehicles)
            {
                UnityCarAIControlScript script = vehicle.GetComponent<Car>().carAIScript;
                if (script.isOnTrack)
                    checkIfVehicleNeedsToBeRemoved(script);
            }


            UnityCarAIControlScript carAIScriptHolder;
            if (getAVehicleToSpawnOnTheTrack(out carAIScriptHolder))
            {
                putCarRainVehicleOnTrack(carAIScriptHolder, true);
            }
            if (getAVehicleToSpawnOnTheTrack(out carAIScriptHolder))
            {
                putCarRainVehicleOnTrack(carAIScriptHolder, true);
            }
        }

    }

    /// <summary>
    /// Each run waits spawnSpeed to spawnSpeed + 0.5 seconds, then starts a new copy of itself
    /// instead of looping. One car is tried in front of the players and one behind them.
    /// </summary>
    IEnumerator CreateVehiclesDuringRace()
    {
        while (!SceneControllerScript.sceneControllerScript.playHasStarted)
        {
            yield return new WaitForSeconds(1.5f);
        }

        yield return new WaitForSeconds(UnityEngine.Random.Range(spawnSpeed, (spawnSpeed + .5f)));


        checkForTooManyCarMeshPieces();

        //on each update we change up the direction of traffic to see if we need to.  This is just a chance that it will though.
        if (areWeInCrazyMode)
        {
            // Random.Range(0, 2) returns only 0 or 1, so crazy mode alternates between these two
            // directions at random each cycle.
            int randomizer = UnityEngine.Random.Range(0, 2);
            if (randomizer == 0)
            {
                trafficDirection = TrafficDirection.AllOncoming;
            }
            else if (randomizer == 1)
            {
                trafficDirection = TrafficDirection.AllInRaceDirection;
            }
        }
        

        //we are going to spawn two vehicles at a time, however we only get one instance where the timer waits before it runs
        calculateRoadNodeToSpawnVehicleInFrontAndBehindPlayer();


        //this is so we only do this calculation once per...two vehicles spawned, which is ok as long as we don't spawn them too fast
        foreach (GameObject vehicle in listOfAllActiveVehicles)
        {
            UnityCarAIControlScript script = vehicle.GetComponent<Car>().carAIScript;
            if(script.isOnTrack)
                checkIfVehicleNeedsToBeRemoved(script);
        }


        UnityCarAIControlScript carAIScriptHolder;
        if (getAVehicleToSpawnOnTheTrack(out carAIScriptHolder))
        {
            putVehicleOnTrack(carAIScriptHolder, true);
        }
        if (getAVehicleToSpawnOnTheTrack(out carAIScriptHolder))
        {
            putVehicleOnTrack(carAIScriptHolder, false);
        }

        StartCoroutine(CreateVehiclesDuringRace());
    }

    

    /// <summary>
    /// Only the car's front node index is tested, against the window [earliestAllowedVehicleIndex,
    /// furthestAllowedVehicleIndex].
    /// </summary>
    public bool checkIfVehicleNeedsToBeRemoved(UnityCarAIControlScript carAIScript)
    {
        //first, if it's too far behind, remove it from the track
        if (carAIScript.roadNodeInFrontOfBikeIndex < earliestAllowedVehicleIndex)
        {
            removeVehicleFromTrack(carAIScript);
            return true;
        }
        //then if it's too far in front, remove it from the track
        if (carAIScript.roadNodeInFrontOfBikeIndex > furthestAllowedVehicleIndex)
        {
            removeVehicleFromTrack(carAIScript);
            return true;
        }

        //else, we'll keep this vehice in play
        return false;
    }

    
    public bool checkIfWeAreWeInCrazyMode()
    {
        if (areWeInCrazyMode)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    
    /// <summary>
    /// spawnSpeed is the number of seconds between spawn cycles: Low 3, Medium 2, High 1, VeryHigh
    /// 0.75 and VeryVeryHigh 0.5. None makes the gap effectively endless.
    /// </summary>
    public void changeTrafficSystem(TrafficDensity trafficDensityTemp, TrafficDirection trafficDirectionTemp, float trafficSpeed, bool areTheCarsAfterThePlayer = false)
    {
        areWeInCrazyMode = false;
        trafficDensity = trafficDensityTemp;
        trafficDirection = trafficDirectionTemp;
        doVehiclesTargetThePlayer = areTheCarsAfterThePlayer;
        if (trafficDirectionTemp == TrafficDirection.CrazyMode)
        {
            areWeInCrazyMode = true;
        }

        trafficMaxSpeed = trafficSpeed;


        if (trafficDensity == TrafficDensity.None)
        {
            spawnSpeed = 99999999999999999999f;
        }
        else if (trafficDensity == TrafficDensity.Low)
        {
            spawnSpeed = 3f;
        }
        else if (trafficDensity == TrafficDensity.Medium)
        {
            spawnSpeed = 2.0f;
        }
        else if (trafficDensity == TrafficDensity.High)
        {
            spawnSpeed = 1f;
        }
        else if (trafficDensity == TrafficDensity.VeryHigh)
        {
            spawnSpeed = 0.75f;
        }
        else if (trafficDensity == TrafficDensity.VeryVeryHigh)
        {
            spawnSpeed = 0.5f;
        }
        

        if (trafficDirection == TrafficDirection.CrazyMode)
        {
            areWeInCrazyMode = true;
        }


    }

    void putCarRainVehicleOnTrack(UnityCarAIControlScript carAIScript, bool spawnInFrontOfBikes)
    {
        bool spawnInRightSideOfTrack = false;
        int spawnInPosition = 0;
        bool driveCourseBackwards = true;
        spawnInPosition = pickALaneToSpawnAt(out spawnInRightSideOfTrack, out driveCourseBackwards);


        //then get front and back vectors, as well as center vector to base the front and back vectors on.
        Quaternion facingDirectionHolder;
        Vector3 position = getPositionAndDirectionToSpawnVehicle(carAIScript, spawnInPosition, spawnInRightSideOfTrack, spawnInFrontOfBikes, driveCourseBackwards, out facingDirectionHolder, true);

        if (spawnInRightSideOfTrack)
        {
            carAIScript.laneDistanceFromRoadCenter = RightLaneDistanceFromCenter[spawnInPosition];
            carAIScript.shouldDriveOnRightSideOfRoad = true;
        }
        else
        {
            // Left lane offsets are stored negated on the car, so right-side offsets are positive
            // and left-side offsets are negative.
            carAIScript.laneDistanceFromRoadCenter = -LeftLaneDistanceFromCenter[spawnInPosition];
            carAIScript.shouldDriveOnRightSideOfRoad = false;
        }


        carAIScript.carControl.transform.position = position;
        carAIScript.carControl.transform.rotation = facingDirectionHolder;

        carAIScript.isOnTrack = true;
        carAIScript.carControl.suspendUpdates = false;
        carAIScript.carControl.rigidbody.isKinematic = false;
        carAIScript.driveCourseBackwards = driveCourseBackwards;





        carAIScript.carControl.rigidbody.velocity = Vector3.zero;
        carAIScript.carControl.rigidbody.angularVelocity = Vector3.zero;
        carAIScript.carControl.ReEnableVehicle();
        carAIScript.carControl.rigidbody.AddRelativeTorque(UnityEngine.Random.onUnitSphere * 5, ForceMode.VelocityChange);

        // The push aims at the marker 58 nodes behind the front spawn index, flattened to the
        // horizontal, so falling cars are thrown back toward the players. ForceMode.Acceleration
        // ignores mass, so every car type gets the same push.
        Vector3 relativeVec = pathfindingMarkers[furthestVehicleSpawnLocationIndex - 58] - carAIScript.transform.position;
        relativeVec.y = 0;
        relativeVec = relativeVec.normalized;
        carAIScript.carControl.rigidbody.AddForce(relativeVec * 1150, ForceMode.Acceleration);

        if (driveCourseBackwards)
        {
            carAIScript.carTransform.GetComponent<CarMotionBlurToggle>().ToggleMotionBlur(true, carAIScript.carControl.allVehicleMeshes);
        }
        else
        {
            carAIScript.carTransform.GetComponent<CarMotionBlurToggle>().ToggleMotionBlur(false, carAIScript.carControl.allVehicleMeshes);
        }

        carAIScript.StopAllCoroutines();
        //brake override and whatnot
        carAIScript.findRoadNodesBetweenBikeAIPathfinding(false);
        Vector3 discardVector;
        carAIScript.distanceFromCenterOfRoad = Pathfinding.Mathfx.getDistanceFromRoadCenter(carAIScript.roadNodeBehindBike, carAIScript.roadNodeInFrontOfBike, position, out discardVector);

        StartCoroutine(carAIScript.VehicleUpdate());
    }

    void putVehicleOnTrack(UnityCarAIControlScript carAIScript, bool spawnInFrontOfBikes)
    {
        bool spawnInRightSideOfTrack = false;
        int spawnInPosition = 0;
        bool driveCourseBackwards = true;
        spawnInPosition = pickALaneToSpawnAt(out spawnInRightSideOfTrack, out driveCourseBackwards);

        // These early returns leave isOnTrack false, so the car stays in the pool for a later
        // cycle. The lane pick has already updated lastLaneWeSpawnedOn.
        if (trafficDirection == TrafficDirection.NormalFlow)
        {
            if (!spawnInRightSideOfTrack && !spawnInFrontOfBikes)
                return;
        }

        // In AllOncoming, only front spawns are placed, and any spawn behind the players is
        // dropped.
        if (trafficDirection == TrafficDirection.AllOncoming)
        {
            if (!spawnInFrontOfBikes)
                return;
        }
        

        //then get front and back vectors, as well as center vector to base the front and back vectors on.
        Quaternion facingDirectionHolder;
        // This writes the car's road node fields before the overlap and lane-only checks below. A
        // car rejected there keeps those values while parked.
        Vector3 position = getPositionAndDirectionToSpawnVehicle(carAIScript, spawnInPosition, spawnInRightSideOfTrack, spawnInFrontOfBikes, driveCourseBackwards, out facingDirectionHolder);
        if (checkForOverlappingVehicles(position))
            return;

        if (spawnInRightSideOfTrack)
        {
            if (trafficDirection == TrafficDirection.LeftLaneOnly)
                return;
            carAIScript.laneDistanceFromRoadCenter = RightLaneDistanceFromCenter[spawnInPosition];
            carAIScript.shouldDriveOnRightSideOfRoad = true;
        }
        else
        {
            if (trafficDirection == TrafficDirection.RightLaneOnly)
                return;
            carAIScript.laneDistanceFromRoadCenter = -LeftLaneDistanceFromCenter[spawnInPosition];
            carAIScript.shouldDriveOnRightSideOfRoad = false;
        }


        carAIScript.carControl.transform.position = position;
        carAIScript.carControl.transform.rotation = facingDirectionHolder;

        carAIScript.isOnTrack = true;
        carAIScript.carControl.suspendUpdates = false;
        carAIScript.carControl.rigidbody.isKinematic = false;
        carAIScript.driveCourseBackwards = driveCourseBackwards;





        // Pooled rigidbodies can keep the velocity they had when parked, so both velocities are
        // zeroed after physics is turned back on.
        carAIScript.carControl.rigidbody.velocity = Vector3.zero;
        carAIScript.carControl.rigidbody.angularVelocity = Vector3.zero;
        carAIScript.carControl.ReEnableVehicle();


        if (driveCourseBackwards)
        {
            carAIScript.carTransform.GetComponent<CarMotionBlurToggle>().ToggleMotionBlur(true,carAIScript.carControl.allVehicleMeshes);
        }
        else
        {
            carAIScript.carTransform.GetComponent<CarMotionBlurToggle>().ToggleMotionBlur(false, carAIScript.carControl.allVehicleMeshes);
        }


        // Coroutines left on the car script are stopped and its road nodes recomputed before
        // VehicleUpdate starts, so the update begins from the new spawn position.
        carAIScript.StopAllCoroutines();
        //brake override and whatnot
        carAIScript.findRoadNodesBetweenBikeAIPathfinding(false);
        Vector3 discardVector;
        carAIScript.distanceFromCenterOfRoad = Pathfinding.Mathfx.getDistanceFromRoadCenter(carAIScript.roadNodeBehindBike, carAIScript.roadNodeInFrontOfBike, position, out discardVector);

        // The coroutine is owned by this controller, not by the car script, so it ends if this
        // component is disabled or destroyed.
        StartCoroutine(carAIScript.VehicleUpdate());
    }


    /// <summary>
    /// Setting isOnTrack to false returns the car to the pool. It is repaired, frozen and parked at
    /// y -8000 at a random X and Z from 0 to 59999.
    /// </summary>
    void removeVehicleFromTrack(UnityCarAIControlScript carAIScript)
    {
        carAIScript.isOnTrack = false;
        carAIScript.carControl.repairVehicle();
        carAIScript.carControl.suspendUpdates = true;
        carAIScript.carControl.rigidbody.isKinematic = true;
        carAIScript.carControl.transform.position = new Vector3(UnityEngine.Random.Range(0, 60000),-8000, UnityEngine.Random.Range(0, 60000));
    }

    void Update()
    {
        if (!isCarRainModeOn)
            return;

        // The storm cloud tracks the marker 50 nodes behind the front spawn index and floats 45
        // units above it.
        int cloudTargetMarkerIndex = furthestVehicleSpawnLocationIndex - 50;

        // The index is checked because the front spawn index can be smaller than 50.
        if (pathfindingMarkers.Count > cloudTargetMarkerIndex && -1 < cloudTargetMarkerIndex)
        {
            Vector3 targetPoint = pathfindingMarkers[cloudTargetMarkerIndex];
            targetPoint.y = targetPoint.y + 45;
            Vector3 adjustingVector = targetPoint - carStormTransform.position;

            //if it's too far away, just teleport it over
            if (adjustingVector.sqrMagnitude > 250000)
            {
                carStormTransform.position = targetPoint;
                return;
            }
            //and then have it lerp to that point
            carStormTransform.position = carStormTransform.position + (adjustingVector * .8f * Time.deltaTime);
        }
        
    }

    Vector3 getPositionAndDirectionToSpawnVehicle(UnityCarAIControlScript carAIScript, int lane, bool rightSideOfTrack, bool spawnInFrontOfBikes, bool isOncomingTraffic, out Quaternion facingDirection, bool areWeRainingCars = false)
    {
        if (areWeRainingCars)
            spawnInFrontOfBikes = true;

        List<Vector3> pathfindingMarkers = AIGameController.AIGameControllerScript.AIPathingRoadMarkers;
        Vector3 sideVector;
        // Right lanes use sign +1 and left lanes -1. Stored lane distances are positive, and the
        // side sign is applied here.
        float sideSign = 1;
        List<float> laneDistanceFromCenter = RightLaneDistanceFromCenter;
        if (rightSideOfTrack)
        {
            sideSign = 1;
        }
        else
        {
            sideSign = -1;
            laneDistanceFromCenter = LeftLaneDistanceFromCenter;
        }


        
        

        if (spawnInFrontOfBikes)
        {
            // Unity is left-handed, so Cross(forward, up) points to the road's left. Subtracting
            // it times the distance and sideSign moves right lanes to the right and left lanes to
            // the left.
            sideVector = Vector3.Cross(pathfindingMarkers[furthestVehicleSpawnLocationIndex] - pathfindingMarkers[furthestVehicleSpawnLocationIndex - 1], Vector3.up).normalized;

            if (isOncomingTraffic)
            {
                facingDirection = Quaternion.LookRotation((pathfindingMarkers[furthestVehicleSpawnLocationIndex - 1] - pathfindingMarkers[furthestVehicleSpawnLocationIndex]).normalized);
                carAIScript.roadNodeBehindBike = pathfindingMarkers[furthestVehicleSpawnLocationIndex];
                carAIScript.roadNodeBehindBikeIndex = furthestVehicleSpawnLocationIndex;
                carAIScript.roadNodeInFrontOfBike = pathfindingMarkers[furthestVehicleSpawnLocationIndex - 1];
                carAIScript.roadNodeInFrontOfBikeIndex = furthestVehicleSpawnLocationIndex - 1;
            }
            else
            {
                facingDirection = Quaternion.LookRotation((pathfindingMarkers[furthestVehicleSpawnLocationIndex] - pathfindingMarkers[furthestVehicleSpawnLocationIndex - 1]).normalized);
                carAIScript.roadNodeBehindBike = pathfindingMarkers[furthestVehicleSpawnLocationIndex - 1];
                carAIScript.roadNodeBehindBikeIndex = furthestVehicleSpawnLocationIndex - 1;
                carAIScript.roadNodeInFrontOfBike = pathfindingMarkers[furthestVehicleSpawnLocationIndex];
                carAIScript.roadNodeInFrontOfBikeIndex = furthestVehicleSpawnLocationIndex;
            }
            Vector3 frontVector = pathfindingMarkers[furthestVehicleSpawnLocationIndex] - (sideVector * laneDistanceFromCenter[lane] * sideSign);

            // Rain cars spawn 26 nodes back from the front spawn index and 75 units up, so they
            // fall onto the road. This overrides the front position and road nodes set above but
            // keeps the facing from above.
            if (areWeRainingCars)
            {
                int rainSpawnIndex = furthestVehicleSpawnLocationIndex - 26;
                sideVector = Vector3.Cross(pathfindingMarkers[rainSpawnIndex] - pathfindingMarkers[rainSpawnIndex - 1], Vector3.up).normalized;
                frontVector = pathfindingMarkers[rainSpawnIndex] - (sideVector * laneDistanceFromCenter[lane] * sideSign);
                frontVector.y = frontVector.y + 75;
                carAIScript.roadNodeBehindBike = pathfindingMarkers[rainSpawnIndex - 1];
                carAIScript.roadNodeBehindBikeIndex = rainSpawnIndex - 1;
                carAIScript.roadNodeInFrontOfBike = pathfindingMarkers[rainSpawnIndex];
                carAIScript.roadNodeInFrontOfBikeIndex = rainSpawnIndex;
            }


           
            




            return frontVector;
        }
        else
        {
            // Behind spawns use the segment from this index to the next one for the side direction
            // and facing.
            sideVector = Vector3.Cross(pathfindingMarkers[earliestVehicleSpawnLocationIndex + 1] - pathfindingMarkers[earliestVehicleSpawnLocationIndex], Vector3.up).normalized;

            if (isOncomingTraffic)
            {
                facingDirection = Quaternion.LookRotation((pathfindingMarkers[earliestVehicleSpawnLocationIndex] - pathfindingMarkers[earliestVehicleSpawnLocationIndex + 1]).normalized);
                carAIScript.roadNodeBehindBike = pathfindingMarkers[earliestVehicleSpawnLocationIndex];
                carAIScript.roadNodeBehindBikeIndex = earliestVehicleSpawnLocationIndex;
                carAIScript.roadNodeInFrontOfBike = pathfindingMarkers[earliestVehicleSpawnLocationIndex - 1];
                carAIScript.roadNodeInFrontOfBikeIndex = earliestVehicleSpawnLocationIndex - 1;
            }
            else
            {
                facingDirection = Quaternion.LookRotation((pathfindingMarkers[earliestVehicleSpawnLocationIndex + 1] - pathfindingMarkers[earliestVehicleSpawnLocationIndex]).normalized);
                carAIScript.roadNodeBehindBike = pathfindingMarkers[earliestVehicleSpawnLocationIndex - 1];
                carAIScript.roadNodeBehindBikeIndex = earliestVehicleSpawnLocationIndex - 1;
                carAIScript.roadNodeInFrontOfBike = pathfindingMarkers[earliestVehicleSpawnLocationIndex];
                carAIScript.roadNodeInFrontOfBikeIndex = earliestVehicleSpawnLocationIndex;
            }
            Vector3 backVector = pathfindingMarkers[earliestVehicleSpawnLocationIndex] - (sideVector * laneDistanceFromCenter[lane] * sideSign);

            if (areWeRainingCars)
            {
                backVector.y = backVector.y + 100;
            }
            
            return backVector;
        }
    }
}
