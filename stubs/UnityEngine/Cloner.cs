// Stand-in helper (no Unity counterpart): Instantiate's copy of a hierarchy with Unity's serialisation rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private const int MaxDepth = 10;

        internal static GameObject Clone(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CreateTree(original, null, map);
            copy.name = original.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component c && !(c is Transform))
                {
                    CopyFields(c, pair.Value, c.GetType(), map, 0);
                }
            }
            List<GameObject> subtree = new List<GameObject>();
            copy.transform.CollectSubtree(subtree);
            foreach (GameObject go in subtree)
            {
                if (go.activeInHierarchy)
                {
                    go.Activated();
                }
            }
            return copy;
        }

        private static GameObject CreateTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            Transform t = source.transform is RectTransform ? new RectTransform() : new Transform();
            GameObject go = new GameObject(source.name, t);
            t.CopyFrom(source.transform);
            go.tag = source.tag;
            go.layer = source.layer;
            go.active = source.activeSelf;
            if (parent != null)
            {
                t.Attach(parent);
            }
            map[source] = go;
            map[source.transform] = t;
            foreach (Component c in source.components)
            {
                if (!(c is Transform) && !c.destroyed)
                {
                    Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                    n.gameObject = go;
                    go.components.Add(n);
                    if (n is MonoBehaviour mb)
                    {
                        Engine.behaviours.Add(mb);
                    }
                    map[c] = n;
                }
            }
            foreach (Transform child in source.transform.children)
            {
                CreateTree(child.gameObject, t, map);
            }
            return go;
        }

        private static void CopyFields(object source, object target, Type type, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Flags))
                {
                    bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField)) || t.Assembly == typeof(Object).Assembly;
                    if (serialized && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && !f.IsLiteral && TryCopy(f.GetValue(source), f.FieldType, map, depth, out object value))
                    {
                        f.SetValue(target, value);
                    }
                }
            }
        }

        private static bool TryCopy(object value, Type type, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = value;
            if (depth >= MaxDepth || !IsCopyable(type))
            {
                return false;
            }
            if (value is Object o)
            {
                result = map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            else if (value == null || IsPlain(type))
            {
                // A null list, array or serializable-class value stays null in the copy. Unity's
                // serializer does not keep null for these and gives the clone an empty collection
                // or a new default instance.
                return true;
            }
            else if (value is Array source)
            {
                Type element = type.GetElementType();
                Array array = Array.CreateInstance(element, source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    TryCopy(source.GetValue(i), element, map, depth + 1, out object item);
                    array.SetValue(item, i);
                }
                result = array;
            }
            else if (value is IList list)
            {
                Type element = type.GetGenericArguments()[0];
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object entry in list)
                {
                    TryCopy(entry, element, map, depth + 1, out object item);
                    copy.Add(item);
                }
                result = copy;
            }
            else
            {
                object copy = type.GetConstructor(Flags & ~BindingFlags.DeclaredOnly, Type.EmptyTypes) != null ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
                CopyFields(value, copy, type, map, depth + 1);
                result = copy;
            }
            return true;
        }

        private static bool IsPlain(Type type)
        {
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type.IsValueType && type.Assembly == typeof(Object).Assembly;
        }

        private static bool IsCopyable(Type type)
        {
            if (typeof(Object).IsAssignableFrom(type) || IsPlain(type))
            {
                return true;
            }
            if (type.IsArray)
            {
                return type.GetArrayRank() == 1 && IsCopyable(type.GetElementType());
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsCopyable(type.GetGenericArguments()[0]);
            }
            return type.IsDefined(typeof(SerializableAttribute), false) && !type.IsAbstract && !typeof(Delegate).IsAssignableFrom(type) && !type.Assembly.GetName().Name.StartsWith("System");
        }
    }
}
