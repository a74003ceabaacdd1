// Stand-in for Unity 4 Standard Assets (Pro) image effects (Unity Technologies): Vignetting, a camera effect switched on and off; draws nothing.
using UnityEngine;

public class Vignetting : MonoBehaviour
{
}
