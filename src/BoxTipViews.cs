/*
 * On Start it picks the Chinese or English effect, depending on whether the language code is "C".
 * It then collects the play-time records for the current theme, mode and level, and awards keys
 * from the first match. Theme and level are matched against the getters' values plus one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using XLua;

/// <summary>
/// 宝箱拆开后显示
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
[LuaCallCSharp(XLua.GenFlag.No)]
public class BoxTipViews : MonoBehaviour {
    public Text m_KeyNum;
    /// <summary>
    /// Keys awarded depend on the first record's time: 1 gives 10, 2 gives 4, 3 gives 3 and 4 gives
    /// 2. Any time of 5 or more gives the last entry, 1.
    /// </summary>
    public int[] m_times = new int[] { 10, 4, 3, 2, 1 };
    public List<GamePlayTime> info;
    public GameObject m_ChineseEffect;
    public GameObject m_EnglishEffect;
    // Use this for initialization
    void Start () {

        if (ControlsBase<UserBaseInfoControl>.Instance.getLanguage() == "C")
        {
            m_ChineseEffect.SetActive(true);
            m_EnglishEffect.SetActive(false);
        }
        else
        {
            m_ChineseEffect.SetActive(false);
            m_EnglishEffect.SetActive(true);
        }
        info = ControlsBase<UserBaseInfoControl>.Instance.getGamePlayTimes().Where(a => a.theme.Equals(ControlsBase<UserBaseInfoControl>.Instance.getCurrentTheme() + 1)&& a.model.Equals( ControlsBase<UserBaseInfoControl>.Instance.getCurrentModle()) && a.level.Equals(ControlsBase<UserBaseInfoControl>.Instance.getCurrentLevel() + 1)).ToList();
        InitViews();
    }

    public void InitViews()
    {
        // With no matching record, nothing is shown or awarded. Each call adds keys, so calling
        // InitViews again awards them again.
        if (info.Count > 0)
        {
            int index = info[0].time;
            if (index <5)
            {
                m_KeyNum.text = "x"+m_times[index -1];
                ControlsBase<UserBaseInfoControl>.Instance.AddKeyProp(m_times[index-1]);
            }
            else
            {
                m_KeyNum.text ="x"+ m_times[4];
                ControlsBase<UserBaseInfoControl>.Instance.AddKeyProp(m_times[4]);
            }
        }
    }
    // Update is called once per frame
    void Update () {
		
	}
}
