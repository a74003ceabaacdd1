// Stand-in for Unity 4's UnityEngine: Collider and its shapes (box, sphere, capsule, mesh, wheel), PhysicMaterial.
namespace UnityEngine
{
    // A collider counts as its world-space axis-aligned bounds: the local shape's box, moved, turned
    // and scaled by the transform, then boxed again.
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public PhysicMaterial sharedMaterial;

        // Plain: the same material as sharedMaterial (Unity would make this collider its own copy).
        public PhysicMaterial material
        {
            get { return sharedMaterial; }
            set { sharedMaterial = value; }
        }

        // This object's Rigidbody, else the nearest one up the parents (compound colliders); looked for
        // again only when the scene's structure changed (Engine.StructureVersion: components, parents, destroys).
        public Rigidbody attachedRigidbody
        {
            get
            {
                if (bodyVersion != Engine.StructureVersion)
                {
                    attachedBody = FindBody();
                    bodyVersion = Engine.StructureVersion;
                }
                return attachedBody;
            }
        }

        Rigidbody attachedBody;
        int bodyVersion = -1;

        Rigidbody FindBody()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                Rigidbody body = t.GetComponent<Rigidbody>();
                if (body != null)
                {
                    return body;
                }
            }
            return null;
        }

        public Bounds bounds
        {
            get
            {
                Vector3 c, h;
                bool hasShape = LocalBox(out c, out h);
                Transform t = transform;
                t.Refresh();
                if (t.poseStamp != boundsStamp || hasShape != boundsHasShape || !Same(c, boundsCenter) || !Same(h, boundsHalf))
                {
                    lastBounds = WorldBounds();
                    boundsStamp = t.poseStamp;
                    boundsHasShape = hasShape;
                    boundsCenter = c;
                    boundsHalf = h;
                }
                return lastBounds;
            }
        }

        // The last bounds and what they were made from (the transform's pose stamp and the local box, which
        // holds every shape field the bounds use): asked again with neither changed, they are not worked out again.
        Bounds lastBounds;
        int boundsStamp = -1;
        bool boundsHasShape;
        Vector3 boundsCenter, boundsHalf;

        // The same floats, bit for bit.
        static bool Same(Vector3 a, Vector3 b)
        {
            return System.BitConverter.SingleToInt32Bits(a.x) == System.BitConverter.SingleToInt32Bits(b.x)
                && System.BitConverter.SingleToInt32Bits(a.y) == System.BitConverter.SingleToInt32Bits(b.y)
                && System.BitConverter.SingleToInt32Bits(a.z) == System.BitConverter.SingleToInt32Bits(b.z);
        }

        public Vector3 ClosestPointOnBounds(Vector3 position)
        {
            Bounds b = bounds;
            return Physics.Clamp(position, b.min, b.max);
        }

        // The shape as a box in local space (centre and half size); false when there is no shape.
        internal virtual bool LocalBox(out Vector3 center, out Vector3 halfSize)
        {
            center = Vector3.zero;
            halfSize = Vector3.zero;
            return false;
        }

        internal bool HasShape
        {
            get
            {
                Vector3 c, h;
                return LocalBox(out c, out h);
            }
        }

        internal virtual Bounds WorldBounds()
        {
            Vector3 c, h;
            if (!LocalBox(out c, out h))
            {
                return new Bounds(transform.position, Vector3.zero);
            }
            Transform t = transform;
            Vector3 s = t.lossyScale;
            Quaternion r = t.rotation;
            Vector3 ax = r * new Vector3(h.x * s.x, 0f, 0f);
            Vector3 ay = r * new Vector3(0f, h.y * s.y, 0f);
            Vector3 az = r * new Vector3(0f, 0f, h.z * s.z);
            Vector3 extents = new Vector3(
                Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x),
                Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y),
                Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
            return new Bounds(t.TransformPoint(c), extents * 2f);
        }

        // A ball of the given local radius: boxed with the largest scale axis, as Unity scales spheres.
        internal Bounds BallBounds(Vector3 localCenter, float localRadius)
        {
            Vector3 s = transform.lossyScale;
            float scale = Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            float r = localRadius * scale;
            return new Bounds(transform.TransformPoint(localCenter), new Vector3(r, r, r) * 2f);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override bool LocalBox(out Vector3 c, out Vector3 halfSize)
        {
            c = center;
            halfSize = size * 0.5f;
            return true;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        internal override bool LocalBox(out Vector3 c, out Vector3 halfSize)
        {
            c = center;
            halfSize = new Vector3(radius, radius, radius);
            return true;
        }

        internal override Bounds WorldBounds()
        {
            return BallBounds(center, radius);
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1; // 0 = X, 1 = Y, 2 = Z

        internal override bool LocalBox(out Vector3 c, out Vector3 halfSize)
        {
            c = center;
            float along = Mathf.Max(height * 0.5f, radius);
            halfSize = new Vector3(
                direction == 0 ? along : radius,
                direction == 1 ? along : radius,
                direction == 2 ? along : radius);
            return true;
        }
    }

    // Its box is its mesh's bounds: sharedMesh, else the mesh of the object's MeshFilter (the mesh
    // Unity gives a MeshCollider when it is added). Without a mesh it collides with nothing, as in Unity.
    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;

        internal override bool LocalBox(out Vector3 c, out Vector3 halfSize)
        {
            Mesh m = sharedMesh;
            if (m == null)
            {
                MeshFilter filter = GetComponent<MeshFilter>();
                m = filter != null ? filter.sharedMesh : null;
            }
            if (m == null)
            {
                c = Vector3.zero;
                halfSize = Vector3.zero;
                return false;
            }
            c = m.bounds.center;
            halfSize = m.bounds.extents;
            return true;
        }
    }

    // A ball of its radius around its centre. It stands on what is below it as any collider does (no
    // suspension); when grounded its motor and brake torques push the body along its heading (the
    // transform's forward turned by steerAngle about its up).
    public class WheelCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float suspensionDistance = 0.3f;
        public float motorTorque;
        public float brakeTorque;
        public float steerAngle;

        // Revolutions a minute of a wheel rolling at the body's speed along the wheel's heading.
        public float rpm
        {
            get
            {
                Rigidbody body = attachedRigidbody;
                if (body == null || radius <= 0f)
                {
                    return 0f;
                }
                float speed = Vector3.Dot(body.velocity, Heading);
                return speed / (2f * Mathf.PI * radius) * 60f;
            }
        }

        // Something solid below the centre within radius + suspensionDistance (not of its own body).
        public bool isGrounded
        {
            get { return Physics.WheelGround(this); }
        }

        internal Vector3 Heading
        {
            get { return Quaternion.AngleAxis(steerAngle, transform.up) * transform.forward; }
        }

        internal override bool LocalBox(out Vector3 c, out Vector3 halfSize)
        {
            c = center;
            halfSize = new Vector3(radius, radius, radius);
            return true;
        }

        internal override Bounds WorldBounds()
        {
            return BallBounds(center, radius);
        }
    }

    public class PhysicMaterial : Object { }
}
