/*
 * Removes every child object at Start unless DebugShowNodes is set, in which case the children
 * stay in the scene.
 */
using UnityEngine;

public class nodeController : MonoBehaviour {

    GameObject[] nodes;

    public bool DebugShowNodes = true;

	// Use this for initialization
	void Start () 
    {
        if (!DebugShowNodes)
        {
            int childCount = transform.GetChildCount();
            int i = 0;
            // Children are copied into an array first and destroyed in a second pass; Destroy
            // takes effect at the end of the frame, so they remain present until then.
            nodes = new GameObject[childCount];
            for (; i != childCount; i++)
            {
                nodes[i] = transform.GetChild(i).gameObject;
            }
            i = 0;
            for (; i != childCount; i++)
            {
                Destroy(nodes[i]);
            }
            nodes = null;
        }
	}
}
