/*
 * Core of the AI bike controller: team and AI-type settings, startup wiring, weapon choice and
 * road-position tracking. Awake finds the scene and AI game controllers and derives role flags
 * from typeOfAI. setupBikeAI then allocates the trigger list and raycast result holders, copies
 * the shared road markers and node info from AIGameController, measures the bike collider and runs
 * a full road-node search; until it has run, bikeTransform is null and UpdateBikeControls returns
 * at once. findRoadNodesBetweenBikeAIPathfinding refreshes position, speed, heading and road
 * normal, finds the nodes around the bike, and derives the road directions and side-of-road state.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class AIBikeController : PimpedMonoBehaviour
{
    [Tooltip("Every AI Biker is on a team.  AI Bikers will not attack other bikers that are on the same team, but will attack everyone who's not on their team.  This goes for attacking other AI and Player team members.")]
    public int AITeam;

    [Tooltip("this will be used to display the current AI algorithm that is running.")]
    public GameObject textMeshPrefab;

    public enum AIType
    {
        None,
        KickAI,
        StrongAttackAI,
        AttackingAI,
        FakePlayerAI,
        SitStillAI,
        debugDriveForwardAI,
        DeflectionAI,
    }
    /// <summary>
    /// Read in initializeAIType to set the role flags, and checked each update for the sit-still
    /// and drive-forward types.
    /// </summary>
    public AIType typeOfAI = AIType.None;
    public enum AIDifficulty
    {
        Easy,
        Normal,
        Hard,
        VeryHard,
        PerfectDeflect
    }
    public enum AIParryDifficulty
    {
        Easy,
        Normal,
        Hard,
        VeryHard
    }
    [Tooltip("Changing this does nothing! This is only for debug purposes.")]
    public AIDifficulty bikeDifficultyDebug;
    [HideInInspector]
    public BikeScriptAI bikeScriptAI;
    [Tooltip("The script that takes inputs from gamepads and other input devices and translates them into recognizable button presses.")]
    public InputManagerScript inputController;
    [Tooltip("The main script that controls our bike movements.")]
    public BikeScript bikeScript;

    /// <summary>
    /// When assigned, driveOnPath moves it onto the current steering target.
    /// </summary>
    private Transform currentDestination;

    [Tooltip("How far from the center of the bike our actor is able to kick.  The AI needs to know this so it knows when it can try to initiate a kick.")]
    private float kickRange = 2f;
    private Vector3 currentBikeHeading = Vector3.zero;

    public bool pushingAI = false;
    public bool strongAttackAI = false;
    public bool drivingOffRoad = false;

    public int currentRacePosition = 1;

    public bool isAIInKickingZone = false;

    public bool isAIInStayOnRoadZone = false;

    [HideInInspector]
    public bool lockRacerPosition = false;
    public float HorizontalSpaceToKeepBetweenAI = 3;
    public float VerticalSpaceToKeepBetweenAI = 5;
    public bool separateFromOtherAIs = true;
    /// <summary>
    /// Assigned only in setupBikeAI.
    /// </summary>
    private Transform bikeTransform;

    /// <summary>
    /// Set from currentPosition at each road search, so the two together give the move since the
    /// previous search.
    /// </summary>
    private Vector3 lastPosition = Vector3.one;

    // cache the reference to our raycast results for easy access later.
    ForwardRayCastResults forwardRayCastResults;
    /// <summary>
    /// A separate holder for the thin sensing rays, so the capsule-cast results are not
    /// overwritten.
    /// </summary>
    ForwardRayCastResults sensoryForwardRayCastResults;

    GameObject roadGameObject;

    Weapon[] weapons;
    WeaponSelectionScript weaponSelectionScript;

    public Transform[] playerTransforms;
    public BikeScript[] playerBikeScripts;
    public float roadRadius = 0f;
    /// <summary>
    /// Measured from the collider bounds in setupBikeAI; all cast spacing scales with it.
    /// </summary>
    float bikeWidth = 0;
    /// <summary>
    /// Shared node array from AIGameController; each road search writes every searched node's
    /// distance to the bike into it.
    /// </summary>
    roadNodeDistances[] roadNodeInfo;

    /// <summary>
    /// Array copy of AIPathingRoadMarkers made at setup, used by driveOnPath for the sideways
    /// direction.
    /// </summary>
    public Vector3[] AIRoadMarkers;
    public float radiusToCheckForInLaneCarAvoidance = 65f;
    public GameObject CombatObject;
    MeleeCombatScript meleeCombatScript;
    AIGameController AIGameControllerScript;
    SceneControllerScript GameControllerScript;
    bool meleeWeaponSelected = false, projectileWeaponSelected = false;

    [HideInInspector]
    public TextMesh textMeshToShowAIState;
    float bikeLength;
    public MeleeWeapon bestMeleeWeapon;
    public bool isAIPlayer = false;

    public Vector3 roadNodeBehindBike;
    public int roadNodeBehindBikeIndex = 0;
    public Vector3 roadNodeInFrontOfBike;
    public int roadNodeInFrontOfBikeIndex = 0;

    bool drawDebugRays = false;
    public float currentForwardSpeed = 0f;
    /// <summary>
    /// Refers to the same list object as AIGameController's field.
    /// </summary>
    List<Vector3> AIPathingRoadMarkers;

    private Vector3 currentPosition;
    public int currentLookAheadIndex;
    public float currentLookAheadDistance;
    public Vector2 unitVecTowardTarget;

    /// <summary>
    /// Requires a SceneControllerScript in the scene with an AIGameController on the same object,
    /// and an assigned CombatObject.
    /// </summary>
    void Awake()
    {
        GameControllerScript = (SceneControllerScript)FindObjectOfType(typeof(SceneControllerScript));
        AIGameControllerScript = GameControllerScript.GetComponent<AIGameController>();

        if (GameControllerScript.showAIStatesDEBUG)
        {
            CreateAIDebugTextMesh();
        }

        meleeCombatScript = CombatObject.GetComponent<MeleeCombatScript>();

        initializeAIType();
    }

    void CreateAIDebugTextMesh()
    {
        // Spawned 5 units above the bike in its local frame and not parented to it.
        GameObject TextMeshObject = (GameObject)Instantiate(textMeshPrefab, transform.TransformPoint(new Vector3(0, 5.0f, 0)), Quaternion.identity);
        textMeshToShowAIState = TextMeshObject.GetComponent<TextMesh>();
        textMeshToShowAIState.text = "Test State";
        textMeshToShowAIState.color = Color.black;
    }

    /// <summary>
    /// Resets the role flags and sets them per AI type; a type other than None on a bike whose
    /// input device is not AI is forced to None, and None marks the bike as a player. DeflectionAI
    /// matches no branch, so it ends with all flags false and is steered as a plain AI.
    /// </summary>
    void initializeAIType()
    {
        pushingAI = false;
        isAIPlayer = false;
        strongAttackAI = false;
        isPlayer = false;

        if (((this.typeOfAI != AIType.None) && (this.bikeScript.GetComponent<InputManagerScript>().inputDevice != InputManagerScript.EnumInputDevice.AI)))
        {
            Debug.Log("Our Actor does not have its inputmanager script set to AI yet it has it's AI script set to a type other than 'None'!!!  Changing to 'None'!", this.gameObject);
            this.typeOfAI = AIType.None;
        }
        else if ((this.typeOfAI == AIType.None) && (this.bikeScript.GetComponent<InputManagerScript>().inputDevice == InputManagerScript.EnumInputDevice.AI))
        {
            Debug.Log("WARNING!!!!! Actor " + this.gameObject.name + " has its inputmanager script set to AI but it's AIType in the AIBikeController script is set to 'None'", this.gameObject);
        }

        if (typeOfAI == AIType.KickAI)
        {
            pushingAI = true;
            isPlayer = false;
        }
        else if (typeOfAI == AIType.StrongAttackAI)
        {
            strongAttackAI = true;
            isPlayer = false;
        }
        else if (typeOfAI == AIType.FakePlayerAI)
        {
            isAIPlayer = true;
            isPlayer = false;
        }
        else if (typeOfAI == AIType.None)
        {
            pushingAI = false;
            isAIPlayer = false;
            strongAttackAI = false;
            isPlayer = true;
        }
        else if (typeOfAI == AIType.SitStillAI || typeOfAI == AIType.AttackingAI || typeOfAI == AIType.debugDriveForwardAI)
        {
            pushingAI = false;
            isAIPlayer = false;
            strongAttackAI = false;
            isPlayer = false;
        }
    }

    /// <summary>
    /// Must run after Awake, since it reads AIGameControllerScript.
    /// </summary>
    public void setupBikeAI()
    {
        bikeOnBikeGameObjectTransformsInsideDistanceTriggerZone = new List<Transform>();

        weaponSelectionScript = bikeScript.gameObject.GetComponent<ActorReferencesScript>().myCombatObject.GetComponent<WeaponSelectionScript>();
        weapons = weaponSelectionScript.weaponInventory;

        ControlUpdateFrequencyInSeconds = AIGameControllerScript.ControlUpdateFrequencyInSeconds;
        AIPathingRoadMarkers = AIGameControllerScript.AIPathingRoadMarkers;

        sensoryForwardRayCastResults = new ForwardRayCastResults();
        forwardRayCastResults = new ForwardRayCastResults();

        bikeTransform = this.bikeScript.transform;

        currentPosition = bikeTransform.position;

        if (FindObjectOfType<RoadObjectScript>())
        {
            roadGameObject = FindObjectOfType<RoadObjectScript>().gameObject;
        }

        if (roadGameObject == null)
        {
            Debug.Log("无法找到道路目标，道路目标必须有道路标志。");
        }
        else
        {
            // Half the road width minus 2: a width of 20 gives 8 and a driveable limit of 8 − 8/3
            // ≈ 5.33; without a road both stay 0.
            roadRadius = roadGameObject.GetComponent<RoadObjectScript>().roadWidth * 0.5f - 2f;
        }

        maxDriveableRoadRadius = roadRadius - (roadRadius / 3);

        playerTransforms = AIGameControllerScript.playerTransforms;

        playerBikeScripts = AIGameControllerScript.playerBikeScripts;

        roadNodeInfo = AIGameControllerScript.roadNodeInfoForAIPathing;

        AIRoadMarkers = AIPathingRoadMarkers.ToArray();

        bikeWidth = bikeTransform.collider.bounds.size.x;
        bikeLength = bikeTransform.collider.bounds.size.z;

        // A full search places the bike on the road before its first control update.
        findRoadNodesBetweenBikeAIPathfinding(true, false);
    }

    /// <summary>
    /// Starts three nodes past the node in front of the bike, or at that node near the end of
    /// roadNodeInfo, then steps forward through AIPathingRoadMarkers until a marker is at least 30
    /// units away or the last marker is reached. With the front node at 10 and markers 13, 14 and
    /// 15 at 18, 26 and 33 units, the index ends at 15. One index is used for both roadNodeInfo and
    /// AIPathingRoadMarkers.
    /// </summary>
    void calculateCurrentLookAheadIndexUsingRoadMarkers()
    {
        float distToCurrentLookAheadMarker;

        if ((roadNodeInFrontOfBikeIndex + 3) < (roadNodeInfo.Length))
        {
            currentLookAheadIndex = roadNodeInFrontOfBikeIndex + 3;
            distToCurrentLookAheadMarker = Vector3.Distance(currentPosition, roadNodeInfo[(roadNodeInFrontOfBikeIndex + 3)].roadNodeLocation);
        }
        else
        {
            currentLookAheadIndex = roadNodeInFrontOfBikeIndex;
            distToCurrentLookAheadMarker = Vector3.Distance(currentPosition, roadNodeInFrontOfBike);
        }

        while (distToCurrentLookAheadMarker < 30f)
        {
            if (currentLookAheadIndex == (AIPathingRoadMarkers.Count - 1))
            {
                break;
            }

            currentLookAheadIndex++;
            distToCurrentLookAheadMarker = Vector3.Distance(currentPosition, AIPathingRoadMarkers[currentLookAheadIndex]);
        }
    }

    /// <summary>
    /// Picks the melee weapon with the most base damage, keeping the earlier slot on ties, and
    /// presses that slot's choose button for one update; returns false when the inventory holds no
    /// melee weapon. Only the left, up and right slots map to a button pair.
    /// </summary>
    bool selectBestMeleeWeapon()
    {
        bestMeleeWeapon = null;
        int currSlot = 0, slot = 0;

        weapons = weaponSelectionScript.weaponInventory;

        foreach (Weapon weapon in weapons)
        {
            if (weapon != null)
            {
                // Subclasses of MeleeWeapon count as melee weapons too.
                if ((weapon.GetType() == typeof(MeleeWeapon)) || (weapon.GetType().IsSubclassOf(typeof(MeleeWeapon))))
                {
                    if (bestMeleeWeapon == null)
                    {
                        bestMeleeWeapon = (MeleeWeapon)weapon;
                        slot = currSlot;
                    }
                    else if (bestMeleeWeapon.WeaponBaseAttackDamagePts < ((MeleeWeapon)weapon).WeaponBaseAttackDamagePts)
                    {
                        bestMeleeWeapon = (MeleeWeapon)weapon;
                        slot = currSlot;
                    }
                }
            }
            currSlot++;
        }

        if (bestMeleeWeapon == null)
        {
            return false;
        }
        else
        {
            if (slot == (int)WeaponSelectionScript.WEAPONSLOT.LEFT)
            {
                inputController.chooseWeaponLeftPressed = true;
                inputController.chooseWeaponLeftReleased = true;
            }
            else if (slot == (int)WeaponSelectionScript.WEAPONSLOT.UP)
            {
                inputController.chooseWeaponUpPressed = true;
                inputController.chooseWeaponUpReleased = true;
            }
            else if (slot == (int)WeaponSelectionScript.WEAPONSLOT.RIGHT)
            {
                inputController.chooseWeaponRightPressed = true;
                inputController.chooseWeaponRightReleased = true;
            }

            return true;
        }
    }

    /// <summary>
    /// Returns the nearest entry of playerTransforms other than this bike, with index -1 and
    /// distance 99999 when there is none; the index counts skipped entries, so it indexes
    /// playerTransforms directly.
    /// </summary>
    void getClosestPlayerDistanceAndIndex(out float distance, out int index)
    {
        distance = 99999f;
        index = -1;
        int i = 0;
        float currDist;

        foreach (Transform currPlayerTransform in playerTransforms)
        {
            if (currPlayerTransform == this.bikeTransform)
            {
                i++;
                continue;
            }
            currDist = (currPlayerTransform.position - currentPosition).magnitude;
            if (currDist < distance)
            {
                distance = currDist;
                index = i;
            }
            i++;
        }
    }

    /// <summary>
    /// Finds the nodes just behind and in front of an arbitrary point, judged by the bike's
    /// heading: among the four closest nodes, the first more than 90 degrees off the heading is
    /// behind and the first at 90 or less is in front. A side that is not found stays Vector3.zero.
    /// It overwrites the shared distances in roadNodeInfo with true distances.
    /// </summary>
    void findRoadNodesBetweenPoint(Vector3 point, out Vector3 roadNodeBehindPoint, out Vector3 roadNodeInFrontOfPoint, out Vector3 directionOfLineBetweenRoadNodes)
    {
        int iterator = 0;
        int lengthOfArray = roadNodeInfo.Length;

        roadNodeInFrontOfPoint = Vector3.zero;
        roadNodeBehindPoint = Vector3.zero;

        for (; iterator != lengthOfArray; iterator++)
        {
            roadNodeInfo[iterator].roadNodeDistanceToBike = Vector3.Distance(point, roadNodeInfo[iterator].roadNodeLocation);
        }

        roadNodeDistances[] currentClosestRoadNodes = RRStaticFunctions.getClosestRoadNodes(roadNodeInfo, 4, 0, roadNodeInfo.Length);

        iterator = 0;

        bool foundInFront = false;
        bool foundBehind = false;

        while (iterator != currentClosestRoadNodes.Length)
        {
            if (Vector3.Angle(currentBikeHeading, currentClosestRoadNodes[iterator].roadNodeLocation - point) > 90f)
            {
                if (foundBehind)
                {
                    iterator++;
                    continue;
                }

                roadNodeBehindPoint = currentClosestRoadNodes[iterator].roadNodeLocation;
                foundBehind = true;
            }
            else
            {
                if (foundInFront)
                {
                    iterator++;
                    continue;
                }
                roadNodeInFrontOfPoint = currentClosestRoadNodes[iterator].roadNodeLocation;
                foundInFront = true;

            }

            if (foundInFront && foundBehind)
            {
                break;
            }

            iterator++;
        }

        directionOfLineBetweenRoadNodes = (roadNodeInFrontOfPoint - roadNodeBehindPoint).normalized;
    }

    /// <summary>
    /// Refreshes position, speed, heading and road normal, then finds the road nodes behind and in
    /// front of the bike within a window of roadNodeInfo and derives the road directions and
    /// side-of-road state from them.
    /// </summary>
    public void findRoadNodesBetweenBikeAIPathfinding(bool searchAllNodes, bool searchExtendedNodes = false)
    {
        // Saved before currentPosition changes, so UpdateBikeControls can measure the move between
        // searches.
        lastPosition = currentPosition;
        currentPosition = bikeTransform.position;

        currentForwardSpeed = this.bikeScript.GetForwardSpeed();
        currentBikeHeading = this.bikeScript.thisBikeTransformForward;
        Vector3 roadNormalInLocalSpace = this.bikeScript.localNormal;
        // The normal's local z is dropped before converting to world space.
        roadNormal = this.bikeScript.transform.TransformDirection(roadNormalInLocalSpace.x, roadNormalInLocalSpace.y, 0f);

        int iterator = 0;

        // A full search covers indices 0 to Length − 2; otherwise the window is the current nodes
        // widened by 4 on each side, or by 55 for an extended search, clamped to the same range.
        // With the behind node at 2 and the front node at 3, the short window is 0 to 7.
        int start_index = 0;
        int stop_index = roadNodeInfo.Length - 2;

        if (!searchAllNodes)
        {
            if (searchExtendedNodes)
            {
                start_index = Mathf.Clamp(roadNodeBehindBikeIndex - 55, 0, roadNodeInfo.Length - 2);
                stop_index = Mathf.Clamp(roadNodeInFrontOfBikeIndex + 55, 0, roadNodeInfo.Length - 2);
            }
            else
            {
                start_index = Mathf.Clamp(roadNodeBehindBikeIndex - 4, 0, roadNodeInfo.Length - 2);
                stop_index = Mathf.Clamp(roadNodeInFrontOfBikeIndex + 4, 0, roadNodeInfo.Length - 2);
            }
        }

        // A reversed window is swapped; a window of one node cannot give a pair, so the previous
        // nodes are kept.
        if (start_index >= stop_index)
        {
            int temp_iterator = start_index;
            start_index = stop_index;
            stop_index = temp_iterator;

            if (start_index == stop_index)
            {
                return;
            }
        }

        iterator = start_index;

        for (; iterator != (stop_index + 1); iterator++)
        {
            // Squared distances are enough because only their order matters to the closest-node
            // pick.
            roadNodeInfo[iterator].roadNodeDistanceToBike = (currentPosition - roadNodeInfo[iterator].roadNodeLocation).sqrMagnitude;
        }

        roadNodeDistances[] currentClosestRoadNodes = RRStaticFunctions.getClosestRoadNodes(roadNodeInfo, 4, start_index, stop_index);

        iterator = 0;

        bool foundInFront = false;
        bool foundBehind = false;

        if (currentClosestRoadNodes.Length == 0)
        {
            return;
        }

        while (iterator != currentClosestRoadNodes.Length)
        {
            if (currentClosestRoadNodes[iterator] == null)
            {
                return;
            }

            // A node more than 90 degrees off the heading is behind the bike; the first such node
            // and the first other node among the closest four are kept.
            if (Vector3.Angle(currentBikeHeading, currentClosestRoadNodes[iterator].roadNodeLocation - currentPosition) > 90f)
            {
                if (foundBehind)
                {
                    iterator++;
                    continue;
                }

                roadNodeBehindBike = currentClosestRoadNodes[iterator].roadNodeLocation;
                roadNodeBehindBikeIndex = currentClosestRoadNodes[iterator].NodeIndex;
                foundBehind = true;
            }
            else
            {
                if (foundInFront)
                {
                    iterator++;
                    continue;
                }
                roadNodeInFrontOfBike = currentClosestRoadNodes[iterator].roadNodeLocation;
                roadNodeInFrontOfBikeIndex = currentClosestRoadNodes[iterator].NodeIndex;
                foundInFront = true;

            }

            if (foundInFront && foundBehind)
            {
                break;
            }

            iterator++;
        }

        // With only one side found, the other becomes its index neighbour: a behind node at 41
        // gives a front node at 42, and a front node at 42 gives a behind node at 41.
        if (!foundInFront)
        {
            if (!foundBehind)
            {
                roadNodeInFrontOfBikeIndex = currentClosestRoadNodes[iterator].NodeIndex;
                roadNodeInFrontOfBike = roadNodeInfo[roadNodeInFrontOfBikeIndex].roadNodeLocation;
            }
            else
            {
                roadNodeInFrontOfBikeIndex = Mathf.Clamp(roadNodeBehindBikeIndex + 1, 0, roadNodeInfo.Length - 1);
                roadNodeInFrontOfBike = roadNodeInfo[roadNodeInFrontOfBikeIndex].roadNodeLocation;
            }
        }

        if (!foundBehind)
        {
            if (!foundInFront)
            {
                roadNodeBehindBikeIndex = currentClosestRoadNodes[iterator].NodeIndex;
                roadNodeBehindBike = roadNodeInfo[roadNodeBehindBikeIndex].roadNodeLocation;
            }
            else
            {
                roadNodeBehindBikeIndex = Mathf.Clamp(roadNodeInFrontOfBikeIndex - 1, 0, roadNodeInfo.Length - 1);
                roadNodeBehindBike = roadNodeInfo[roadNodeBehindBikeIndex].roadNodeLocation;
            }
        }

        directionToNextRoadNode = (roadNodeInFrontOfBike - roadNodeBehindBike).normalized;

        // Three past the front node where that exists, otherwise the plain segment direction.
        if ((roadNodeInFrontOfBikeIndex + 3) < roadNodeInfo.Length)
        {
            directionTo4thRoadNodeAhead = (roadNodeInfo[roadNodeInFrontOfBikeIndex + 3].roadNodeLocation - roadNodeBehindBike).normalized;
        }
        else
        {
            directionTo4thRoadNodeAhead = directionToNextRoadNode;
        }

        if (drawDebugRays)
        {
            Debug.DrawRay(currentPosition, directionToNextRoadNode.normalized, Color.blue, 0.25f);
            Debug.DrawRay(currentPosition, roadNormal.normalized, Color.black, 0.25f);
        }

        // Computed before updateBikeOnRoadLocation, which uses it to decide the side of the road.
        leftVectorRelativeToNextRoadNode =
            (Vector3.Cross(directionToNextRoadNode, roadNormal)).normalized;

        updateBikeOnRoadLocation();
    }

    public bool isThisAPlayer()
    {
        return this.isPlayer;
    }
}
