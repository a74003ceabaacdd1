/*
 * Records one road node's position and index, and its distance to a bike.
 */
using UnityEngine;

[System.Serializable]
public class roadNodeDistances{
	
	public float roadNodeDistanceToBike;
	public Vector3 roadNodeLocation;
	public int NodeIndex;
	
}
