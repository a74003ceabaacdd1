// Stand-in for Edy's Vehicle Physics (Angel Garcia "Edy"): CarExternalInput, the base of scripts that drive a CarControl.
using UnityEngine;

public class CarExternalInput : MonoBehaviour
{
    protected CarControl m_CarControl;
}
