/*
 * Holds this actor's nitro and money and feeds gradual values to a GUI. Nitro spends apply at
 * once, while additions run in a coroutine in steps of 0.5 every 0.05 seconds. Money changes at
 * once, but a separate displayed count steps toward it by one every 0.02 seconds.
 * NitroChangedForGUIPurposes stays true until the GUI calls nitroGUIComputed.
 */
using UnityEngine;
using System.Collections;

// This monobehavior handles all of the interaction between the player and the resources at his disposal,
// though it does not keep track of which weapon is currently equipped (WeaponSelectionScript does this currently).
public class PlayerResourcesScript : PimpedMonoBehaviour 
{	
	[Tooltip("The most nitro that this actor can currently have, at any given time.")]
	public float MaxNitro;
	
	[Tooltip("The amount of nitro that the actor starts this level with (not what we are currently carrying into the next level).")]
	public float StartingNitro = 30;
	float currentNitroValue;

	public int currentMoney;
	
	int currentMoneyToDisplayOnGUI;
	
	float TimeBetweenMoneyGUIIncrements = 0.02f;
	float momentOfLastMoneyAddition = -9999;
	
	float TimeBetweenNitroIncrements = 0.05f;
	float momentOfLastNitroAddition = -9999;
	
	
	bool NitroChangedForGUIPurposes = false;
	
	
	void Start()
	{
		// StartingNitro is not clamped here, so a value above MaxNitro stands until the next
		// subtraction or addition clamps it.
		currentNitroValue = StartingNitro;
		currentMoneyToDisplayOnGUI = currentMoney;
	}
	
	public void SubtractFromNitro(float nitroToRemove)
	{
		currentNitroValue -= nitroToRemove;
		currentNitroValue = Mathf.Clamp(currentNitroValue, 0, MaxNitro);
		
		NitroChangedForGUIPurposes = true;
	}
	
	public void AddToNitro(float nitroToAdd)
	{
		momentOfLastNitroAddition = Time.time;
		StartCoroutine(SlowlyAddToNitro(nitroToAdd));
	}
	
	IEnumerator SlowlyAddToNitro(float nitroToAdd)
	{
		float nitroAddedSoFar = 0;
		float nitroToAddEachIncrement = 0.5f;
		
		// Adding 1.2 gives steps of 0.5, 0.5 and then 0.2, since a third full step would pass the
		// target. The loop also stops once MaxNitro is reached, so the value can overshoot by part
		// of a step until the clamp below trims it.
		while (nitroAddedSoFar < nitroToAdd && currentNitroValue < MaxNitro)
		{
			NitroChangedForGUIPurposes = true;
			
			if (nitroAddedSoFar + nitroToAddEachIncrement > nitroToAdd)
			{
				currentNitroValue += nitroToAdd - nitroAddedSoFar;
			}
			else
			{
				currentNitroValue += nitroToAddEachIncrement;
			}
		
			nitroAddedSoFar += nitroToAddEachIncrement;
			
			yield return new WaitForSeconds(TimeBetweenNitroIncrements);
		}
		currentNitroValue = Mathf.Clamp(currentNitroValue, 0, MaxNitro);
	}
	
	public void AddToMoney(int moneyToAdd)
	{
		momentOfLastMoneyAddition = Time.time;
		
		currentMoney += moneyToAdd;
		// With the upper bound equal to the value itself, this only raises a negative total to
		// zero.
		currentMoney = Mathf.Clamp(currentMoney, 0, currentMoney);
		
		StartCoroutine(SlowlyUpdateMoneyToDisplayOnGUI());
	}
	
	IEnumerator SlowlyUpdateMoneyToDisplayOnGUI()
	{
		// The displayed money moves by one per wait, so a change of 50 takes about one second to
		// show.
		while (currentMoneyToDisplayOnGUI != currentMoney)
		{
			currentMoneyToDisplayOnGUI += currentMoneyToDisplayOnGUI < currentMoney ? 1 : -1;
			yield return new WaitForSeconds(TimeBetweenMoneyGUIIncrements);
		}
	}
	
	// GUI purposes
	public float GetMaxNitroValue() 
	{ 
		return MaxNitro; 
	}

	public float GetCurrentNitro() 
	{ 
		return currentNitroValue; 
	}
	
	public float GetMomentOfLastNitroAddition() 
	{
		return momentOfLastNitroAddition;
	}
	
	public bool GetIfNitroChangeForGUI()
	{
		return NitroChangedForGUIPurposes;
	}
	
	public void nitroGUIComputed()
	{
		NitroChangedForGUIPurposes = false;
	}
	
	public float GetCurrentMoneyForGUI() 
	{ 
		return currentMoneyToDisplayOnGUI; 
	}
	
	public float GetMomentOfLastMoneyAddition() 
	{
		return momentOfLastMoneyAddition;
	}
}
