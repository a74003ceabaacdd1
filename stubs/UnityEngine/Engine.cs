// Stand-in for Unity 4's UnityEngine: the host driver Engine (not Unity's API): scenes, the frame loop, the
// scripts' messages and life cycle. The input/GUI half of Engine is in EngineIO.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Engine
    {
        public static float FrameTime = 1f / 60f;
        public static bool QuitRequested;
        public static Action<string> LogSink = Console.WriteLine;

        public static readonly List<Action<float>> FixedStepHooks = new List<Action<float>>();
        public static readonly List<Action> ResetHooks = new List<Action>();

        internal static readonly List<GameObject> Objects = new List<GameObject>();     // live, assets too
        internal static readonly List<MonoBehaviour> Scripts = new List<MonoBehaviour>(); // live, in creation order

        // Bumped whenever the scene's structure changes: an object made, destroyed or turned into a prefab
        // asset, (de)activated or given a new parent, a component added or removed. What is worked out from
        // the structure alone (activeInHierarchy, physics' lists of colliders and bodies) is reused while it stays.
        internal static int StructureVersion;

        sealed class PendingLoad
        {
            public int index;
            public bool additive;
            public AsyncOperation operation;
        }

        sealed class PendingDestroy
        {
            public Object target;
            public double time;
        }

        static readonly List<string> sceneNames = new List<string>();
        static readonly List<Action> sceneBuilders = new List<Action>();
        static readonly List<PendingLoad> pendingLoads = new List<PendingLoad>();
        static readonly List<PendingDestroy> pendingDestroys = new List<PendingDestroy>();
        static readonly List<MonoBehaviour> deferred = new List<MonoBehaviour>();
        // FindMethod's results: by method name, then by script type (a loop over many scripts looks the name up once).
        static readonly Dictionary<string, Dictionary<Type, MethodInfo>> methods = new Dictionary<string, Dictionary<Type, MethodInfo>>();
        static int building;
        static double fixedAccumulator;

        // Live objects that belong to the scene (not prefab assets).
        internal static IEnumerable<GameObject> SceneObjects
        {
            get
            {
                foreach (GameObject go in ObjectsNow())
                {
                    if (!go.isAsset && !go.destroyed)
                    {
                        yield return go;
                    }
                }
            }
        }

        // Copies of Objects and Scripts for the loops that must not see the changes made while they run,
        // made again only when StructureVersion changed (every change to the two lists bumps it).
        static GameObject[] objectsCopy;
        static int objectsCopyVersion = -1;
        static MonoBehaviour[] scriptsCopy;
        static int scriptsCopyVersion = -1;

        static GameObject[] ObjectsNow()
        {
            if (objectsCopyVersion != StructureVersion)
            {
                objectsCopy = Objects.ToArray();
                objectsCopyVersion = StructureVersion;
            }
            return objectsCopy;
        }

        static MonoBehaviour[] ScriptsNow()
        {
            if (scriptsCopyVersion != StructureVersion)
            {
                scriptsCopy = Scripts.ToArray();
                scriptsCopyVersion = StructureVersion;
            }
            return scriptsCopy;
        }

        // ---- host API ----

        // Everything goes silently (no OnDisable/OnDestroy): scene, DontDestroyOnLoad objects and prefab assets.
        public static void Reset()
        {
            foreach (GameObject go in Objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
            }
            Objects.Clear();
            StructureVersion++;
            Scripts.Clear();
            deferred.Clear();
            building = 0;
            Coroutine.Clear();
            pendingLoads.Clear();
            pendingDestroys.Clear();
            sceneNames.Clear();
            sceneBuilders.Clear();
            Resources.Clear();
            Time.Reset();
            fixedAccumulator = 0;
            QuitRequested = false;
            Application.loadedLevel = 0;
            Application.loadedLevelName = "";
            ResetIO();
            foreach (Action hook in ResetHooks)
            {
                hook();
            }
        }

        public static void RegisterScene(string name, Action build)
        {
            sceneNames.Add(name);
            sceneBuilders.Add(build);
        }

        public static void RegisterResource(string path, Object obj)
        {
            Resources.registry[path] = obj;
        }

        // Loads a scene at once (the player's start), as Application.LoadLevel does at the end of a frame.
        public static void LoadScene(string name)
        {
            int index = SceneIndex(name);
            if (index < 0)
            {
                throw new ArgumentException("no scene registered as " + name);
            }
            LoadNow(index, false);
        }

        // Marks a built tree as a prefab asset: outside the scene, never awoken, kept over loads.
        public static GameObject Prefab(GameObject root)
        {
            foreach (GameObject go in Tree(root))
            {
                go.isAsset = true;
                StructureVersion++;
                foreach (Component c in go.components)
                {
                    if (c is MonoBehaviour && ((MonoBehaviour)c).awoken)
                    {
                        throw new InvalidOperationException("Engine.Prefab: " + c.name + " was already awoken; build prefabs inside Engine.Build");
                    }
                }
            }
            return root;
        }

        // Runs code that creates objects as a scene file would: Awake/OnEnable wait until it returns.
        public static void Build(Action build)
        {
            building++;
            try
            {
                build();
            }
            finally
            {
                building--;
            }
            if (building == 0)
            {
                MonoBehaviour[] waiting = deferred.ToArray();
                deferred.Clear();
                foreach (MonoBehaviour script in waiting)
                {
                    script.queued = false;
                    Activate(script);
                }
            }
        }

        public static void Frames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            Time.frameCount++;
            Time.frameDelta = FrameTime * Time.timeScale;
            Time.now += Time.frameDelta;
            Time.real += FrameTime;

            RunStarts();
            fixedAccumulator += Time.frameDelta;
            while (Time.fixedDeltaTime > 0f && fixedAccumulator >= Time.fixedDeltaTime - 1e-7)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.fixedNow += Time.fixedDeltaTime;
                Time.inFixedStep = true;
                SendToStarted("FixedUpdate");
                foreach (Action<float> hook in FixedStepHooks.ToArray())
                {
                    hook(Time.fixedDeltaTime);
                }
                Time.inFixedStep = false;
            }

            RunStarts();
            SendToStarted("Update");
            Coroutine.RunDue();
            Animator.AdvanceAll(Time.deltaTime);
            SendToStarted("LateUpdate");
            RenderCameras();
            GUI.BeginFrame();
            foreach (MonoBehaviour script in ScriptsNow())
            {
                if (script.live && script.started)
                {
                    GUI.BeginScript(); // GUI.depth and GUI.color belong to the GUI behaviour that runs
                    Send(script, "OnGUI");
                }
            }
            RunDestroys();
            RunLoads();
            EndIOFrame();
        }

        // ---- the frame's parts ----

        static void RunStarts()
        {
            foreach (MonoBehaviour script in ScriptsNow())
            {
                if (script.live && !script.started)
                {
                    script.started = true;
                    Send(script, "Start");
                }
            }
        }

        static void SendToStarted(string message)
        {
            Dictionary<Type, MethodInfo> named = MethodsNamed(message);
            foreach (MonoBehaviour script in ScriptsNow())
            {
                if (script.live && script.started)
                {
                    Call(script, FindMethod(named, script.GetType(), message), null);
                }
            }
        }

        // Scripts on an enabled camera's object get OnPreRender, then OnPostRender.
        static void RenderCameras()
        {
            foreach (GameObject go in SceneObjects)
            {
                Camera cam = go.GetComponent<Camera>();
                if (cam != null && cam.enabled && go.activeInHierarchy)
                {
                    foreach (string message in new string[] { "OnPreRender", "OnPostRender" })
                    {
                        foreach (Component c in go.components.ToArray())
                        {
                            MonoBehaviour script = c as MonoBehaviour;
                            if (script && script.live && script.started)
                            {
                                Send(script, message);
                            }
                        }
                    }
                }
            }
        }

        internal static void ScheduleDestroy(Object target, double time)
        {
            pendingDestroys.Add(new PendingDestroy { target = target, time = time });
        }

        static void RunDestroys()
        {
            foreach (PendingDestroy d in pendingDestroys.ToArray())
            {
                if (d.time <= Time.time) // the float clock Destroy read: a double "now" may lie just below it
                {
                    pendingDestroys.Remove(d);
                    DestroyNow(d.target);
                }
            }
        }

        // ---- scenes ----

        internal static int SceneIndex(string name)
        {
            return sceneNames.IndexOf(name);
        }

        internal static void QueueLoad(int index, bool additive, AsyncOperation operation)
        {
            if (index < 0 || index >= sceneNames.Count)
            {
                Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            pendingLoads.Add(new PendingLoad { index = index, additive = additive, operation = operation });
        }

        // An async load waits while its allowSceneActivation is false.
        static void RunLoads()
        {
            foreach (PendingLoad load in pendingLoads.ToArray())
            {
                if (load.operation != null && !load.operation.allowSceneActivation)
                {
                    continue;
                }
                pendingLoads.Remove(load);
                LoadNow(load.index, load.additive);
                if (load.operation != null)
                {
                    load.operation.isDone = true;
                }
            }
        }

        static void LoadNow(int index, bool additive)
        {
            Log("[load] " + sceneNames[index] + " (" + index + ")");
            if (!additive)
            {
                foreach (GameObject go in SceneObjects)
                {
                    if ((object)go.transform.parent == null && !go.keepOnLoad)
                    {
                        DestroyNow(go);
                    }
                }
                Application.loadedLevel = index;
                Application.loadedLevelName = sceneNames[index];
            }
            MonoBehaviour[] survivors = ScriptsNow();
            Build(sceneBuilders[index]);
            if (!additive)
            {
                foreach (MonoBehaviour script in survivors)
                {
                    if (script && script.gameObject.activeInHierarchy)
                    {
                        Call(script, FindMethod(script.GetType(), "OnLevelWasLoaded"), index);
                    }
                }
            }
            RunDestroys(); // as Unity, objects destroyed while the level loads are gone once it has loaded
        }

        // ---- life cycle ----

        static IEnumerable<GameObject> Tree(GameObject root)
        {
            yield return root;
            foreach (Transform child in root.transform.children.ToArray())
            {
                foreach (GameObject go in Tree(child.gameObject))
                {
                    yield return go;
                }
            }
        }

        // Awake (first time) and OnEnable (when enabled) for a script whose object is active; deferred in Build.
        internal static void Activate(MonoBehaviour script)
        {
            if (building > 0)
            {
                if (!script.queued)
                {
                    script.queued = true;
                    deferred.Add(script);
                }
                return;
            }
            if (!script || !script.gameObject.activeInHierarchy)
            {
                return;
            }
            if (!script.awoken)
            {
                script.awoken = true;
                Send(script, "Awake");
            }
            if (script.enabled && !script.live && script && script.gameObject.activeInHierarchy)
            {
                script.live = true;
                Send(script, "OnEnable");
            }
        }

        internal static void Deactivate(MonoBehaviour script)
        {
            if (script.live)
            {
                script.live = false;
                Send(script, "OnDisable");
            }
        }

        // The scripts of a tree, parents first.
        static List<MonoBehaviour> ScriptsOf(GameObject root)
        {
            List<MonoBehaviour> scripts = new List<MonoBehaviour>();
            foreach (GameObject go in Tree(root))
            {
                foreach (Component c in go.components)
                {
                    if (c is MonoBehaviour)
                    {
                        scripts.Add((MonoBehaviour)c);
                    }
                }
            }
            return scripts;
        }

        // A new tree (Instantiate) gets its scripts awoken.
        internal static void Created(GameObject root)
        {
            foreach (MonoBehaviour script in ScriptsOf(root))
            {
                Activate(script);
            }
        }

        // After SetActive or a new parent: enable or disable the tree's scripts (deactivation stops coroutines).
        internal static void ActiveChanged(GameObject root, bool wasActive)
        {
            bool isActive = root.activeInHierarchy;
            if (isActive == wasActive)
            {
                return;
            }
            foreach (MonoBehaviour script in ScriptsOf(root))
            {
                if (isActive)
                {
                    Activate(script);
                }
                else
                {
                    Deactivate(script);
                    script.StopAllCoroutines();
                }
            }
        }

        internal static void DestroyNow(Object target)
        {
            if (!target)
            {
                return;
            }
            GameObject go = target as GameObject;
            if ((object)go != null)
            {
                DestroyTree(go);
            }
            else if (target is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed; destroy the GameObject instead.");
            }
            else if (target is Component)
            {
                Component c = (Component)target;
                Unload(c);
                c.gameObject.components.Remove(c);
                StructureVersion++;
            }
            else
            {
                target.destroyed = true;
            }
        }

        // OnDisable for the whole tree, then OnDestroy, then gone.
        static void DestroyTree(GameObject root)
        {
            List<GameObject> tree = new List<GameObject>(Tree(root));
            foreach (MonoBehaviour script in ScriptsOf(root))
            {
                Deactivate(script);
            }
            foreach (GameObject go in tree)
            {
                foreach (Component c in go.components.ToArray())
                {
                    Unload(c);
                }
                go.destroyed = true;
                Objects.Remove(go);
                StructureVersion++;
            }
            root.transform.SetParent(null, false);
        }

        static void Unload(Component c)
        {
            MonoBehaviour script = c as MonoBehaviour;
            if (script != null)
            {
                Deactivate(script);
                script.StopAllCoroutines();
                if (script.awoken)
                {
                    Send(script, "OnDestroy");
                }
                Scripts.Remove(script);
            }
            c.destroyed = true;
            StructureVersion++;
        }

        // ---- messages ----

        internal static void Log(string line)
        {
            if (LogSink != null)
            {
                LogSink(line);
            }
        }

        internal static void LogException(Exception e)
        {
            Log("[exception] " + e);
        }

        // The script's method of that name (public or private, declared in the script's classes, 0 or 1 parameter).
        internal static MethodInfo FindMethod(Type type, string name)
        {
            return FindMethod(MethodsNamed(name), type, name);
        }

        internal static Dictionary<Type, MethodInfo> MethodsNamed(string name)
        {
            Dictionary<Type, MethodInfo> named;
            if (!methods.TryGetValue(name, out named))
            {
                named = new Dictionary<Type, MethodInfo>();
                methods[name] = named;
            }
            return named;
        }

        // As above, with the results for that name (MethodsNamed(name)).
        internal static MethodInfo FindMethod(Dictionary<Type, MethodInfo> named, Type type, string name)
        {
            MethodInfo found;
            if (named.TryGetValue(type, out found))
            {
                return found;
            }
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
                    {
                        found = m;
                        break;
                    }
                }
            }
            named[type] = found;
            return found;
        }

        internal static void Send(MonoBehaviour script, string message)
        {
            Call(script, FindMethod(script.GetType(), message), null);
        }

        // Calls the method (with the value if it takes one); a returned IEnumerator runs as a coroutine.
        // An exception is logged with its stack and the caller goes on, as Unity does.
        internal static void Call(MonoBehaviour script, MethodInfo method, object value)
        {
            if (method == null)
            {
                return;
            }
            object[] args = null;
            ParameterInfo[] parameters = method.GetParameters();
            if (parameters.Length == 1)
            {
                Type type = parameters[0].ParameterType;
                args = new object[] { value == null && type.IsValueType ? Activator.CreateInstance(type) : value };
            }
            try
            {
                IEnumerator routine = method.Invoke(script, args) as IEnumerator;
                if (routine != null)
                {
                    script.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
            }
            catch (ArgumentException e)
            {
                LogException(e);
            }
        }

        // To the scripts of every active scene object.
        internal static void SendToAll(string message, object value)
        {
            foreach (MonoBehaviour script in ScriptsNow())
            {
                if (script && script.gameObject.activeInHierarchy)
                {
                    Call(script, FindMethod(script.GetType(), message), value);
                }
            }
        }
    }
}
