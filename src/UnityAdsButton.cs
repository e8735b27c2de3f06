using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using XLua;

[Hotfix]
[RequireComponent(typeof(Button))]
public class UnityAdsButton : MonoBehaviour
{
    Button adButton;
    public int type = 0;//type 奖励类型1生命、2帮助、3冰冻、4钥匙


#if UNITY_IOS
        private string gameId = "YOUR_IOS_GAME_ID";
#elif UNITY_ANDROID
    private string gameId = "YOUR_UNITY_ADS_GAME_ID";
#endif

    public string placementId = "rewardedVideo";

    int m_healthadd = 2;
    int m_findadd = 1;
    int m_iceadd = 1;
    int m_keyadd = 5;


    // Use this for initialization
    void Start()
    {

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return;
        }
#if UNITY_IOS
        gameId = "YOUR_IOS_GAME_ID_2";
#elif UNITY_ANDROID
        gameId = "YOUR_UNITY_ADS_GAME_ID_2";
#endif
        // Get the Button component and set up a callback to show the ad.
        adButton = GetComponent<Button>();

        adButton = GetComponent<Button>(); 
        if (adButton)
        {
            adButton.onClick.AddListener(ShowAd);
        }

    }


    // Update is called once per frame
    void Update() {

        if (AppConst.channel_type == 2)
        {
            if (adButton)
            {
                adButton.interactable = false;
            }
        }
        else if (AppConst.channel_type == 1)
        {
            if (adButton)
            {
                adButton.interactable = true;
            }
        }
    }

    void ShowAd()
    {
        if (ControlsBase<UserBaseInfoControl>.Instance.getAdTime() <= 0)
        {
            return;
        }

        if (AppConst.channel_type == 1)
        {
            return;
        }
    }

    public void OponAdTip(int type)
    {
        Sequence sq = DOTween.Sequence().AppendInterval(0.1f);
        sq.AppendCallback(() =>
        {
            GameObject second_UI = null;
            second_UI = GameObject.Find("Second_UI");
            if (second_UI != null)
            {
                GameObject item = GameObject.Instantiate<GameObject>((GameObject)ResourcesLoad.Load("Prefab/Tip/AdTip"),
                        Vector3.zero, Quaternion.identity);
                second_UI.SetActive(true);
                item.SetActive(true);
                AdTipViews adTipCom = item.GetComponent<AdTipViews>();
                adTipCom.m_Type = type - 1;
                item.transform.SetParent(second_UI.transform, false);
            }
        });
    }
}
