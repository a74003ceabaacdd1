using System;
using UnityEngine;
using System.Collections;

public class KeepTrackOfSpeedScript : PimpedMonoBehaviour {

    /// <summary>
    /// A displacement per sample, not per second: moving 3 m between samples 0.1 s apart stores a
    /// length of 3.
    /// </summary>
    private Vector3 currentSpeed;       //the weapon's speed
    [Tooltip("The time, in seconds, between when we measure the object's position.  Obviously the smaller this value is, the more accurate our measurement's going to be")]
    public float timeBetweenDataPoints = .1f;   //the delta between our last positioning and now when measuring the object is aking its impact damage


	// Use this for initialization
	void Start () 
    {
        StartCoroutine(KeepTrackOfSpeed());
	}
	
    //an ongoing update that keeps measuring the object's velocity
    IEnumerator KeepTrackOfSpeed()
    {
        //wait a random moment first, so not all objects take their measurements at the same time
        yield return new WaitForSeconds(UnityEngine.Random.value);

        Vector3 previousPosition = transform.position;
        Vector3 newPosition = transform.position;

        // Loops while the coroutine runs; after it stops, the last sample is kept.
        while (true)
        {
            //take note of our new position
            newPosition = transform.position;

            //calculate the difference between the last time we measured our position with respect to the new one
            currentSpeed = newPosition - previousPosition;

            //update our new position to our old position
            previousPosition = newPosition;

            //wait for our next diff position point, e.g. 0.1 seconds?
            yield return new WaitForSeconds(timeBetweenDataPoints);
        }

    }
}
