/*
 * Builds the AI road path once from the children of a scene object named Markers, then drives
 * every AI bike from FixedUpdate. Awake stores the static instance and fills AIPathingRoadMarkers
 * and roadNodeInfoForAIPathing. Start can label each marker with its index. secondarySetup
 * prepares the bikes, starts the player-list coroutine and switches on the FixedUpdate cycle. That
 * cycle alternates a pass that refreshes each bike's road nodes with a round that updates bike
 * controls a few bikes per physics tick, while GetClosestMarkerPosition maps any position onto the
 * marker list.
 */
using System.Collections;

using UnityEngine;

using System.Collections.Generic;

using Pathfinding;

public class AIGameController : PimpedMonoBehaviour
{
	public List<AIBikeController> AllAIScripts = new List<AIBikeController> ();
	
	/// <summary>
	/// Final path points: spline points of the interior marker segments, followed by
	/// AIPathingRoadMarkersLastMarkerPoints; indices match roadNodeInfoForAIPathing.
	/// </summary>
	public List<Vector3> AIPathingRoadMarkers = new List<Vector3>();
	
	[Tooltip("store the points between the last two markers because you can't spline these markers.")]
	public List<Vector3> AIPathingRoadMarkersLastMarkerPoints = new List<Vector3>();
	
	[Tooltip("store the straight line markers between two road markers, this is mostly for debug purposes.")]
	public List<Vector3> StraightLineRoadMarkers = new List<Vector3>();
	
	FinishLineRaceScript finishLineRaceScriptPrivate;

    public bool debugCollisions;

	public roadNodeDistances[] roadNodeInfoForAIPathing;
	public Vector3[] orderedMarkerArray;

	[HideInInspector]
	public Transform[] playerTransforms;
	[HideInInspector]
	public BikeScript[] playerBikeScripts;
	
	[Tooltip("Draw the little numbers all over the road")]
	public bool debugDrawPathfindingIndices = true;
	
	[HideInInspector]
	public static AIGameController AIGameControllerScript;
	
	public GameObject textMeshPrefab;
	
	/// <summary>
	/// Chooses which FixedUpdate pass runs: true for the road-node refresh, false for the
	/// control-update round; each pass flips it when it finishes.
	/// </summary>
	bool updateAIRoadNodePositions = true;
	
	public AIBikeController.AIDifficulty bikeDifficulty = AIBikeController.AIDifficulty.VeryHard;
	
	[Tooltip("AI Difficulty of how often AI trys to Parry")]
	public AIBikeController.AIParryDifficulty bikeParryDifficulty = AIBikeController.AIParryDifficulty.VeryHard;
	
	public float ControlUpdateFrequencyInSeconds = 0.05f;
	
	bool runAIUpdates;
	
	/// <summary>
	/// Throttle for FixedUpdate: at 0 the next tick does no AI work and sets it to 1; passes that
	/// return early set it to 1 so the following tick runs as well.
	/// </summary>
	int AIUpdateScriptFixedUpdateIterator;
	
	/// <summary>
	/// Index where the road-node pass resumes after ending a tick early on an off-road bike.
	/// </summary>
	int findRoadNodesLoopIndice;
	
	/// <summary>
	/// Next bike for the control-update round; reset to 0 when the round reaches the end of
	/// AllAIScripts.
	/// </summary>
	int AIUpdateLoopIndice;
	
	public FinishLineRaceScript finishLineRaceScript
	{
		get
		{
			return finishLineRaceScriptPrivate;
		}
	}
	
	void Awake()
	{
		AIGameControllerScript = this;
		
		initialSetup();
	}
	
	public void initialSetup()
	{
		GetRaceMarkers();
	}
	
	void Start ()
	{
		if(debugDrawPathfindingIndices)
		{
			initializeDebugDrawPathfindingIndices();
		}
		
		finishLineRaceScriptPrivate = FindObjectOfType<FinishLineRaceScript>();
	}
	
	/// <summary>
	/// Relies on Awake having already filled AIPathingRoadMarkers; each marker gets a text mesh
	/// showing its list index.
	/// </summary>
	void initializeDebugDrawPathfindingIndices()
	{
		int indexNum = 0;
		
		foreach(Vector3 roadMarker in AIGameControllerScript.AIPathingRoadMarkers)
		{
			GameObject newTextMesh = (GameObject)Instantiate(textMeshPrefab, roadMarker, Quaternion.identity);
			
			TextMesh myTextMesh = newTextMesh.GetComponent<TextMesh>();
			
			myTextMesh.text = indexNum.ToString();
			
			indexNum++;
		}
	}
	
	public void secondarySetup()
	{
		// Bikes that are neither AI nor player lose their TAGPlayer, so buildPlayerList does not
		// count them.
		foreach(AIBikeController bikeScript in AllAIScripts)
        {
            if(bikeScript.isAIPlayer == false && bikeScript.isThisAPlayer() == false)
            {
                Destroy(bikeScript.transform.parent.GetComponent<TAGPlayer>());
            }

        }
		
		foreach(AIBikeController bikeScript in AllAIScripts)
		{

            if (bikeScript.gameObject.activeInHierarchy)
            {
                bikeScript.setupBikeAI();

            }
            else {
                Debug.Log("AI角色" + bikeScript.name + " 已无效，告诉你一声。", gameObject);
            }
		}
		
		// Runs only after every active bike has finished setupBikeAI, giving each one initial road
		// nodes before FixedUpdate starts working.
		foreach(AIBikeController bikeScript in AllAIScripts)
		{
            if (bikeScript.gameObject.activeInHierarchy)
            {
                bikeScript.findRoadNodesBetweenBikeAIPathfinding(true, false);
            }

		}
		
		StartCoroutine(buildPlayerList());
		
		runAIUpdates = true;
	}
	
	IEnumerator buildPlayerList()
	{
		// Destroy takes effect at the end of the frame, so the wait keeps the TAGPlayer components
		// removed in secondarySetup out of the search below.
		yield return new WaitForSeconds(0.25f);
		
		TAGPlayer[] playerGameObjects = FindObjectsOfType<TAGPlayer>();
		
		// The first pass only counts bikes so the arrays can be sized exactly; the second pass
		// fills them in the same order.
		int numberOfPlayersTotal = 0;
		
		foreach(TAGPlayer playerGameObject in playerGameObjects)
		{
			if(playerGameObject.GetComponent<TAGBike>() != null)
			{
				numberOfPlayersTotal++;
			}
		}
		
		playerTransforms = new Transform[numberOfPlayersTotal];
		playerBikeScripts = new BikeScript[numberOfPlayersTotal];
		
		numberOfPlayersTotal = 0;
		
		foreach(TAGPlayer playerGameObject in playerGameObjects)
		{
			if(playerGameObject.GetComponent<TAGBike>() != null && playerGameObject.GetComponent<TAGPlayer>() != null)
			{
				playerTransforms[numberOfPlayersTotal] = playerGameObject.transform;
				playerBikeScripts[numberOfPlayersTotal] = playerGameObject.GetComponent<BikeScript>();
				
				numberOfPlayersTotal++;
			}
		}
		
		// Every AI script receives a reference to the same two arrays.
		foreach(AIBikeController AIScript in AllAIScripts)
		{
			AIScript.playerTransforms = playerTransforms;
			
			AIScript.playerBikeScripts = playerBikeScripts;
		}
	}
	
	void FixedUpdate()
	{       
		if(runAIUpdates == false)
		{
			return;
		}
		
		if(AIUpdateScriptFixedUpdateIterator == 0)
		{
			AIUpdateScriptFixedUpdateIterator ++;
			return;
		}
		
		int loopNum = 0;
		
		// Bikes with an obstacle ahead get an immediate road-node refresh and control update; the
		// break stops after the third such bike, so at most three are handled per tick.
		foreach(AIBikeController AIScript in AllAIScripts)
        {
			if(AIScript.isAnObstacleInFrontOfUs)
			{
				if(AIScript.drivingOffRoad)
				{
					AIScript.findRoadNodesBetweenBikeAIPathfinding(false, true);
				}
				
				else
				{
					AIScript.findRoadNodesBetweenBikeAIPathfinding(false, false);
				}
				
				AIScript.UpdateBikeControls();
				
				loopNum++;
			}
			
			if(loopNum > 2)
			{
				break;
			}
		}
		
		AIUpdateScriptFixedUpdateIterator = 0;

		// Road-node pass: all on-road bikes are refreshed in one tick, but an off-road bike ends
		// the tick after its refresh, so each off-road bike costs one tick. Null or inactive
		// entries are skipped.
		if(updateAIRoadNodePositions)
		{


			while(AllAIScripts.Count > findRoadNodesLoopIndice)
			{
                if (AllAIScripts[findRoadNodesLoopIndice] != null && AllAIScripts[findRoadNodesLoopIndice].gameObject.activeInHierarchy)
                {
                    if (AllAIScripts[findRoadNodesLoopIndice].drivingOffRoad)
                    {
                        AllAIScripts[findRoadNodesLoopIndice].findRoadNodesBetweenBikeAIPathfinding(false, true);

                        AIUpdateScriptFixedUpdateIterator = 1;

                        findRoadNodesLoopIndice++;

                        return;
                    }

                    else
                    {
                        AllAIScripts[findRoadNodesLoopIndice].findRoadNodesBetweenBikeAIPathfinding(false, false);

                        findRoadNodesLoopIndice++;
                    }
                }
                else {
                    findRoadNodesLoopIndice++;
                }
			}

			// Pass done: the flag switches to the control round, and because the iterator is 0 the
			// next tick is skipped.
			findRoadNodesLoopIndice = 0;
			
			updateAIRoadNodePositions = false;
			
			return;
		}

		// Control round: one bike per tick, or two when the list holds more than 10 bikes. Before
		// play has started, the index still advances without updating controls.
		while(AllAIScripts.Count > AIUpdateLoopIndice)
		{
			if(SceneControllerScript.sceneControllerScript.playHasStarted)
			{
				AllAIScripts[AIUpdateLoopIndice].UpdateBikeControls();
				
				if(AllAIScripts.Count > 10)
				{
					AIUpdateLoopIndice ++;
					
					if(AllAIScripts.Count > AIUpdateLoopIndice)
					{
						AllAIScripts[AIUpdateLoopIndice].UpdateBikeControls();
					}
				}				
			}
			
			AIUpdateLoopIndice ++;
			
			AIUpdateScriptFixedUpdateIterator = 1;
			
			return;
		}
		
		// Round finished; the next processed tick starts a new road-node pass.
		AIUpdateLoopIndice = 0;
		
		updateAIRoadNodePositions = true;
	}
	
	/// <summary>
	/// Does nothing if no object named Markers exists, which leaves the arrays null. Child order
	/// sets marker order. Positions are kept in 3D and as a Vector2 of x and z, so the Vector2's y
	/// is world z.
	/// </summary>
	public void GetRaceMarkers ()
	{

		GameObject Markers = GameObject.Find("Markers");

		if (Markers)
        {

			orderedMarkerArray = new Vector3[Markers.transform.childCount];

			List<Vector2> markerPositions = new List<Vector2>();
			List<Vector2> directions = new List<Vector2>();
			List<Vector3> directionsv3 = new List<Vector3>();

			float delta = 5f;
			
			int i = 0;
			
			foreach (Transform marker in Markers.transform)
            {
				markerPositions.Add (new Vector2 (marker.transform.position.x, marker.transform.position.z));
				
				orderedMarkerArray[i] = marker.transform.position;

				i ++;
			}
			
			// directions holds one vector per consecutive pair, so it has one fewer entry than
			// there are markers.
			i = 0;
			while(i != markerPositions.Count)
			{
				if(i + 1 != markerPositions.Count)
				{
					directions.Add(markerPositions[i + 1] - markerPositions[i]);
					directionsv3.Add(orderedMarkerArray[i + 1] - orderedMarkerArray[i]);
				}
				
				i ++;
			}
			
			i = 0;
			
			float lineMagnitude = 0;
			
			Vector2 lineNormalized = Vector2.one;
			
			Vector3 normalizedv3 = Vector3.one;
			
			Vector2 pos = Vector2.zero;
			
			Vector2 localPos = Vector2.zero;
			
			float incrementingAmount = 0;
			
			float j = 0;
			
			float k = 0f;
			
			bool shouldAddAnotherRoadMarker = true;
			
			// Each segment is walked in 5 unit steps counted by j. For example, a 12 unit segment
			// gives straight-line markers at 0, 5 and 10, and the step at 15 is past its end.
			while(i != directions.Count)
			{
				if(j == 0)
				{
					lineNormalized = directions[i].normalized;
					
					lineMagnitude = directions[i].magnitude;
					
					normalizedv3 = directionsv3[i].normalized;
				}
				
				incrementingAmount = delta * j;
				
				// First and last segments advance as soon as a step passes the segment end.
				// Interior segments also need k to pass 0.99, which takes about 100 steps at 0.01
				// each, so they keep stepping beyond their length.
				if(incrementingAmount > lineMagnitude)
				{
					if(k > 0.99f || i == 0 || i == (directions.Count - 1))
					{
						i ++;
						
						j = 0;
						k = 0;
						continue;
					}
				}
				
				pos = markerPositions[i] + (lineNormalized * incrementingAmount);
				
				if(incrementingAmount < lineMagnitude)
				{
					StraightLineRoadMarkers.Add(new Vector3(pos.x,  (orderedMarkerArray[i] + (normalizedv3 * incrementingAmount)).y, pos.y));
				}
				
				Vector3 localPosv3 = new Vector3();
				
				// First and last segments get no spline points because Catmull-Rom needs one
				// marker before and two after; limiting i to 1 through directions.Count - 2 keeps
				// i - 1 and i + 2 in range.
				if(i == 0)
				{
				}
				
				else if(i == (directions.Count - 1))
				{
				}
				
				else
				{
					if(k < 1)
					{
						localPos = AstarSplines.CatmullRom(markerPositions[i - 1], markerPositions[i], markerPositions[i + 1], markerPositions[i + 2], k);
						
						// A spline point is kept only when it lies more than 5 units in x and z
						// from the last kept point. The flag admits the very first one
						// unconditionally, which also stops the last-element read from running on
						// an empty list.
						if(shouldAddAnotherRoadMarker || Vector2.Distance(new Vector2(AIPathingRoadMarkers[AIPathingRoadMarkers.Count - 1].x, AIPathingRoadMarkers[AIPathingRoadMarkers.Count - 1].z), localPos) > 5.0f)
						{
							// The ray starts 1000 above the height interpolated along the straight
							// segment and reaches 3000 down onto the road layer. On a hit the
							// point sits 1.35 above it; otherwise the interpolated height is used.
							localPosv3 = new Vector3(localPos.x, (orderedMarkerArray[i] + (normalizedv3 * incrementingAmount)).y + 1000, localPos.y);
							
							RaycastHit hit;
							
							bool foundRoadMarker = Physics.Raycast(localPosv3, Vector3.down, out hit, 3000, 1 << LayerMask.NameToLayer("road"));
							
							if(foundRoadMarker)
							{
								localPosv3 = hit.point + (Vector3.up * 1.35f);
								
								AIPathingRoadMarkers.Add(localPosv3);
							}
							
							else
							{
								AIPathingRoadMarkers.Add (new Vector3(localPos.x, (orderedMarkerArray[i] + (normalizedv3 * incrementingAmount)).y, localPos.y));
							}
							
							shouldAddAnotherRoadMarker = false;
						}
						
						k += 0.01f;
					}
				}
				j ++;
			}
			
			// add the things that are unsplineable.
			
			AIPathingRoadMarkers.AddRange(AIPathingRoadMarkersLastMarkerPoints);
			
			i = 0;
			
			// One node per path point, with NodeIndex equal to its position in
			// AIPathingRoadMarkers.
			roadNodeInfoForAIPathing = new roadNodeDistances[AIPathingRoadMarkers.Count];
			
			while(i != AIPathingRoadMarkers.Count)
			{
				roadNodeInfoForAIPathing[i] = new roadNodeDistances();

				roadNodeInfoForAIPathing[i].roadNodeLocation = AIPathingRoadMarkers[i];
				roadNodeInfoForAIPathing[i].NodeIndex = i;

				i++;
			}
		}
	}

    /// <summary>
    /// Linear scan by squared distance. Starting at 999999 means only markers closer than about
    /// 1000 units can be chosen; with none that close, or an empty list, it returns the zero vector
    /// with index 0.
    /// </summary>
    public Vector3 GetClosestMarkerPosition(Vector3 myPosition, out int myPositionMarkerIndex)
    {
        float closestMarkerSqrDistance = 999999.0f;
        Vector3 closestMarkerPosition = new Vector3(0, 0, 0);

        int loopNum = 0;

        myPositionMarkerIndex = 0;
        
        if(AIPathingRoadMarkers.Count > 0)
        {
        	foreach(Vector3 roadMarker in AIPathingRoadMarkers)
	        {
	            float sqrDistance = (myPosition - roadMarker).sqrMagnitude;
	
	            if (sqrDistance < closestMarkerSqrDistance)
	            {
	                closestMarkerSqrDistance = sqrDistance;
	                closestMarkerPosition = roadMarker;
	                myPositionMarkerIndex = loopNum;
	            }
	
	            loopNum++;
	        }
	
	        return closestMarkerPosition;
        }
        
        else
        {
        	return new Vector3(0, 0, 0);
        }
    }
}
