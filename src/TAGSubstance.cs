using UnityEngine;

//Marks what a collider or weapon is made of, so impact effects, sounds and armour can tell what hit what.
//The actual substances derive from this one.
public class TAGSubstance : PimpedMonoBehaviour {
}
