/*
 * Holds the transform whose position and rotation attaching C4 should take on.
 */
using UnityEngine;

public class StickyBombAttachScript : PimpedMonoBehaviour {
	
	[TooltipAttribute("When C4 attaches, it should take on the position and rotation of this transform.")]
	public Transform AttachTransform;
	
	
	public Transform GetAttachTransform() {
		return AttachTransform;
	}
}
