/*
 * Stores the BikeScript passed to SetBike in a protected field for subclasses.
 */
using UnityEngine;

public class LocalEnvironEffectScript : PimpedMonoBehaviour {

	protected BikeScript myBike;
	
	
	public void SetBike(BikeScript bike){
		this.myBike = bike;
	}
}
