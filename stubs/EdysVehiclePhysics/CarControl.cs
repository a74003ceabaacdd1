// Stand-in for Edy's Vehicle Physics (Angel Garcia "Edy"): CarControl, the car's driving inputs (held, not yet applied).
using UnityEngine;

public class CarControl : MonoBehaviour
{
    public float steerInput;
    public float motorInput;
    public float brakeInput;
    public float handbrakeInput;
    public int gearInput;
}
