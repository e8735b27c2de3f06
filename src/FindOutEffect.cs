using DG.Tweening;
using UnityEngine;
using XLua;

[Hotfix]
public class FindOutEffect : MonoBehaviour {
    private float m_waitTime = 0.4f;
    // Use this for initialization
    void Start () {

        // Needs an Image. It starts empty and fills completely over 0.4 s.
        gameObject.GetComponent<UnityEngine.UI.Image>().fillAmount = 0;
        gameObject.GetComponent<UnityEngine.UI.Image>().DOFillAmount(1, m_waitTime);


    }

    // Update is called once per frame
    void Update () {
	
	}
}
