using UnityEngine;
using UnityEngine.UI;
using XLua;

[Hotfix]
public class UnityAdsControl : MonoBehaviour {

    private string gameId = "YOUR_UNITY_ADS_GAME_ID";
    private static UnityAdsControl myInstance;
    public string placementId = "video";
    public static UnityAdsControl Instance
    {
        get
        {
            if (myInstance == null)
            {
                myInstance = FindObjectOfType(typeof(UnityAdsControl)) as UnityAdsControl;
            }
            return myInstance;
        }
    }

    public void showAds()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return;
        }


        if (AppConst.channel_type == 1)
        {
            return;
        }

        int roll = Random.Range(0, 100);
        if (roll < 50)
        {
        }
        else if (roll > 90)
        {
            ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/Guild/AdRemove");
        }

    }
    
    public void InitSdk()
    {       
        if (AppConst.channel_type == 1)return;
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return;
        }
#if UNITY_IOS
        gameId = "YOUR_UNITY_ADS_GAME_ID_2";
#elif UNITY_ANDROID
        gameId = "YOUR_UNITY_ADS_GAME_ID_2";
#endif

        if (!Util.Singleton<LocalDataManager>.Instance.getBoolValue(LocalDataDefine.LOCAL_KEY_FREEADS, true))
        {
            return;
        }
    }
}
