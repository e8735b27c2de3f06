using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class AdRewardViews : MonoBehaviour
{
    public GameObject m_xuan;
    public Text m_Num;

    // Use this for initialization
    void Start()
    {

        /** 效果  */
        m_xuan.transform.DORotate(new Vector3(0, 0, 180), 0.2f, RotateMode.Fast)
        .SetLoops(-1, LoopType.Incremental)
        .SetEase(Ease.Linear);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
