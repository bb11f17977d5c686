// Stand-in helper (no Unity counterpart): finds and calls script methods by name, as Unity's messages do.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo Find(Type type, string name, int argCount)
        {
            if (!cache.TryGetValue((type, name, argCount), out MethodInfo found))
            {
                found = Search(type, name, argCount) ?? Search(type, name, 1 - argCount);
                cache[(type, name, argCount)] = found;
            }
            return found;
        }

        private static MethodInfo Search(Type type, string name, int argCount)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name == name && m.GetParameters().Length == argCount && !m.IsGenericMethodDefinition)
                    {
                        return m;
                    }
                }
            }
            return null;
        }

        internal static object Invoke(object target, MethodInfo method, object value)
        {
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(target, method.GetParameters().Length == 1 ? new[] { value } : null);
            }
            catch (TargetInvocationException e)
            {
                Engine.Report(e.InnerException);
            }
            catch (ArgumentException e)
            {
                Engine.Report(e);
            }
            return null;
        }

        internal static bool Send(object target, string name, object value)
        {
            MethodInfo method = Find(target.GetType(), name, value != null ? 1 : 0);
            if (method == null)
            {
                return false;
            }
            object result = Invoke(target, method, value);
            if (result is IEnumerator routine && target is MonoBehaviour mb)
            {
                mb.StartCoroutine(routine);
            }
            return true;
        }

        internal static void Call(object target, string name)
        {
            MethodInfo method = Find(target.GetType(), name, 0);
            // A life-cycle method that takes a parameter is skipped without a word here; Unity
            // logs a script error saying the method cannot take parameters.
            if (method != null && method.GetParameters().Length == 0)
            {
                Send(target, name, null);
            }
        }
    }
}
