/*
 * Handles ad-result callbacks whose type arrives as a numeric string. On success it grants the
 * reward for that type and records a bonus event, then refreshes prop counts on the views of the
 * current scene. On failure only type 4 (revive) is acted on: it plays a closing mask and returns
 * to the SeekHall scene.
 */
using UnityEngine;
using DG.Tweening;

public class OppoSDk : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }
    // Update is called once per frame
    void Update()
    {

    }
    public void SuccCallback(string mType)
    {
        // int.Parse throws if mType is not a whole number; type 0 and unknown types grant nothing
        // but still reach the refresh below.
        switch (int.Parse(mType))
        {
            case 0:
                break;
            case 1:
                ControlsBase<UserBaseInfoControl>.Instance.AddHealth(2);

                Umeng.GA.Bonus("health", 2, 1.0, Umeng.GA.BonusSource.广告奖励);

                break;
            case 2:
                ControlsBase<UserBaseInfoControl>.Instance.AddFindProp(1);

                Umeng.GA.Bonus("find", 1, 1.0, Umeng.GA.BonusSource.广告奖励);


                break;
            case 3:
                ControlsBase<UserBaseInfoControl>.Instance.AddIceProp(1);

                Umeng.GA.Bonus("ice", 1, 1.0, Umeng.GA.BonusSource.广告奖励);


                break;
            case 4:

                // Type 4 revives the current game instead of adding props, and is logged with a
                // different bonus source from the other rewards.
                GameViews.Instance.ReviveGame();


                Umeng.GA.Bonus("Revive", 1, 1.0, Umeng.GA.BonusSource.复活);


                break;
            case 5:

                ControlsBase<UserBaseInfoControl>.Instance.AddKeyProp(5);


                Umeng.GA.Bonus("key", 5, 1.0, Umeng.GA.BonusSource.广告奖励);


                break;
        }

        // The refresh runs whatever the type was: scene tag 4 updates the game view, tags 2 and 3
        // update the theme and hall views.
        if (Util.Singleton<SceneManager>.Instance.SceneTag == 4)
        {
            GameViews.Instance.RefreshPropNum();
        }
        if (Util.Singleton<SceneManager>.Instance.SceneTag == 3 || Util.Singleton<SceneManager>.Instance.SceneTag == 2)
        {
            ThemeViews.Instance.RefreshPropNum();
            HallViews.Instance.RefreshKeyNum();
        }

    }

    /// <summary>
    /// 失败就失败了  情况每一种不同的情况。
    /// </summary>
    /// <param name="mType"></param>
    public void FailCallback(string mType)
    {
        int type = int.Parse(mType);

        if (type == 4)
        {
            if (Util.Singleton<SceneManager>.Instance.SceneTag == 4)
            {
                BackButtonContrils.m_SecondType.Remove(this.gameObject);
                            }
            ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Effect_Seek/Prefab/Change_Mask_Close");

            // The 0.6 s wait gives the close-mask dialog time to show before the scene load
            // starts.
            DOTween.Sequence().AppendInterval(0.6f).AppendCallback(() =>
            {
                Util.Singleton<SceneManager>.Instance.LoadSceneAsync("SeekHall");

            });
        }
    }
}
