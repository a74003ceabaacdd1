using UnityEngine;

//This class is empty for tagging purposes.
//If we want to know if we hit the rider, and that we want to apply additional damage 
//  if we hit the head, TAGRiderHeadArea allows us to find out if we hit the head.


public class TAGRiderHeadArea : MonoBehaviour {
}
