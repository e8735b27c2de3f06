using UnityEngine;
using UnityEngine.UI;

[XLua.Hotfix]
public class HealthViews : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // Registered so the back button can close this popup. OnClose removes it again.
        BackButtonContrils.m_SecondType.Add(this.gameObject);
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void ShowAD()  //看广告
    {
        // Grants 2 stamina directly, with no ad shown first.
        ControlsBase<UserBaseInfoControl>.Instance.AddHealth(2);
    }

    public void OnClose() //关闭
    {
        BackButtonContrils.m_SecondType.Remove(this.gameObject);

        // Scene tag 4 is the in-game scene. Closing there lifts the pause that ShowHealth set.
        if (Util.Singleton<SceneManager>.Instance.SceneTag == 4)
        {
            GameViews.Instance.ShowStopView(false);
        }
    }
}
