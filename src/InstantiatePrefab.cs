using UnityEngine;

public class InstantiatePrefab : MonoBehaviour {

    public GameObject myPrefab;             //the gameobject we'll instantiate
    public Vector3 StartPosition;           //the particle oblect's position (set to 0,0,0 for the object's position if desired)
    public Vector3 StartRotation;           //startRotation of this object
    public Transform parentObj;             //if this is going to be a child object, then assign it to this object
    GameObject myGameObject;              //our gameobject that will be formed


	// Use this for initialization
	void Start () 
    {
        // Spawned once at Start, unparented until AssignParent runs.
        myGameObject = Instantiate(myPrefab) as GameObject; ;
        //put the object where it's supposed to go
        AssignPositionAndRotation();

        //if we want to move this object into this new parent
        if (parentObj)
        {
            AssignParent();
        }
    }

    void AssignPositionAndRotation() 
    {
        //default to our position when the position isn't set for this thing.
        if (StartPosition != Vector3.zero)
        {
            // A zero vector means unset, so this object's position is used and the exact world
            // origin cannot be chosen.
            myGameObject.transform.position = StartPosition;
        }
        else
        {
            myGameObject.transform.position = transform.position;
        }

        //use our rotation if no rotation has bene assigned here
        if (StartRotation != Vector3.zero)
        {
            // All-zero Euler angles fall back to this object's rotation, so identity cannot be
            // chosen explicitly.
            myGameObject.transform.rotation = Quaternion.Euler(StartRotation);
        }
        else
        {
            myGameObject.transform.rotation = transform.rotation;
        }

    }

    void AssignParent(){
        // Parenting after placement keeps the world pose that was just set.
        myGameObject.transform.parent = parentObj;
    }

     
}
