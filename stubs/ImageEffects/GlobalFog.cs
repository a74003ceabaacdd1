// Stand-in for Unity 4 Standard Assets (Pro) image effects (Unity Technologies): GlobalFog, a camera effect; holds what the game sets, draws nothing.
using UnityEngine;

public class GlobalFog : MonoBehaviour
{
    public float startDistance;
    public float globalDensity;
    public float height;
    public float heightScale;
}
