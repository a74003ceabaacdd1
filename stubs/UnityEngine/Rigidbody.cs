// Stand-in for Unity 4's UnityEngine: Rigidbody, ForceMode, RigidbodyConstraints, RigidbodyInterpolation.
namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
    }

    [System.Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezePosition = 14,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    public enum RigidbodyInterpolation
    {
        None = 0,
        Interpolate = 1,
        Extrapolate = 2
    }

    // Forces and torques added between two fixed steps are kept per ForceMode and applied by the
    // next physics step (Physics.Simulate), as in Unity. A body that stays slower than SleepSpeed (and
    // turns slower than SleepAngularSpeed, Unity 4's sleep velocities) for SleepDelay seconds sleeps:
    // it rests, still, until a force, a velocity set or a new contact (Physics) wakes it.
    public class Rigidbody : Component
    {
        // Unity's default limit on the angular speed (radians a second).
        internal const float MaxAngularVelocity = 7f;
        const float SleepSpeed = 0.15f;
        const float SleepAngularSpeed = 0.14f;
        const float SleepDelay = 0.4f;

        internal Vector3 linearVelocity; // set by the physics step without waking the body
        Vector3 spin;
        float stillTime;
        internal bool sleeping;

        public Vector3 velocity
        {
            get { return linearVelocity; }
            set { linearVelocity = value; WakeUp(); }
        }

        public Vector3 angularVelocity // radians a second, world axes
        {
            get { return spin; }
            set { spin = value; WakeUp(); }
        }

        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public bool useGravity = true;
        public bool isKinematic;
        public RigidbodyConstraints constraints;
        public RigidbodyInterpolation interpolation;

        // Pending, applied by the next step, one a ForceMode (no arrays: Instantiate copies fields).
        Vector3 force, acceleration, impulse, velocityChange;
        Vector3 torque, angularAcceleration, angularImpulse, angularVelocityChange;

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public Quaternion rotation
        {
            get { return transform.rotation; }
            set { transform.rotation = value; }
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            WakeUp();
            switch (mode)
            {
                case ForceMode.Acceleration: acceleration += force; break;
                case ForceMode.Impulse: impulse += force; break;
                case ForceMode.VelocityChange: velocityChange += force; break;
                default: this.force += force; break;
            }
        }

        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            WakeUp();
            switch (mode)
            {
                case ForceMode.Acceleration: angularAcceleration += torque; break;
                case ForceMode.Impulse: angularImpulse += torque; break;
                case ForceMode.VelocityChange: angularVelocityChange += torque; break;
                default: this.torque += torque; break;
            }
        }

        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            AddTorque(transform.TransformDirection(torque), mode);
        }

        // The force, plus the torque it makes about the centre of mass (the transform's position).
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
        {
            AddForce(force, mode);
            AddTorque(Vector3.Cross(position - transform.position, force), mode);
        }

        // Pushes away from the explosion (lifted by upwardsModifier below its centre), falling off
        // linearly to nothing at radius (radius 0: no fall-off).
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius,
            float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
            Vector3 center = transform.position;
            float distance = Vector3.Distance(center, explosionPosition);
            if (explosionRadius > 0f && distance > explosionRadius)
            {
                return;
            }
            float falloff = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
            Vector3 from = explosionPosition - Vector3.up * upwardsModifier;
            Vector3 direction = (center - from).normalized;
            if (direction == Vector3.zero)
            {
                direction = Vector3.up;
            }
            AddForce(direction * (explosionForce * falloff), mode);
        }

        // One fixed step of motion; inertia is the diagonal of a box of the given size (world axes).
        internal void Integrate(float dt, Vector3 size, Vector3 position, Quaternion rotation)
        {
            if (isKinematic || Sleeps(dt))
            {
                ClearPending();
                if (!isKinematic)
                {
                    transform.position = position;  // a sleeping body keeps its pose, not carried by a parent body's move
                    transform.rotation = rotation;
                }
                return;
            }

            float m = mass > 0f ? mass : 1f;
            Vector3 velocity = linearVelocity, angularVelocity = spin;
            velocity += force * (dt / m) + acceleration * dt + impulse / m + velocityChange;
            if (useGravity)
            {
                velocity += Physics.gravity * dt;
            }
            velocity *= Mathf.Clamp01(1f - drag * dt);

            Vector3 inertia = new Vector3(
                m * (size.y * size.y + size.z * size.z) / 12f,
                m * (size.x * size.x + size.z * size.z) / 12f,
                m * (size.x * size.x + size.y * size.y) / 12f);
            Vector3 floor = Vector3.one * (m * 1e-3f);
            inertia = Vector3.Max(inertia, floor);
            angularVelocity += Divide(torque * dt + angularImpulse, inertia) + angularAcceleration * dt + angularVelocityChange;
            angularVelocity *= Mathf.Clamp01(1f - angularDrag * dt);
            if (angularVelocity.magnitude > MaxAngularVelocity)
            {
                angularVelocity = angularVelocity.normalized * MaxAngularVelocity;
            }
            ClearPending();

            velocity = linearVelocity = Freeze(velocity, RigidbodyConstraints.FreezePositionX, RigidbodyConstraints.FreezePositionY, RigidbodyConstraints.FreezePositionZ);
            angularVelocity = spin = Freeze(angularVelocity, RigidbodyConstraints.FreezeRotationX, RigidbodyConstraints.FreezeRotationY, RigidbodyConstraints.FreezeRotationZ);

            transform.position = position + velocity * dt;
            float speed = angularVelocity.magnitude;
            transform.rotation = speed > 0f ? Quaternion.AngleAxis(speed * dt * Mathf.Rad2Deg, angularVelocity / speed) * rotation : rotation;
        }

        // Counts how long the body has been slow (as the last step left it); still, once that reaches SleepDelay.
        bool Sleeps(float dt)
        {
            if (!sleeping)
            {
                stillTime = linearVelocity.magnitude < SleepSpeed && spin.magnitude < SleepAngularSpeed ? stillTime + dt : 0f;
                sleeping = stillTime >= SleepDelay;
                if (sleeping)
                {
                    linearVelocity = spin = Vector3.zero;
                }
            }
            return sleeping;
        }

        internal void WakeUp()
        {
            sleeping = false;
            stillTime = 0f;
        }

        void ClearPending()
        {
            force = acceleration = impulse = velocityChange = Vector3.zero;
            torque = angularAcceleration = angularImpulse = angularVelocityChange = Vector3.zero;
        }

        Vector3 Freeze(Vector3 v, RigidbodyConstraints x, RigidbodyConstraints y, RigidbodyConstraints z)
        {
            if ((constraints & x) != 0)
            {
                v.x = 0f;
            }
            if ((constraints & y) != 0)
            {
                v.y = 0f;
            }
            if ((constraints & z) != 0)
            {
                v.z = 0f;
            }
            return v;
        }

        static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x / b.x, a.y / b.y, a.z / b.z);
        }
    }
}
