using UnityEngine;

//marks a motorcycle's collider.
public class TAGBike : PimpedMonoBehaviour {
}
