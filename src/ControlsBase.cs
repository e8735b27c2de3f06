/*
 * Generic lazy singleton for plain classes. Instance creates T on first access, and Depose clears
 * it so the next access creates a fresh one.
 */
using UnityEngine;
using System;

public class ControlsBase<T> where T : new()
{
    protected static T _instance = default(T);          // 这里需要使用到泛型的new()的特性约束
    private static UnityEngine.Object _objLock = new UnityEngine.Object();      // lock 同步线程用的对象，这里采用的是 UnityEngine.Object 的方式，据说这样比较精简。

    public static T Instance
    {
        get
        {
            // The check is repeated under the lock so that two threads passing the first check
            // cannot both create an instance.
            if (_instance == null)
            {
                lock (_objLock)
                {
                    if (_instance == null)
                    {
                        _instance = new T();
                    }
                }
            }

            return _instance;
        }
    }

    protected ControlsBase()
    {
        // Fires if T is constructed while an instance already exists, for example through a direct
        // new after Instance has been used.
        MyDebug.Assert(_instance == null);
    }

    public static void Depose()
    {
        _instance = default(T);
    }
}
