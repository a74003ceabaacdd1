using UnityEngine;

//marks the actor (bike) of a human player.
public class TAGPlayer : PimpedMonoBehaviour {
}
