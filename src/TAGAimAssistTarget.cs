using UnityEngine;

//marks a collider that the aim assist may lock onto.
public class TAGAimAssistTarget : PimpedMonoBehaviour {
}
