/*
 * Fills and closes a shop dialog for one of four items, chosen by m_Type. Start registers the
 * dialog with BackButtonContrils.m_SecondType, shows the stop view when SceneTag is 4, and calls
 * InitView. InitView shows the owned count and one table of pack sizes. RefreshView first calls
 * OnClose, which undoes both registrations, then asks the views of the current scene to show the
 * counts again.
 */
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using LitJson;
using DarkTonic.MasterAudio;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
[LuaCallCSharp(GenFlag.No)]
public class ShopViews : MonoBehaviour {
    public List<Text> m_TextLists;
    public List<Text> m_PriceLists;
    public Text m_MyText;
    public int m_Type = 1; // 1: 血包  2:鞋子  3: 冰冻 4：钥匙

    /// <summary>
    /// These are pack sizes, one per m_TextLists entry; for example, with m_Type 4 the second text
    /// shows 220.
    /// </summary>
    private int[] healthNum = new int[] {2, 12, 40, 70};
    private int[] findNum = new int[] { 1, 12, 40, 70 };
    private int[] iceNum = new int[] { 1, 12, 40, 70 };
    private int[] keyNum = new int[] { 5, 220, 700, 1300 };

    /// <summary>
    /// Stays empty unless m_Type is 1 to 4, in which case InitView replaces it with one of the four
    /// tables.
    /// </summary>
    private int[] nums=new int[]{};

	// Use this for initialization
	void Start () {
        BackButtonContrils.m_SecondType.Add(this.gameObject);
        if (Util.Singleton<SceneManager>.Instance.SceneTag == 4)
        {
            GameViews.Instance.ShowStopView(true);
        }
        InitView();
	}

    private void InitView()
    {
        int shopNum = 0;
        if (m_Type == 1)
        {
            shopNum = ControlsBase<UserBaseInfoControl>.Instance.getHealthNum();
            nums = healthNum;
        }
        else if (m_Type == 2)
        {
            shopNum = ControlsBase<UserBaseInfoControl>.Instance.getFIndPropNum();
            nums = findNum;
        }
        else if (m_Type == 3)
        {
            shopNum = ControlsBase<UserBaseInfoControl>.Instance.getIcePropNum();
            nums = iceNum;
        }
        else if (m_Type == 4)
        {
            shopNum = ControlsBase<UserBaseInfoControl>.Instance.getKeyPropNum();
            nums = keyNum;
        }

        // m_TextLists may hold at most four entries, matching the table length. m_Type must be 1
        // to 4 whenever the list holds any entries.
        for (int i = 0; i < m_TextLists.Count; i++)
        {
            m_TextLists[i].text = nums[i].ToString();
        }
        m_MyText.text = shopNum.ToString();

        // m_PriceLists needs at least three entries. They take language strings 56, 57 and 58 in
        // order, whatever m_Type is.
        m_PriceLists[0].text = ControlsBase<UserBaseInfoControl>.Instance.getLanguageStr(56);
        m_PriceLists[1].text = ControlsBase<UserBaseInfoControl>.Instance.getLanguageStr(57);
        m_PriceLists[2].text = ControlsBase<UserBaseInfoControl>.Instance.getLanguageStr(58);
    }

	// Update is called once per frame
	void Update () {
	    
	}

    public void BuySuccess(int type)
    {
        IStorePay(type);
    }

    /// <summary>
    /// Maps m_Type to a product id; for example, m_Type 3 gives "ice0". Other values leave the id
    /// empty.
    /// </summary>
    public void IStorePay(int type)
    {
        string ProductId=string.Empty;
        switch (m_Type)
        {
            case 1:
                ProductId = "health0"; break;
            case 2:
                ProductId = "find0"; break;
            case 3:
                ProductId = "ice0"; break;
            case 4:
                ProductId = "key0"; break;
        }
    }

    public void RefreshView()
    {
        OnClose();
        if (Util.Singleton<SceneManager>.Instance.SceneTag == 4)
        {
            GameViews.Instance.RefreshPropNum();
        }
        // Scene tags 2 and 3 refresh the theme prop counts and the hall key count, while tag 4
        // refreshes the in-game counts instead.
        if (Util.Singleton<SceneManager>.Instance.SceneTag == 3 || Util.Singleton<SceneManager>.Instance.SceneTag == 2)
        {
            ThemeViews.Instance.RefreshPropNum();
            HallViews.Instance.RefreshKeyNum();
        }
    }

    public void OnClose()
    {
        BackButtonContrils.m_SecondType.Remove(this.gameObject);
        if (Util.Singleton<SceneManager>.Instance.SceneTag == 4)
        {
            GameViews.Instance.ShowStopView(false);
        }
    }
}
