using UnityEngine;

/// <summary>
/// Hides only the MeshRenderer at Start; the object stays active.
/// </summary>
public class InvisibleOnStart : MonoBehaviour {

	// Use this for initialization
	void Start () {
        //oh yes this is such a hack job. oh well. no time to look for and set up a "invisible on start" script
        GetComponent<MeshRenderer>().enabled = false; 
	}
}
