// Stand-in for Unity 4's UnityEngine: Resources (what the host registered, else a blank placeholder: missing art).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registry = new Dictionary<string, Object>();
        static readonly Dictionary<string, Object> blanks = new Dictionary<string, Object>();

        // Untyped: the game loads textures this way.
        public static Object Load(string path)
        {
            Object found;
            return registry.TryGetValue(path, out found) ? found : Load(path, typeof(Texture2D));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        // The registered object if it is of the asked kind (or a prefab holding that component), else a
        // placeholder named after the file, the same one for every load of that path and kind.
        public static Object Load(string path, Type systemTypeInstance)
        {
            Object found;
            if (registry.TryGetValue(path, out found))
            {
                GameObject prefab = found as GameObject;
                if (systemTypeInstance.IsInstanceOfType(found))
                {
                    return found;
                }
                if (prefab && typeof(Component).IsAssignableFrom(systemTypeInstance) && prefab.GetComponent(systemTypeInstance))
                {
                    return prefab.GetComponent(systemTypeInstance);
                }
            }
            string key = systemTypeInstance.FullName + ":" + path;
            if (!blanks.TryGetValue(key, out found))
            {
                found = Blank(path.Substring(path.LastIndexOf('/') + 1), systemTypeInstance);
                blanks[key] = found;
            }
            return found;
        }

        // A GameObject or component comes on a new prefab asset; anything else is a new instance.
        static Object Blank(string name, Type type)
        {
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab = Engine.Prefab(new GameObject(name));
                return type == typeof(GameObject) ? (Object)prefab : prefab.AddComponent(type);
            }
            Object blank = (Object)Object.NewInstance(type);
            blank.name = name;
            return blank;
        }

        internal static void Clear()
        {
            registry.Clear();
            blanks.Clear();
        }
    }
}
