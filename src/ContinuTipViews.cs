/*
 * Restores the last played theme, mode and level as the current position and moves it past a
 * completed level, then fills a continue panel for that position. The panel gets the theme's
 * background, its name, content and author text, and a row of level-progress slots. The shared
 * position lives in the UserBaseInfoControl singleton, so Start has to run InitData before
 * initView. The continue button checks health, plays a closing mask and loads the game scene after
 * 0.6 seconds. m_IsClick lets only one press start that load.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using Umeng;
using XLua;
using DG.Tweening;
using system;

[Hotfix(HotfixFlag.Stateless)] [LuaCallCSharp(GenFlag.No)]
public class ContinuTipViews : MonoBehaviour
{
    public List<GameObject> m_ProgressList;//难度等级

    public Text m_ThemeName;

    public Text m_Author;

    public Text m_ThemeContent;//关卡介绍

    public Transform m_ThemeBgTransform;

    public Transform m_ProgressTransform;

    /// <summary>
    /// Set once in ContinuBtn and never cleared here, so only the first press that passes the
    /// health check schedules a scene load.
    /// </summary>
    private bool m_IsClick = false;

    // Use this for initialization
    void Start()
    {
        // Must come first: every view method reads the current theme, mode and level that InitData
        // writes.
        InitData();
        initView();
    }

    public void InitData()//初始化数据
    {
        // Theme, mode and level are copied from the last play record; the branches below may then
        // move mode or level forward.
        ControlsBase<UserBaseInfoControl>.Instance.setCurrentTheme(ControlsBase<UserBaseInfoControl>.Instance.getLastPlayRecord().theme);

        ControlsBase<UserBaseInfoControl>.Instance.setCurrentModle(ControlsBase<UserBaseInfoControl>.Instance.getLastPlayRecord().model);

        ControlsBase<UserBaseInfoControl>.Instance.setCurrentLevel(ControlsBase<UserBaseInfoControl>.Instance.getLastPlayRecord().level);
        // An unfinished record (0) leaves the position as copied, so the same level is played
        // again.
        if (ControlsBase<UserBaseInfoControl>.Instance.getLastPlayRecord().iscomplect == 0)
        {//当前未完成
        }
        else {
            // GetInfoLevel gives the level count and levels are zero-based, so count - 1 is the
            // last one. With 5 levels, level 4 counts as last, while level 2 just becomes level 3.
            if (ControlsBase<UserBaseInfoControl>.Instance.getCurrentLevel() >= ControlsBase<DataControl>.Instance.GetInfoLevel(ControlsBase<UserBaseInfoControl>.Instance.getCurrentTheme(), ControlsBase<UserBaseInfoControl>.Instance.getCurrentModle()) - 1)
            {
                // At the final mode the last level stays current, because nothing further is set.
                if (ControlsBase<UserBaseInfoControl>.Instance.getCurrentModle() < GameModleType.MODLE_MEMORY)
                {//开启下一模式
                    // The record's mode + 1 equals the current mode + 1, because the current mode
                    // was just copied from the record.
                    ControlsBase<UserBaseInfoControl>.Instance.setCurrentModle(ControlsBase<UserBaseInfoControl>.Instance.getLastPlayRecord().model + 1);
                    ControlsBase<UserBaseInfoControl>.Instance.setCurrentLevel(0);//设置为第一关
                }
                else
                {
                }
            }
            else {
                ControlsBase<UserBaseInfoControl>.Instance.setCurrentLevel(ControlsBase<UserBaseInfoControl>.Instance.getLastPlayRecord().level + 1);
            }
        }
    }
    //初始化界面显示数据
    public void initView()
    {
        ThemeViews();

        LevelViews();

        m_ThemeName.text = ControlsBase<UserBaseInfoControl>.Instance.getLanguageStr(ControlsBase<UserBaseInfoControl>.Instance.getInfoData()[ControlsBase<UserBaseInfoControl>.Instance.getCurrentTheme()].nameid);
        m_ThemeContent.text = ControlsBase<UserBaseInfoControl>.Instance.getLanguageStr(ControlsBase<UserBaseInfoControl>.Instance.getInfoData()[ControlsBase<UserBaseInfoControl>.Instance.getCurrentTheme()].contextid);
        m_Author.text = ControlsBase<UserBaseInfoControl>.Instance.getLanguageStr(ControlsBase<UserBaseInfoControl>.Instance.getInfoData()[ControlsBase<UserBaseInfoControl>.Instance.getCurrentTheme()].authorId);
    }
    //场景类型
    public void ThemeViews()
    {
        // The theme index is zero-based but prefab names start at 1, so theme 0 loads "theme1".
        // Passing false to SetParent keeps the prefab's local layout.
        GameObject themeBg = (GameObject)Instantiate(ResourcesLoad.Load("Prefab/Ui/Continu/theme" + (ControlsBase<UserBaseInfoControl>.Instance.getCurrentTheme() + 1)), Vector3.zero, Quaternion.identity);
        themeBg.SetActive(true);
        themeBg.transform.SetParent(m_ThemeBgTransform.transform, false);
        themeBg.transform.localScale = Vector3.one;
    }
    // 应该显示几个难度等级
    public void LevelViews()
    {
        int levelCount = ControlsBase<DataControl>.Instance.GetInfoLevel(ControlsBase<UserBaseInfoControl>.Instance.getCurrentTheme(), ControlsBase<UserBaseInfoControl>.Instance.getCurrentModle());
        // Hides progress slots beyond the level count; levelCount must not exceed
        // m_ProgressList.Count, or the next loop indexes past the list.
        for (int i = 0; i < m_ProgressList.Count; i++)
        {
            // Every slot is switched on and then switched off again if its index is at or past the
            // level count. For 4 levels, slots 0-3 show and the rest hide.
            m_ProgressList[i].SetActive(true);
            if (i >= levelCount)
            {
                m_ProgressList[i].SetActive(false);
            }
        }
        for (int i = 0; i < levelCount; i++)
        {
            m_ProgressList[i].SetActive(true);
            // Slots after the current level lose their "Image" child. With current level 1 and 4
            // levels, slots 2 and 3 hide it.
            if (i > ControlsBase<UserBaseInfoControl>.Instance.getCurrentLevel())
            {
                m_ProgressList[i].transform.Find("Image").gameObject.SetActive(false);
            }
        }
        // Each extra slot moves the row 50 units left: 3→140, 4→90, 5→40, 6→0. Any other count
        // keeps the position it already has.
        if (levelCount == 3)
        {
            m_ProgressTransform.localPosition = new Vector3(140, 0, 0);
        }
        else if (levelCount == 4)
        {
            m_ProgressTransform.localPosition = new Vector3(90, 0, 0);
        }
        else if (levelCount == 5)
        {
            m_ProgressTransform.localPosition = new Vector3(40, 0, 0);
        }
        else if (levelCount == 6)
        {
            m_ProgressTransform.localPosition = new Vector3(0, 0, 0);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ContinuBtn()
    {
        // Low health opens ad tip 1 and returns before m_IsClick is set, so the button still works
        // afterwards.
        if (!ControlsBase<UserBaseInfoControl>.Instance.HealthIsEnough())
        {
            ControlsBase<PopDialogControl>.Instance.OponAdTip(1);
            return;
        }
        if (!m_IsClick)
        {
            m_IsClick = true;
            ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Effect_Seek/Prefab/Change_Mask_Close");
            // The 0.6 second delay lets the closing mask play before the scene load starts.
            DOTween.Sequence().AppendInterval(0.6f).AppendCallback(() =>
            {
                SceneManager.Instance.LoadSceneAsync("SeekGame");
            });
        }
    }
}
