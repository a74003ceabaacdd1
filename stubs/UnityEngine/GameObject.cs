// Stand-in for Unity 4's UnityEngine: GameObject, PrimitiveType, SendMessageOptions.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public enum PrimitiveType
    {
        Sphere = 0,
        Capsule = 1,
        Cylinder = 2,
        Cube = 3,
        Plane = 4,
        Quad = 5
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeFlag = true; // a change bumps Engine.StructureVersion
        internal bool isAsset;       // a prefab asset: not in the scene, never awoken
        internal bool keepOnLoad;    // DontDestroyOnLoad (on a root)
        readonly Transform ownTransform;
        string tagName = "Untagged";

        /// <summary>
        /// Any int is kept in this stub, unlike Unity, whose layer property reports an error for a
        /// value outside 0 to 31.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            ownTransform = new Transform();
            Attach(ownTransform);
            Engine.Objects.Add(this);
            Engine.StructureVersion++;
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        public Transform transform
        {
            get { return ownTransform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public string tag
        {
            get { return tagName; }
            // Any string is taken in this stub, unlike Unity, which raises an error for a tag not
            // defined in the tag manager.
            set { tagName = value; }
        }

        public bool CompareTag(string tag)
        {
            // An undefined tag just gives false in this stub, while Unity also logs an error for
            // it.
            return tagName == tag;
        }

        public bool activeSelf
        {
            get { return activeFlag; }
        }

        // Active itself and all its parents, ignoring whether it is a prefab asset (kept for as long as
        // Engine.StructureVersion stays as it was when worked out).
        internal bool ActiveInTree
        {
            get
            {
                if (activeVersion != Engine.StructureVersion)
                {
                    Transform parent = ownTransform.parent;
                    activeInTree = activeFlag && ((object)parent == null || parent.gameObject.ActiveInTree);
                    activeVersion = Engine.StructureVersion;
                }
                return activeInTree;
            }
        }

        bool activeInTree;
        int activeVersion = -1;

        // The scripts among the components, copied for delivering messages (which must not see the changes
        // the messages make); made again only when Engine.StructureVersion changed (a component added or removed bumps it).
        MonoBehaviour[] scriptsCopy;
        int scriptsCopyVersion = -1;

        MonoBehaviour[] ScriptsNow()
        {
            if (scriptsCopyVersion != Engine.StructureVersion)
            {
                List<MonoBehaviour> scripts = new List<MonoBehaviour>();
                foreach (Component c in components)
                {
                    if (c is MonoBehaviour)
                    {
                        scripts.Add((MonoBehaviour)c);
                    }
                }
                scriptsCopy = scripts.ToArray();
                scriptsCopyVersion = Engine.StructureVersion;
            }
            return scriptsCopy;
        }

        public bool activeInHierarchy
        {
            get { return !isAsset && !destroyed && ActiveInTree; }
        }

        public void SetActive(bool value)
        {
            if (activeFlag == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            activeFlag = value;
            Engine.StructureVersion++;
            Engine.ActiveChanged(this, was);
        }

        // ---- components ----

        internal void Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
            if (c is MonoBehaviour)
            {
                Engine.Scripts.Add((MonoBehaviour)c);
            }
            Engine.StructureVersion++;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            Component c = (Component)NewInstance(componentType);
            Attach(c);
            if (c is MonoBehaviour)
            {
                Engine.Activate((MonoBehaviour)c);
            }
            return c;
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>() where T : Component
        {
            return (T[])GetComponents(typeof(T));
        }

        public Component[] GetComponents(Type type)
        {
            List<Component> found = new List<Component>();
            Collect(type, found, true, false);
            return (Component[])ToArray(found, type);
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            return (T)GetComponentInChildren(typeof(T));
        }

        public Component GetComponentInChildren(Type type)
        {
            Component[] found = GetComponentsInChildren(type, false);
            return found.Length > 0 ? found[0] : null;
        }

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
        {
            return (T[])GetComponentsInChildren(typeof(T), includeInactive);
        }

        // Depth first from this object; without includeInactive only objects active in their tree.
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> found = new List<Component>();
            Collect(type, found, includeInactive, true);
            return (Component[])ToArray(found, type);
        }

        void Collect(Type type, List<Component> found, bool includeInactive, bool children)
        {
            if (!includeInactive && !ActiveInTree)
            {
                return;
            }
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c))
                {
                    found.Add(c);
                }
            }
            if (children)
            {
                foreach (Transform child in ownTransform.children)
                {
                    child.gameObject.Collect(type, found, includeInactive, true);
                }
            }
        }

        // ---- Unity 4 shorthands ----

        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Light light { get { return GetComponent<Light>(); } }

        // ---- finding ----

        // By name, or by a path "a/b/c" (a leading '/' means from a root); active objects only.
        public static GameObject Find(string name)
        {
            bool fromRoot = name.StartsWith("/");
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject go in Engine.SceneObjects)
            {
                if (go.activeInHierarchy && PathMatches(go.transform, parts, fromRoot))
                {
                    return go;
                }
            }
            return null;
        }

        static bool PathMatches(Transform t, string[] parts, bool fromRoot)
        {
            for (int i = parts.Length - 1; i >= 0; i--)
            {
                if ((object)t == null || t.name != parts[i])
                {
                    return false;
                }
                t = t.parent;
            }
            return !fromRoot || (object)t == null;
        }

        // A named object with a mesh, a renderer and the matching collider (Unity 4: cylinder has a capsule).
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject go = new GameObject(type.ToString());
            go.AddComponent<MeshFilter>();
            go.AddComponent<MeshRenderer>();
            switch (type)
            {
                case PrimitiveType.Sphere:
                    go.AddComponent<SphereCollider>();
                    break;
                case PrimitiveType.Capsule:
                case PrimitiveType.Cylinder:
                    go.AddComponent<CapsuleCollider>();
                    break;
                case PrimitiveType.Cube:
                    go.AddComponent<BoxCollider>();
                    break;
                default:
                    go.AddComponent<MeshCollider>();
                    break;
            }
            return go;
        }

        // ---- messages (by reflection, public or private, 0 or 1 parameter; disabled scripts too) ----

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            Require(Deliver(methodName, value), methodName, options);
        }

        static void Require(bool received, string methodName, SendMessageOptions options)
        {
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        // Inactive objects get no messages; disabled scripts do.
        bool Deliver(string methodName, object value)
        {
            bool received = false;
            if (!activeInHierarchy)
            {
                return false;
            }
            Dictionary<Type, MethodInfo> named = Engine.MethodsNamed(methodName);
            foreach (MonoBehaviour script in ScriptsNow())
            {
                if (script)
                {
                    MethodInfo method = Engine.FindMethod(named, script.GetType(), methodName);
                    if (method != null)
                    {
                        received = true;
                        Engine.Call(script, method, value);
                    }
                }
            }
            return received;
        }
    }
}
