/*
 * Makes a Button on the same GameObject request ad m_AdId with type m_Type when clicked.
 */
using UnityEngine;
using UnityEngine.UI;


public class ShowAdsButton : MonoBehaviour 
{
    public int m_AdId;
    public int m_Type;

    void Start() 
    {
        this.gameObject.GetComponent<Button>().onClick.AddListener(OnClickAds);
    }

    public void OnClickAds() 
    {
        ControlsBase<SDKShowAds>.Instance.ShowAds(m_AdId,m_Type);
    }

}
