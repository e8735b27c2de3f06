/*
 * Sets up a prompt for one prop type, chosen by m_Type. On Start it shows that type's image, its
 * free count and the ad-time value, and sets the ad button's type. In scene tag 4 it calls
 * ShowStopView(true) when the prompt opens, and OcClickBtn calls it with false, so the two calls
 * come in pairs.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using XLua;

/// <summary>
/// 道具不足时，
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
[LuaCallCSharp(XLua.GenFlag.No)]
public class AdTipViews : MonoBehaviour
{
    public Text NumText;
    public Text m_Nums;
    public List<GameObject> m_TypeImages;
    public int m_Type;
    public GameObject m_Button;
    // Use this for initialization
    void Start()
    {

        if (Util.Singleton<SceneManager>.Instance.SceneTag == 4)
        {
            GameViews.Instance.ShowStopView(true);
        }
      
        NumText.text = ControlsBase<UserBaseInfoControl>.Instance.getAdTime().ToString();
        // Only the image at index m_Type stays active. If m_Type is outside the list, no image is
        // shown.
        for (int i = 0; i < m_TypeImages.Count; i++)
        {
            m_TypeImages[i].SetActive(i == m_Type);
        }
        m_Nums.text = "X" + ControlsBase<UserBaseInfoControl>.Instance.getPropFreeNums()[m_Type];
        // Maps m_Type to the ad button type: 0 gives 1, 1 gives 2, 2 gives 3, and 3 gives 5 rather
        // than 4.
        if (m_Type == 3)
            m_Button.GetComponent<UnityAdsButton>().type = 5;
        else
            m_Button.GetComponent<UnityAdsButton>().type = m_Type + 1;

    }

    // Update is called once per frame
    void Update()
    {
    }

    public void OcClickBtn()
    {
        if (Util.Singleton<SceneManager>.Instance.SceneTag == 4)
        {
            GameViews.Instance.ShowStopView(false);
        }
    }
}
