// Stand-in for Unity 4 Standard Assets (Pro) image effects (Unity Technologies): DepthOfFieldScatter, a camera effect; holds what the game sets, draws nothing.
using UnityEngine;

public class DepthOfFieldScatter : MonoBehaviour
{
    public Transform focalTransform;
}
