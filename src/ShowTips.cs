using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 显示提示
/// </summary>
public class ShowTips : MonoBehaviour {
	public Text m_showText;
    private List<string> m_showInfos;
	// Use this for initialization
	void Start () {
        m_showInfos = new List<string>();
        // Calls ChangeTips by its name string at once and then every three seconds, so renaming
        // the method breaks this call.
        InvokeRepeating("ChangeTips", 0f, 3);
	}
	
	// Update is called once per frame
	void Update () {
    }

    private void ChangeTips()
    {
        if (m_showInfos.Count > 0)
        {
            m_showText.text = "tips";
        }
    }
}
