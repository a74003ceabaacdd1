// Stand-in for Unity 4 Standard Assets (Pro) image effects (Unity Technologies): ColorCorrectionCurves, a camera effect switched on and off; draws nothing.
using UnityEngine;

public class ColorCorrectionCurves : MonoBehaviour
{
}
