using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test is a fresh launch of the game: a new engine, saves in a new folder, the game's static
/// state as it is when the program loads. Helpers build the scene objects a view needs.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string Folder = Path.Combine(Path.GetTempPath(), "seek-tests", Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Host.DataPath = Path.Combine(Folder, "Data");
        Host.PersistentDataPath = Path.Combine(Folder, "Persistent");
        Host.StreamingAssetsPath = Path.Combine(Folder, "StreamingAssets");
        Host.Platform = RuntimePlatform.LinuxPlayer;
        Host.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Host.Language = SystemLanguage.English;
        Host.ScreenWidth = 720;
        Host.ScreenHeight = 1280;
        Host.EchoLogs = false;
        Relaunch();
    }

    public virtual void Dispose()
    {
        Host.Reset();
        try
        {
            Directory.Delete(Folder, true);
        }
        catch (IOException)
        {
        }
    }

    /// <summary>Ends the running game and loads the program again, keeping the saves.</summary>
    protected static void Relaunch()
    {
        Host.Reset();
        foreach (Assembly assembly in new[] { typeof(AppInit).Assembly, typeof(Umeng.Analytics).Assembly })
        {
            foreach (Type type in assembly.GetTypes())
            {
                if (type.IsGenericTypeDefinition || (assembly != typeof(AppInit).Assembly && !type.FullName.StartsWith("Umeng")))
                {
                    continue;
                }
                ResetStatics(type);
                for (Type b = type.BaseType; b != null; b = b.BaseType)
                {
                    if (b.IsGenericType && b.Assembly == assembly)
                    {
                        ResetStatics(b);
                    }
                }
            }
        }
        UnityEngine.Random.InitState(7);
    }

    static readonly System.Collections.Generic.Dictionary<FieldInfo, bool> s_StartsEmpty = new System.Collections.Generic.Dictionary<FieldInfo, bool>();

    /// <summary>Empties the statics and runs the type's initializer again; a generic type's initializer is not run again, so there only the statics that started empty are emptied.</summary>
    static void ResetStatics(Type type)
    {
        foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        {
            if (f.IsLiteral || f.IsInitOnly)
            {
                continue;
            }
            object empty = f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null;
            if (!s_StartsEmpty.ContainsKey(f))
            {
                s_StartsEmpty[f] = Equals(f.GetValue(null), empty);
            }
            if (!type.IsGenericType || s_StartsEmpty[f])
            {
                f.SetValue(null, empty);
            }
        }
        if (type.TypeInitializer != null && !type.IsGenericType)
        {
            RunInitializer(type.TypeInitializer);
        }
    }

    /// <summary>Runs a static initializer that has already run (reflection's Invoke no longer runs it a second time).</summary>
    static unsafe void RunInitializer(ConstructorInfo initializer)
    {
        ((delegate*<void>)initializer.MethodHandle.GetFunctionPointer())();
    }

    /// <summary>The first scene: AppInit seeds or reads the saves and loads the tables; the object is then removed before it asks for the hall.</summary>
    protected static void Boot()
    {
        GameObject appInit = new GameObject("AppInit");
        appInit.AddComponent<AppInit>();
        Host.Step();
        Host.Step();
        UnityEngine.Object.Destroy(appInit);
        Host.Step();
    }

    /// <summary>Nothing the game ran logged an error or an exception.</summary>
    protected static void AssertNoErrors()
    {
        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
    }

    protected static UserBaseInfoControl User
    {
        get { return ControlsBase<UserBaseInfoControl>.Instance; }
    }

    /// <summary>A scene object named name under parent, with the given components.</summary>
    protected static GameObject Node(string name, Transform parent, params Type[] components)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        foreach (Type t in components)
        {
            go.AddComponent(t);
        }
        return go;
    }

    protected static T Add<T>(string name, Transform parent) where T : Component
    {
        return Node(name, parent).AddComponent<T>();
    }
}
