using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using LitJson;
using DarkTonic.MasterAudio;


/// <summary>
/// Fills this Image to show current stock of one item against a fixed cap. Example: 10 health with
/// cap 20 gives a fill of 0.5.
/// </summary>
public class PropProgress : MonoBehaviour {
    public int m_PropType = 1;//1.血 2.鞋 3.冰冻

    private int m_HealthUp = LocalDataDefine.LOCAL_KEY_HEALTH_UP;
    private int m_FindUp = 20;
    private int m_IceUp = 20;

    // Use this for initialization
    void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
        // Runs every frame, so the bar follows stock changes without any refresh call. Any other
        // type value leaves the fill untouched.
        switch (m_PropType) {
            case 1:
                gameObject.GetComponent<Image>().fillAmount = (float)(ControlsBase<UserBaseInfoControl>.Instance.getHealthNum()) / (float)m_HealthUp;
                break;
            case 2:
                gameObject.GetComponent<Image>().fillAmount = (float)(ControlsBase<UserBaseInfoControl>.Instance.getFIndPropNum()) / (float)m_FindUp;
                break;
            case 3:
                gameObject.GetComponent<Image>().fillAmount = (float)(ControlsBase<UserBaseInfoControl>.Instance.getIcePropNum()) / (float)m_IceUp;
                break;
            default:
                break;
        }
    }
}
