// Stand-in for Unity's script messaging (UnityEngine): finds a script's message method by name
// through its class hierarchy (non-public included), cached per type, and calls it; an exception
// thrown by the method is logged with Debug.LogError, as Unity does, and does not stop the caller.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly Dictionary<(Type, string, int), MethodInfo> sCache = new Dictionary<(Type, string, int), MethodInfo>();

        // The most derived method with that name and parameter count (-1: parameterless, else one of 0 or 1).
        internal static MethodInfo Find(Type type, string name, int parameters)
        {
            var key = (type, name, parameters);
            if (sCache.TryGetValue(key, out var cached))
            {
                return cached;
            }
            MethodInfo found = null;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                foreach (var m in t.GetMethods(Flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition)
                    {
                        continue;
                    }
                    int count = m.GetParameters().Length;
                    if (count == parameters)
                    {
                        found = m;
                        break;
                    }
                }
            }
            sCache[key] = found;
            return found;
        }

        // Calls a parameterless message method if the script has one.
        internal static void Call(MonoBehaviour target, string name)
        {
            var method = Find(target.GetType(), name, 0);
            if (method != null)
            {
                Run(target, method, null);
            }
        }

        internal static void Call(MonoBehaviour target, string name, object argument)
        {
            var method = Find(target.GetType(), name, 1) ?? Find(target.GetType(), name, 0);
            if (method != null)
            {
                Run(target, method, method.GetParameters().Length == 1 ? new[] { argument } : null);
            }
        }

        // SendMessage: with a value, a method taking one parameter is preferred; true if one was called.
        internal static bool Send(MonoBehaviour target, string name, object value, bool hasValue)
        {
            var type = target.GetType();
            MethodInfo method = hasValue ? (Find(type, name, 1) ?? Find(type, name, 0)) : (Find(type, name, 0) ?? Find(type, name, 1));
            if (method == null)
            {
                return false;
            }
            if (method.GetParameters().Length == 1)
            {
                var parameterType = method.GetParameters()[0].ParameterType;
                if (value != null && !parameterType.IsInstanceOfType(value))
                {
                    Debug.LogError("SendMessage " + name + ": " + type.Name + " takes a " + parameterType.Name + ", not a " + value.GetType().Name);
                    return false;
                }
                Run(target, method, new[] { value });
            }
            else
            {
                Run(target, method, null);
            }
            return true;
        }

        internal static void Run(object target, MethodInfo method, object[] arguments)
        {
            try
            {
                method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, arguments, null);
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        // Logs an exception that a script let escape, as Unity's console does.
        internal static void Report(Exception e)
        {
            Debug.LogError(e.GetType().FullName + ": " + e.Message);
            Console.Error.WriteLine(e);
        }
    }
}
