/*
 * Gives each view type T one static instance: OpenView instantiates the prefab and adds a T
 * component, whose Awake registers it, or else reactivates the existing instance.
 */
using UnityEngine;

/// <summary>
/// View全局基类
/// </summary>
public class ViewBase<T> : MonoBehaviour where T : ViewBase<T>
{
    private static T _instance;
    /// <summary>
    /// 自身实例
    /// </summary>
    public static T Instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// 判断视图是否被创建过
    /// </summary>
    public static bool Exists { get; private set; }

    /// <summary>
    /// 实例化预置物
    /// </summary>
    protected static GameObject prefGo;

    /// <summary>
    /// 开启视图接口
    /// </summary>
    public static void OpenView(string path)
    {
        if (Instance == null)
        {
            // The Awake of the added component sets Instance, so the next OpenView call takes the
            // else branch instead of creating another copy.
            GameObject go = ResourcesLoad.Load(path) as GameObject;
            prefGo = Instantiate(go);
            prefGo.AddComponent<T>();
        }
        else
        {
            if (Instance.gameObject.activeSelf == false)
                Instance.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 唤醒机制，确保单一实例
    /// </summary>
    protected virtual void Awake()
    {
        if (_instance == null)
        {
            _instance = (T)this;

            Exists = true;
        }
        else if (_instance != this)
        {
            // A second T component throws here instead of replacing the registered instance.
            throw new System.InvalidOperationException("Can't have two instances of a view");
        }
    }

    
}
