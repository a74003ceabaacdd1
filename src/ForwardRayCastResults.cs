/*
 * Holds one forward raycast pass: nine results per side plus one straight ahead. nullifyHitInfos
 * resets only each hit flag and leaves the objects in place.
 */
using UnityEngine;

[System.Serializable]
public class ForwardRayCastResults  
{
	public hitInfoResult[] leftHitInfoArray;
	public hitInfoResult[] rightHitInfoArray;
	public hitInfoResult forwardHitInfo;
	
	//THIS IS HOW WE ARE GOING TO BE PASSING RAYCASTS AROUND!
	
	public ForwardRayCastResults()
	{
		// Both arrays have a fixed nine entries, and the loops fill every entry so none stays
		// null.
		leftHitInfoArray = new hitInfoResult[9];
		rightHitInfoArray = new hitInfoResult[9];
		
		for(int i = 0; i!=9; i++)
		{
			leftHitInfoArray[i] = new hitInfoResult();
		}
		for(int i = 0; i!=9; i++)
		{
			rightHitInfoArray[i] = new hitInfoResult();
		}

		forwardHitInfo = new hitInfoResult();
	}
	
	
	public void nullifyHitInfos()
	{
		foreach(hitInfoResult hInfo in leftHitInfoArray)
		{
			hInfo.hit = false;
		}
		
		foreach(hitInfoResult hInfo in rightHitInfoArray)
		{
			hInfo.hit = false;
		}
		
		forwardHitInfo.hit = false;
	}
}
