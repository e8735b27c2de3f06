using UnityEngine;

/// <summary>
/// Loads assets from the Resources folders.
/// </summary>
public class ResourcesLoad
{
    public static Object Load(string path)
    {
        return Resources.Load(path);
    }

    public static Object Load(string path, System.Type type)
    {
        return Resources.Load(path, type);
    }
}
