// Scripts as a Unity scene or prefab holds them: Unity's serializer never leaves a script's serialized array, list,
// string or [Serializable] object null (an empty one is saved), only its unassigned object references. Scenes.Add
// adds a component and sets its inspector values; Serialized.Add also gives the still-null ones their saved empty value.
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

public static class Serialized
{
    public static T Add<T>(GameObject go, Action<T> inspector = null) where T : Component
    {
        T component = Scenes.Add(go, inspector);
        if (component is MonoBehaviour) Fill(component, 0);
        return component;
    }

    static void Fill(object target, int depth)
    {
        for (Type type = target.GetType(); type != null && type != typeof(MonoBehaviour) && type != typeof(object); type = type.BaseType)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!IsSerialized(field) || field.GetValue(target) != null) continue;
                object empty = Empty(field.FieldType, depth);
                if (empty != null) field.SetValue(target, empty);
            }
        }
    }

    static bool IsSerialized(FieldInfo field)
    {
        return !field.IsInitOnly && (field.Attributes & FieldAttributes.NotSerialized) == 0
            && (field.IsPublic || field.IsDefined(typeof(SerializeField), false));
    }

    // The value Unity saves for an unset field of this type (null: it stays null, e.g. an object reference).
    static object Empty(Type type, int depth)
    {
        if (type == typeof(string)) return "";
        if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>)) return Activator.CreateInstance(type);
        if (depth < 7 && type.IsClass && !typeof(UnityEngine.Object).IsAssignableFrom(type) && type.IsDefined(typeof(SerializableAttribute), false)
            && type.GetConstructor(Type.EmptyTypes) != null)
        {
            object value = Activator.CreateInstance(type);
            Fill(value, depth + 1);
            return value;
        }
        return null;
    }
}
