// Stand-in for Unity 4's UnityEngine: Physics (queries against the colliders' bounds, and the fixed step), RaycastHit, Collision.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }

        public Rigidbody rigidbody
        {
            get { return collider != null ? collider.attachedRigidbody : null; }
        }

        // As in Unity: the hit rigidbody's transform, else the collider's.
        public Transform transform
        {
            get
            {
                Rigidbody body = rigidbody;
                if (body != null)
                {
                    return body.transform;
                }
                return collider != null ? collider.transform : null;
            }
        }
    }

    // What OnCollisionEnter/Stay/Exit receive: the other collider and its body.
    public class Collision
    {
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody { get; internal set; }

        public Transform transform
        {
            get { return rigidbody != null ? rigidbody.transform : collider.transform; }
        }

        public GameObject gameObject
        {
            get { return rigidbody != null ? rigidbody.gameObject : collider.gameObject; }
        }
    }

    // Plain physics: every collider is its world bounds (Collider.bounds). Queries test those boxes
    // (a cast grows each box by the cast shape's box); a collider a query starts inside is not hit,
    // as in Unity. Each fixed step moves the bodies, then sends the trigger and collision messages of
    // the overlapping pairs and pushes moving bodies out of what they collide with.
    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        static readonly Vector3 DefaultGravity = new Vector3(0f, -9.81f, 0f);

        // ignoredLayers[a] has bit b set when layers a and b do not collide.
        static readonly int[] ignoredLayers = new int[32];
        // The pairs in contact after the last step, and whether each was a trigger contact.
        static Dictionary<Pair, Contact> contacts = new Dictionary<Pair, Contact>();

        public static Vector3 gravity
        {
            get { return DefaultGravity; }
        }

        [ModuleInitializer]
        internal static void Register()
        {
            Engine.FixedStepHooks.Add(Simulate);
            Engine.ResetHooks.Add(ResetState);
        }

        // ---- queries ----

        public static bool Raycast(Vector3 origin, Vector3 direction, float distance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers)
        {
            RaycastHit hit;
            return Raycast(origin, direction, out hit, distance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo,
            float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return First(CastAll(origin, Vector3.zero, direction, distance, layerMask), out hitInfo);
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers)
        {
            return CastAll(origin, Vector3.zero, direction, distance, layerMask).ToArray();
        }

        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction,
            float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return CastAll(origin, new Vector3(radius, radius, radius), direction, distance, layerMask).ToArray();
        }

        // The capsule from point1 to point2 is swept as its box.
        public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hitInfo,
            float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            Vector3 half = Abs(point2 - point1) * 0.5f + new Vector3(radius, radius, radius);
            return First(CastAll((point1 + point2) * 0.5f, half, direction, distance, layerMask), out hitInfo);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            List<Collider> found = new List<Collider>();
            foreach (Collider c in LiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                Bounds b = c.bounds;
                if ((Clamp(position, b.min, b.max) - position).sqrMagnitude <= radius * radius)
                {
                    found.Add(c);
                }
            }
            return found.ToArray();
        }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore)
            {
                ignoredLayers[layer1] |= 1 << layer2;
                ignoredLayers[layer2] |= 1 << layer1;
            }
            else
            {
                ignoredLayers[layer1] &= ~(1 << layer2);
                ignoredLayers[layer2] &= ~(1 << layer1);
            }
        }

        static bool First(List<RaycastHit> hits, out RaycastHit hitInfo)
        {
            hitInfo = hits.Count > 0 ? hits[0] : new RaycastHit();
            return hits.Count > 0;
        }

        // Sweeps a box of half size `half` from origin; hits sorted by distance, nearest first.
        static List<RaycastHit> CastAll(Vector3 origin, Vector3 half, Vector3 direction, float distance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            float length = direction.magnitude;
            if (length < 1e-6f || distance < 0f)
            {
                return hits;
            }
            Vector3 dir = direction / length;
            foreach (Collider c in LiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                Bounds b = c.bounds;
                float enter;
                int axis;
                if (!Slab(origin, dir, b.min - half, b.max + half, out enter, out axis) || enter < 0f || enter > distance)
                {
                    continue;
                }
                Vector3 normal = Vector3.zero;
                normal[axis] = dir[axis] > 0f ? -1f : 1f;
                RaycastHit hit = new RaycastHit();
                hit.collider = c;
                hit.distance = enter;
                hit.normal = normal;
                hit.point = Clamp(origin + dir * enter, b.min, b.max);
                hits.Add(hit);
            }
            hits.Sort((x, y) => x.distance.CompareTo(y.distance));
            return hits;
        }

        // Ray against box (slab test): where the line enters (negative when the origin is inside) and
        // the axis of the face it enters by. False when the ray misses or the box is behind it.
        static bool Slab(Vector3 origin, Vector3 dir, Vector3 min, Vector3 max, out float enter, out int axis)
        {
            enter = float.NegativeInfinity;
            float exit = float.PositiveInfinity;
            axis = 0;
            for (int i = 0; i < 3; i++)
            {
                float o = origin[i];
                float d = dir[i];
                if (Mathf.Abs(d) < 1e-9f)
                {
                    if (o < min[i] || o > max[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (min[i] - o) / d;
                float t2 = (max[i] - o) / d;
                if (t1 > t2)
                {
                    float swap = t1;
                    t1 = t2;
                    t2 = swap;
                }
                if (t1 > enter)
                {
                    enter = t1;
                    axis = i;
                }
                if (t2 < exit)
                {
                    exit = t2;
                }
                if (enter > exit)
                {
                    return false;
                }
            }
            return exit >= 0f;
        }

        // A wheel is grounded when a solid collider (not its own body's, not another wheel) is below
        // its centre within its radius plus its suspension distance, or holds the centre.
        internal static bool WheelGround(WheelCollider wheel)
        {
            if (!IsLive(wheel))
            {
                return false;
            }
            Rigidbody own = wheel.attachedRigidbody;
            Vector3 origin = wheel.transform.TransformPoint(wheel.center);
            Vector3 down = -wheel.transform.up;
            float reach = wheel.bounds.extents.y + wheel.suspensionDistance;
            int layer = wheel.gameObject.layer;
            foreach (Collider c in LiveColliders())
            {
                if (c == wheel || c.isTrigger || c is WheelCollider || IgnoredLayers(layer, c.gameObject.layer))
                {
                    continue;
                }
                if (own != null && c.attachedRigidbody == own)
                {
                    continue;
                }
                Bounds b = c.bounds;
                float enter;
                int axis;
                if (Slab(origin, down, b.min, b.max, out enter, out axis) && enter <= reach)
                {
                    return true;
                }
            }
            return false;
        }

        // ---- the fixed step ----

        internal static void Simulate(float dt)
        {
            List<Collider> colliders = new List<Collider>(LiveColliders());
            List<Rigidbody> bodies = LiveBodies();

            // Grounded wheels drive and brake their bodies, which roll on them (no friction).
            HashSet<Rigidbody> rolling = new HashSet<Rigidbody>();
            foreach (Collider c in colliders)
            {
                WheelCollider wheel = c as WheelCollider;
                Rigidbody body = wheel != null ? wheel.attachedRigidbody : null;
                if (body == null || body.isKinematic || wheel.radius <= 0f || !WheelGround(wheel))
                {
                    continue;
                }
                rolling.Add(body);
                Vector3 heading = wheel.Heading;
                body.AddForce(heading * (wheel.motorTorque / wheel.radius));
                if (wheel.brakeTorque > 0f)
                {
                    float along = Vector3.Dot(body.velocity, heading);
                    float mass = body.mass > 0f ? body.mass : 1f;
                    float stop = Mathf.Min(Mathf.Abs(along), wheel.brakeTorque / wheel.radius / mass * dt);
                    body.velocity -= heading * (Mathf.Sign(along) * stop);
                }
            }

            // Move the bodies (inertia from the size of their colliders' bounds).
            Dictionary<Rigidbody, Bounds> extent = new Dictionary<Rigidbody, Bounds>();
            foreach (Collider c in colliders)
            {
                Rigidbody body = c.attachedRigidbody;
                if (body == null)
                {
                    continue;
                }
                Bounds b;
                if (extent.TryGetValue(body, out b))
                {
                    b.Encapsulate(c.bounds);
                    extent[body] = b;
                }
                else
                {
                    extent[body] = c.bounds;
                }
            }
            // Each body moves from its own pose at the step's start, parents first: a body under another (a ragdoll's
            // bone) ends where its own velocity takes it, and is not carried along by its parent body's move as well.
            Dictionary<Rigidbody, Vector3> startPositions = new Dictionary<Rigidbody, Vector3>();
            Dictionary<Rigidbody, Quaternion> startRotations = new Dictionary<Rigidbody, Quaternion>();
            foreach (Rigidbody body in bodies)
            {
                startPositions[body] = body.transform.position;
                startRotations[body] = body.transform.rotation;
            }
            foreach (Rigidbody body in bodies)
            {
                Bounds b;
                body.Integrate(dt, extent.TryGetValue(body, out b) ? b.size : Vector3.one, startPositions[body], startRotations[body]);
            }

            // Overlapping pairs (sweep along x), then push-outs in that order.
            List<Entry> entries = new List<Entry>();
            Dictionary<Rigidbody, List<Entry>> byBody = new Dictionary<Rigidbody, List<Entry>>();
            foreach (Collider c in colliders)
            {
                Bounds b = c.bounds;
                Entry e = new Entry { collider = c, body = c.attachedRigidbody, min = b.min, max = b.max };
                entries.Add(e);
                if (e.body != null)
                {
                    List<Entry> list;
                    if (!byBody.TryGetValue(e.body, out list))
                    {
                        list = new List<Entry>();
                        byBody[e.body] = list;
                    }
                    list.Add(e);
                }
            }
            entries.Sort((p, q) => p.min.x.CompareTo(q.min.x));

            List<KeyValuePair<Pair, Contact>> found = new List<KeyValuePair<Pair, Contact>>();
            for (int i = 0; i < entries.Count; i++)
            {
                Entry a = entries[i];
                for (int j = i + 1; j < entries.Count && entries[j].min.x <= a.max.x + ContactOffset; j++)
                {
                    Entry b = entries[j];
                    Contact contact = MakeContact(a, b);
                    if (contact != null)
                    {
                        found.Add(new KeyValuePair<Pair, Contact>(new Pair(a.collider, b.collider), contact));
                    }
                }
            }

            Dictionary<Pair, Contact> now = new Dictionary<Pair, Contact>();
            foreach (KeyValuePair<Pair, Contact> item in found)
            {
                if (!item.Value.trigger)
                {
                    if (!contacts.ContainsKey(item.Key))
                    {
                        WakeUp(item.Value.a.body);  // a new contact wakes a sleeping body before it is pushed
                        WakeUp(item.Value.b.body);
                    }
                    PushOut(item.Value.a, item.Value.b, item.Value.normal, byBody);
                }
                now[item.Key] = item.Value;
            }
            // The closing velocities go over the engine's solver iterations, so that bodies resting on bodies settle.
            for (int i = 0; i < SolverIterations; i++)
            {
                foreach (KeyValuePair<Pair, Contact> item in found)
                {
                    if (!item.Value.trigger)
                    {
                        Stop(item.Value.a.body, item.Value.b.body, item.Value.normal, rolling);
                    }
                }
            }

            // Messages: Enter / Stay for the pairs now in contact, Exit for those that parted.
            Dictionary<Pair, Contact> before = contacts;
            contacts = now;
            foreach (KeyValuePair<Pair, Contact> item in now)
            {
                Contact old;
                if (before.TryGetValue(item.Key, out old) && old.trigger == item.Value.trigger)
                {
                    Notify(item.Value, "Stay");
                    continue;
                }
                if (old != null && IsLive(old.a.collider) && IsLive(old.b.collider))
                {
                    Notify(old, "Exit");
                }
                Notify(item.Value, "Enter");
            }
            foreach (KeyValuePair<Pair, Contact> item in before)
            {
                if (!now.ContainsKey(item.Key) && IsLive(item.Value.a.collider) && IsLive(item.Value.b.collider))
                {
                    Notify(item.Value, "Exit");
                }
            }
        }

        static void ResetState()
        {
            for (int i = 0; i < ignoredLayers.Length; i++)
            {
                ignoredLayers[i] = 0;
            }
            contacts = new Dictionary<Pair, Contact>();
        }

        // The contact two overlapping colliders make, or null (apart, same body, both static, ignored,
        // joined, or a collision with no moving body).
        static Contact MakeContact(Entry a, Entry b)
        {
            if (a.body == null && b.body == null || a.body != null && a.body == b.body)
            {
                return null;
            }
            for (int i = 0; i < 3; i++)
            {
                if (a.max[i] + ContactOffset < b.min[i] || b.max[i] + ContactOffset < a.min[i])
                {
                    return null;
                }
            }
            Collider ca = a.collider;
            Collider cb = b.collider;
            if (IgnoredLayers(ca.gameObject.layer, cb.gameObject.layer) || Joined(a.body, b.body) || Joined(b.body, a.body))
            {
                return null;
            }
            bool trigger = ca.isTrigger || cb.isTrigger;
            if (!trigger && !Moving(a.body) && !Moving(b.body))
            {
                return null;
            }
            return new Contact { a = a, b = b, trigger = trigger, normal = trigger ? Vector3.zero : Normal(a, b) };
        }

        // The normal (from b towards a) along which two overlapping colliders part: the axis of least overlap; but a
        // moving body that stands on the other's top (a wheel rolling onto the next road piece, a bike at a kerb) steps
        // up onto it when that takes no more than StepHeight, instead of being stopped by a face it barely entered
        // while it sank a little under gravity.
        const float StepHeight = 0.1f;
        const float ContactOffset = 0.01f;  // colliders closer than this touch (the engine's skin), so bodies resting on bodies stay in contact
        const float Friction = 0.6f;        // Unity's default material
        const int SolverIterations = 6;     // Unity 4's default

        static Vector3 Normal(Entry a, Entry b)
        {
            int axis = -1;
            float depth = 0f;
            float sign = 1f;
            for (int i = 0; i < 3; i++)
            {
                float up = b.max[i] - a.min[i];   // moves a to the + side of b
                float down = a.max[i] - b.min[i]; // moves a to the - side of b
                if (axis < 0 || Mathf.Min(up, down) < depth)
                {
                    axis = i;
                    depth = Mathf.Min(up, down);
                    sign = up <= down ? 1f : -1f;
                }
            }
            bool aOnTop = a.min.y > b.min.y;
            float lift = aOnTop ? b.max.y - a.min.y : a.max.y - b.min.y;
            if (lift <= StepHeight && Moving(aOnTop ? a.body : b.body))
            {
                axis = 1;
                sign = aOnTop ? 1f : -1f;
            }
            Vector3 normal = Vector3.zero;
            normal[axis] = sign;
            return normal;
        }

        // Moves the bodies apart along the normal, each by its share of the inverse masses (a kinematic or static body
        // counts as infinitely heavy).
        static void PushOut(Entry a, Entry b, Vector3 normal, Dictionary<Rigidbody, List<Entry>> byBody)
        {
            float inverseA = InverseMass(a.body);
            float inverseB = InverseMass(b.body);
            int axis = normal.x != 0f ? 0 : (normal.y != 0f ? 1 : 2);
            float depth = normal[axis] > 0f ? b.max[axis] - a.min[axis] : a.max[axis] - b.min[axis];
            if (depth <= 0f)
            {
                return; // already apart after an earlier push
            }
            float shareA = inverseA / (inverseA + inverseB);
            if (inverseA > 0f)
            {
                Shift(a.body, normal * (depth * shareA), byBody);
            }
            if (inverseB > 0f)
            {
                Shift(b.body, normal * -(depth * (1f - shareA)), byBody);
            }
        }

        // Takes away the bodies' closing velocity along the normal (they don't bounce), each its share by inverse mass;
        // what that takes brings plain friction against their sliding, unless one of them rolls on its wheels.
        static void Stop(Rigidbody a, Rigidbody b, Vector3 normal, HashSet<Rigidbody> rolling)
        {
            float inverseA = InverseMass(a);
            float inverseB = InverseMass(b);
            Vector3 relative = (inverseA > 0f ? a.velocity : Vector3.zero) - (inverseB > 0f ? b.velocity : Vector3.zero);
            float closing = -Vector3.Dot(relative, normal);
            if (closing <= 0f)
            {
                return;
            }
            float impulse = closing / (inverseA + inverseB);
            Vector3 sliding = relative + normal * closing;
            Vector3 change = normal * impulse;
            if (sliding != Vector3.zero && !rolling.Contains(a) && !rolling.Contains(b))
            {
                change -= sliding.normalized * Mathf.Min(Friction * impulse, sliding.magnitude / (inverseA + inverseB));
            }
            if (inverseA > 0f)
            {
                a.linearVelocity += change * inverseA;
            }
            if (inverseB > 0f)
            {
                b.linearVelocity -= change * inverseB;
            }
        }

        // Bodies a joint connects (a ragdoll's bones) don't collide with each other, as in Unity.
        static bool Joined(Rigidbody body, Rigidbody other)
        {
            Joint joint = body != null && other != null ? body.GetComponent<Joint>() : null;
            return joint != null && joint.connectedBody == other;
        }

        static float InverseMass(Rigidbody body)
        {
            return Moving(body) ? 1f / (body.mass > 0f ? body.mass : 1f) : 0f;
        }

        static void WakeUp(Rigidbody body)
        {
            if (body != null)
            {
                body.WakeUp();
            }
        }

        // Moves the body, but not the moving bodies under it (a ragdoll's bones), which move on their own.
        static void Shift(Rigidbody body, Vector3 delta, Dictionary<Rigidbody, List<Entry>> byBody)
        {
            Rigidbody[] under = body.GetComponentsInChildren<Rigidbody>();
            Vector3[] stay = System.Array.ConvertAll(under, u => u.transform.position);
            body.transform.position += delta;
            for (int i = 0; i < under.Length; i++)
            {
                if (under[i] != body && !under[i].isKinematic)
                {
                    under[i].transform.position = stay[i];
                }
            }
            foreach (Entry e in byBody[body])
            {
                e.min += delta;
                e.max += delta;
            }
        }

        // Sends OnTrigger<phase>(Collider) or OnCollision<phase>(Collision) to both sides.
        static void Notify(Contact contact, string phase)
        {
            Collider ca = contact.a.collider;
            Collider cb = contact.b.collider;
            if (contact.trigger)
            {
                Send(ca, contact.a.body, "OnTrigger" + phase, cb);
                Send(cb, contact.b.body, "OnTrigger" + phase, ca);
                return;
            }
            if (ca is WheelCollider || cb is WheelCollider)
            {
                return; // a wheel's contact is its own business, as in Unity
            }
            Send(ca, contact.a.body, "OnCollision" + phase,
                new Collision { collider = cb, rigidbody = contact.b.body });
            Send(cb, contact.b.body, "OnCollision" + phase,
                new Collision { collider = ca, rigidbody = contact.a.body });
        }

        // To the collider's object, and to its body's object when that is another one.
        static void Send(Collider self, Rigidbody body, string message, object arg)
        {
            if (self == null)
            {
                return;
            }
            GameObject go = self.gameObject;
            if (go.activeInHierarchy)
            {
                go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            }
            if (body != null && body.gameObject != go && body.gameObject.activeInHierarchy)
            {
                body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            }
        }

        // ---- helpers ----

        // A sleeping body stays put, as a static one does, until a new contact wakes it.
        static bool Moving(Rigidbody body)
        {
            return body != null && !body.isKinematic && !body.sleeping;
        }

        static bool IgnoredLayers(int layer1, int layer2)
        {
            return (ignoredLayers[layer1] & (1 << layer2)) != 0;
        }

        internal static Vector3 Clamp(Vector3 p, Vector3 min, Vector3 max)
        {
            return new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));
        }

        static Vector3 Abs(Vector3 v)
        {
            return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z));
        }

        static bool IsLive(Collider c)
        {
            return c != null && c.enabled && c.gameObject.activeInHierarchy && c.HasShape;
        }

        // The colliders that take part: enabled, with a shape, on active objects of the scene.
        static IEnumerable<Collider> LiveColliders()
        {
            ListScene();
            foreach (Collider c in sceneColliders)
            {
                if (c.enabled && c.HasShape)
                {
                    yield return c;
                }
            }
        }

        static int Depth(Transform t)
        {
            int depth = 0;
            for (Transform p = t.parent; p != null; p = p.parent)
            {
                depth++;
            }
            return depth;
        }

        static List<Rigidbody> LiveBodies()
        {
            ListScene();
            return new List<Rigidbody>(sceneBodies);
        }

        // The colliders and bodies of the active scene objects in scene order (the bodies then sorted by
        // depth, parents first), listed again only when the scene's structure changed (Engine.StructureVersion,
        // which a new parent bumps too) since the last query.
        static readonly List<Collider> sceneColliders = new List<Collider>();
        static readonly List<Rigidbody> sceneBodies = new List<Rigidbody>();
        static int listedVersion = -1;

        static void ListScene()
        {
            if (listedVersion == Engine.StructureVersion)
            {
                return;
            }
            sceneColliders.Clear();
            sceneBodies.Clear();
            foreach (GameObject go in Engine.SceneObjects)
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.components)
                {
                    if (c is Collider)
                    {
                        sceneColliders.Add((Collider)c);
                    }
                    else if (c is Rigidbody)
                    {
                        sceneBodies.Add((Rigidbody)c);
                    }
                }
            }
            sceneBodies.Sort((x, y) => Depth(x.transform).CompareTo(Depth(y.transform)));
            listedVersion = Engine.StructureVersion;
        }

        class Entry
        {
            public Collider collider;
            public Rigidbody body;
            public Vector3 min;
            public Vector3 max;
        }

        class Contact
        {
            public Entry a;
            public Entry b;
            public Vector3 normal;
            public bool trigger;
        }

        // An unordered pair of colliders.
        struct Pair : System.IEquatable<Pair>
        {
            readonly Collider first;
            readonly Collider second;

            public Pair(Collider a, Collider b)
            {
                first = a;
                second = b;
            }

            public bool Equals(Pair other)
            {
                return ReferenceEquals(first, other.first) && ReferenceEquals(second, other.second)
                    || ReferenceEquals(first, other.second) && ReferenceEquals(second, other.first);
            }

            public override bool Equals(object obj)
            {
                return obj is Pair && Equals((Pair)obj);
            }

            public override int GetHashCode()
            {
                return RuntimeHelpers.GetHashCode(first) ^ RuntimeHelpers.GetHashCode(second);
            }
        }
    }
}
