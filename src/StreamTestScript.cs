/*
 * Pressing L once starts an additive async load of the named level with activation held back, then
 * allows the loaded scene to activate five seconds later. levelLoaded blocks repeated presses.
 */
using UnityEngine;
using System.Collections;

public class StreamTestScript : MonoBehaviour
{
	public string LevelNameToLoad;
	bool levelLoaded = false;
	AsyncOperation myAsync;
	
	
	void Update()
	{
		if(levelLoaded == false && Input.GetKeyDown(KeyCode.L))
		{
			levelLoaded = true;
			AsyncLoadMyLevel();
			StartCoroutine(AsyncLoadMyLevel());
			StartCoroutine(WaitForAsynchLoadLevel());
		}
	}
	
	IEnumerator AsyncLoadMyLevel()
	{
		myAsync = Application.LoadLevelAdditiveAsync(LevelNameToLoad);
		myAsync.allowSceneActivation = false;
		yield return myAsync;
	}
	
	IEnumerator WaitForAsynchLoadLevel()
	{
		yield return new WaitForSeconds(5);
		// myAsync is already set here, because the load coroutine was started first and ran up to
		// its first yield.
		myAsync.allowSceneActivation = true;
		yield return null;
	}
	
	void SynchLoadMyLevel()
	{
		Application.LoadLevelAdditive(LevelNameToLoad);
	}
	
}
