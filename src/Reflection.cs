using System;

/// <summary>
/// Finds a type of the global namespace by its exact, case-sensitive name: first in this assembly,
/// then in the other loaded ones; null when none has it.
/// </summary>
public static class Reflection
{
    public static Type GetType(string name)
    {
        Type type = typeof(Reflection).Assembly.GetType(name, false);
        if (type != null) { return type; }
        foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
        {
            type = assembly.GetType(name, false);
            if (type != null) { return type; }
        }
        return null;
    }

    /// <summary>
    /// Any type of that name; the caller reports one that is not a TemplateBase.
    /// </summary>
    public static Type GetTemplateType(string name)
    {
        return GetType(name);
    }
}
