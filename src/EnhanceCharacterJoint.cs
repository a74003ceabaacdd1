/*
 * Records a CharacterJoint's twist and swing axes in world space once, at Start, so later callers
 * read the axes as they were then; the getters return zero vectors if read before Start has run.
 */
using UnityEngine;

public class EnhanceCharacterJoint : MonoBehaviour {

    private Vector3 twistAxisOnStart;
    private Vector3 swing1AxisOnStart;
    private Vector3 swing2AxisOnStart;

	// Use this for initialization
	void Start () {
        CharacterJoint cj = GetComponent<CharacterJoint>();
        twistAxisOnStart = cj.transform.TransformDirection(cj.axis).normalized;
        swing1AxisOnStart = cj.transform.TransformDirection(cj.swingAxis).normalized;
        // Crossing the twist axis with the first swing axis gives a third axis perpendicular to
        // both.
        swing2AxisOnStart = Vector3.Cross(twistAxisOnStart, swing1AxisOnStart);
	}

    public Vector3 GetInitTwistAxis()
    {
        return twistAxisOnStart;
    }

    public Vector3 GetInitSwing1Axis()
    {
        return swing1AxisOnStart;
    }

    public Vector3 GetInitSwing2Axis()
    {
        return swing2AxisOnStart;
    }

}
