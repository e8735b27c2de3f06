/*
 * Pops its own object in from zero scale with a squash-and-stretch tween, then removes either its
 * parent or itself after m_ShowTime seconds. Awake zeroes the scale so the tip never shows at full
 * size before Start's tween begins.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening;
using UnityEngine.UI;
using system;
using Umeng;
using XLua;

//时间内显示然后在消失
[Hotfix(HotfixFlag.Stateless)]
public class TipShowTime : MonoBehaviour
{
    public GameObject SecPage;

    public float m_ShowTime = 3.0f;

    public bool m_CloseParent = true;

    // Use this for initialization
    void Awake()
    {
        SecPage = gameObject;
        if (SecPage != null)
        {
            SecPage.transform.localScale = new Vector3(0, 0, 0);
        }
    }

    void Start()
    {
        //显示动画
        if (SecPage != null)
        {
            // The five steps last 0.6 seconds in total and swing between wide and tall before
            // settling at 1.
            DOTween.Sequence().Append(
                SecPage.transform.DOScale(new Vector3(1.2f, 0.8f, 1), 0.2f)
                ).Append(
                SecPage.transform.DOScale(new Vector3(0.8f, 1.2f, 1), 0.1f)
                ).Append(
                SecPage.transform.DOScale(new Vector3(1.1f, 0.9f, 1), 0.1f)
                ).Append(
                SecPage.transform.DOScale(new Vector3(0.95f, 1.05f, 1), 0.1f)
                ).Append(
                SecPage.transform.DOScale(new Vector3(1f, 1f, 1), 0.1f)
                );
        }
        // The delay counts from Start and includes the tween, so values under 0.6 cut the pop-in
        // short.
        Invoke("DestoryTip", m_ShowTime);
    }

    //销毁对象
    void DestoryTip()
    {
        if (m_CloseParent)
        {
            // Destroying the parent also removes this object, so a tip with m_CloseParent set must
            // have a parent.
            Destroy(gameObject.transform.parent.gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Update()
    {
    }
}
