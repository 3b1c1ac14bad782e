using UnityEngine;

public static class UTLoader
{
    /// <summary>
    /// Asset at a path under a Resources folder, without extension; null when it is missing.
    /// </summary>
    public static T Load<T>(string path) where T : Object
    {
        return Resources.Load<T>(path);
    }
}
