/*
 * CheckRes starts resource loading through LoadResManager first, then initializes
 * ConfigDataManager.
 */
using UnityEngine;

public class UpdateManager : Util.Singleton<UpdateManager>
{
    // Use this for initialization
    protected override void Init()
    {

    }

    public void CheckRes()
    {
        Util.Singleton<LoadResManager>.Instance.LoadRes();
        Util.Singleton<ConfigDataManager>.Instance.Init();
    }
}
