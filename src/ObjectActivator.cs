/*
 * At start, activates each listed object in order, waiting two seconds before each one, so the
 * n-th object appears after 2n seconds.
 */
using UnityEngine;
using System.Collections;

public class ObjectActivator : MonoBehaviour
{
	
	public GameObject[] objectsToActivate;
	
	void Start ()
	{
		StartCoroutine( ActivateObjects() );
	}
	
	IEnumerator ActivateObjects()
	{
		foreach(GameObject myObject in objectsToActivate)
		{
			yield return new WaitForSeconds(2f);
			myObject.SetActive(true);
		}
	}

}
