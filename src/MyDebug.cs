using UnityEngine;

/// <summary>
/// The game's log, written through Unity's Debug.
/// </summary>
public class MyDebug
{
    public static void Log(object message)
    {
        Debug.Log(message);
    }

    public static void LogError(object message)
    {
        Debug.LogError(message);
    }

    public static void Assert(bool condition)
    {
        Debug.Assert(condition);
    }
}
