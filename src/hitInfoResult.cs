using UnityEngine;

//One ray or capsule cast of the AI's obstacle detection: did it hit, and what.  A class, so that the
//ForwardRayCastResults arrays can be updated in place; hitInfo is a field so it can be passed as out.
[System.Serializable]
public class hitInfoResult
{
	public bool hit;
	public RaycastHit hitInfo;
}
