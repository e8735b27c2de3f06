/*
 * Registers its object in BackButtonContrils.m_SecondType on start, destroys the object when its
 * Button is clicked, and removes it from that list when destroyed.
 */
using HotFix_UI;
using UnityEngine;
using UnityEngine.UI;
using XLua;

[Hotfix (HotfixFlag.Stateless)]
public class DestoryTip : MonoBehaviour {
	void Start () {
        BackButtonContrils.m_SecondType.Add(this.gameObject);
        gameObject.GetComponent<Button>().onClick.AddListener(() =>
        {
            Destroy(this.gameObject);
        });
    }
	
	void Update () {
		
	}

    void OnDestroy()
    {
        if (BackButtonContrils.m_SecondType.Count > 0)
            BackButtonContrils.m_SecondType.Remove(this.gameObject);
    }
}
