using UnityEngine;
using System;
using System.Collections.Generic;

//Road Redemption's little helpers, used all over the place.
public static class RRStaticFunctions
{
	#region setup errors and pausing
	//Called right after we log a setup error (a missing reference in the scene and so on): in the editor this is where
	//the developer wants the game paused to look at it.  A built game has no editor to pause, so it says so and goes on.
	public static void Pause()
	{
		Debug.Log("RRStaticFunctions.Pause: a setup problem was reported above; the game goes on.");
	}
	
	//Pauses the game the way the pause button does (see SceneControllerScript.CheckForPauseGameToggle): time stops,
	//the cursor shows, the screen dims and the pause menu comes up.
	public static void PauseGame(SceneControllerScript caller)
	{
		if (caller.isGamePaused)
		{
			return;
		}
		Screen.showCursor = true;
		caller.isGamePaused = true;
		Time.timeScale = 0;
		CameraFade.StartAlphaFade(new Color(0, 0, 0, .7f), false, .5f);
	}
	#endregion
	
	#region arrays
	public static bool IsValueInArray<T>(T[] array, T value)
	{
		return FindIndexOfValueInArray(array, value) >= 0;
	}
	
	//-1 if it isn't there.
	public static int FindIndexOfValueInArray<T>(T[] array, T value)
	{
		if (array == null)
		{
			return -1;
		}
		EqualityComparer<T> comparer = EqualityComparer<T>.Default;
		for (int i = 0; i < array.Length; i++)
		{
			if (comparer.Equals(array[i], value))
			{
				return i;
			}
		}
		return -1;
	}
	
	public static bool IsValueInUnspecifiedTypeArray(object[] array, object value)
	{
		if (array == null)
		{
			return false;
		}
		return Array.IndexOf(array, value) >= 0;
	}
	
	//a copy of the array with "by" more (default) entries at the end.
	public static T[] ExpandArray<T>(T[] array, int by)
	{
		int oldLength = (array == null) ? 0 : array.Length;
		T[] expanded = new T[oldLength + by];
		if (array != null)
		{
			Array.Copy(array, expanded, oldLength);
		}
		return expanded;
	}
	#endregion
	
	#region audio
	//null if there are none to choose from.
	public static AudioSource ChooseRandomAudioSource(AudioSource[] sources)
	{
		if (sources == null || sources.Length == 0)
		{
			return null;
		}
		return sources[UnityEngine.Random.Range(0, sources.Length)];
	}
	
	//Play, but safe to call on a missing audio source (e.g. a random pick from an empty array).
	public static void RRPlay(this AudioSource audioSource)
	{
		if (audioSource == null)
		{
			return;
		}
		audioSource.Play();
	}
	
	public static void RRPlay(this AudioSource audioSource, float volume)
	{
		if (audioSource == null)
		{
			return;
		}
		audioSource.volume = volume;
		audioSource.Play();
	}
	#endregion
	
	#region numbers and text
	//A layer number that Unity will take (0-31); anything else is reported and replaced by the Default layer.
	public static int DetermineLayerNumberChecked(int layer)
	{
		if (layer < 0 || layer > 31)
		{
			Debug.Log("WARNING!!! " + layer + " is not a layer number (0-31).  Using the Default layer instead.");
			return 0;
		}
		return layer;
	}
	
	//12.34 -> "12.3" (whole seconds and tenths, counted down so a tenth is only shown once it has fully begun).
	public static string ConvertTimeToSecondsAndDeciSecondsString(float timeInSeconds)
	{
		int deciSeconds = (int)Math.Floor(Math.Max(timeInSeconds, 0f) * 10f);
		return (deciSeconds / 10) + "." + (deciSeconds % 10);
	}
	#endregion
	
	#region road
	//The "count" road nodes nearest to the bike among roadNodeInfo[start] to roadNodeInfo[stop - 1], nearest first,
	//by the roadNodeDistanceToBike the caller has just filled in.  Fewer if the range holds fewer.
	public static roadNodeDistances[] getClosestRoadNodes(roadNodeDistances[] roadNodeInfo, int count, int start, int stop)
	{
		start = Mathf.Max(start, 0);
		stop = Mathf.Min(stop, roadNodeInfo.Length);
		//stable: of two nodes just as near, the earlier one comes first; only the nearest "count" are kept
		List<roadNodeDistances> nearestFirst = new List<roadNodeDistances>();
		for (int i = start; i < stop; i++)
		{
			roadNodeDistances node = roadNodeInfo[i];
			int insertAt = nearestFirst.Count;
			while (insertAt > 0 && nearestFirst[insertAt - 1].roadNodeDistanceToBike > node.roadNodeDistanceToBike)
			{
				insertAt--;
			}
			if (insertAt < count)
			{
				nearestFirst.Insert(insertAt, node);
				if (nearestFirst.Count > count)
				{
					nearestFirst.RemoveAt(count);
				}
			}
		}
		return nearestFirst.ToArray();
	}
	
	//Is target ahead of self along the road?  If both know which road node they are past (targetAI given), the one
	//further along the course is ahead; otherwise (the same node, or no AI for the target) the target is ahead when it
	//lies forward along the stretch of road self is on, from roadMarkers[roadNodeBehindIndex] to
	//roadMarkers[roadNodeInFrontIndex] (self's facing if the markers can't tell).  distance = how far apart they are.
	public static bool isTargetVector3InFrontOfTransform(Transform self, Transform target, AIBikeController targetAI, Vector3[] roadMarkers,
	                                                     int roadNodeInFrontIndex, int roadNodeBehindIndex,
	                                                     float distanceFromCenterOfRoad, Vector3 directionToRoadCenter, out float distance)
	{
		Vector3 selfToTarget = target.position - self.position;
		distance = selfToTarget.magnitude;
		
		if (targetAI != null && targetAI.roadNodeBehindBikeIndex != roadNodeBehindIndex)
		{
			return targetAI.roadNodeBehindBikeIndex > roadNodeBehindIndex;
		}
		
		Vector3 roadDirection = self.forward;
		if (roadMarkers != null
		    && roadNodeInFrontIndex >= 0 && roadNodeInFrontIndex < roadMarkers.Length
		    && roadNodeBehindIndex >= 0 && roadNodeBehindIndex < roadMarkers.Length
		    && roadMarkers[roadNodeInFrontIndex] != roadMarkers[roadNodeBehindIndex])
		{
			roadDirection = roadMarkers[roadNodeInFrontIndex] - roadMarkers[roadNodeBehindIndex];
		}
		return Vector3.Dot(selfToTarget, roadDirection) > 0f;
	}
	#endregion
}
