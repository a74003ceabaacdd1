// Stand-in for Edy's Vehicle Physics (Angel Garcia "Edy"): CarControl, the car's driving inputs, which move its rigidbody (plain: no wheel or engine simulation).
using UnityEngine;

public class CarControl : MonoBehaviour
{
    public float steerInput;     // -1 (left) to 1 (right)
    public float motorInput;     // 0 to 1
    public float brakeInput;     // 0 to 1
    public float handbrakeInput; // 0 to 1
    public int gearInput;        // 1 forward, 0 neutral, -1 reverse

    // What Edy's would get from the car's engine, brakes and wheels.
    public float maxAcceleration = 5f;  // m/s² at full motor input
    public float maxDeceleration = 8f;  // m/s² at full brake (the handbrake as much again)
    public float steerMax = 35f;        // degrees the front wheels turn at full steer
    public float wheelBase = 2.6f;      // metres between the axles: the shorter, the sharper it turns

    bool touchingGround; // the last physics step found the car standing on (or against) something

    void OnCollisionEnter(Collision collision)
    {
        touchingGround = true;
    }

    void OnCollisionStay(Collision collision)
    {
        touchingGround = true;
    }

    // While it stands on something: the motor pushes along its heading (backwards in reverse), the brakes slow it
    // towards a stop, the tyres keep it from sliding sideways, it turns as its steered wheels point, and the
    // suspension holds it up.
    void FixedUpdate()
    {
        Rigidbody body = rigidbody;
        bool grounded = touchingGround;
        touchingGround = false;
        if (body == null || body.isKinematic || !grounded)
        {
            return;
        }

        float dt = Time.fixedDeltaTime;
        Vector3 local = transform.InverseTransformDirection(body.velocity);
        float direction = gearInput > 0 ? 1f : (gearInput < 0 ? -1f : 0f);
        local.z += direction * Mathf.Clamp01(motorInput) * maxAcceleration * dt;
        float braking = (Mathf.Clamp01(brakeInput) + Mathf.Clamp01(handbrakeInput)) * maxDeceleration * dt;
        local.z = Mathf.MoveTowards(local.z, 0f, braking);
        local.x = 0f;
        body.velocity = transform.TransformDirection(local);

        float steerAngle = Mathf.Clamp(steerInput, -1f, 1f) * steerMax;
        body.angularVelocity = transform.up * (local.z * Mathf.Tan(steerAngle * Mathf.Deg2Rad) / wheelBase);

        // The suspension carries the car's weight: settled, it rolls along the surface instead of sinking into it.
        if (body.velocity.y <= 0f)
        {
            body.AddForce(-Physics.gravity, ForceMode.Acceleration);
        }
    }
}
