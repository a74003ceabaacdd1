// Stand-in for Lens Dirtiness (third-party image effect): LensDirtiness, a camera effect switched on and off; draws nothing.
using UnityEngine;

public class LensDirtiness : MonoBehaviour
{
}
