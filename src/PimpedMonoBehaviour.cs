using UnityEngine;

//The base class of the game's own components.  It adds nothing to MonoBehaviour (yet); every script of ours derives
//from it so that something common to all of them can be put here in one place.
public class PimpedMonoBehaviour : MonoBehaviour {
}
