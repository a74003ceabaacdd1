// Stand-in for Unity 4 Standard Assets (Pro) image effects (Unity Technologies): Bloom, a camera effect switched on and off; draws nothing.
using UnityEngine;

public class Bloom : MonoBehaviour
{
}
