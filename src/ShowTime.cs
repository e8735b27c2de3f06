using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 显示时间
/// </summary>
public class ShowTime : MonoBehaviour {
	public Text m_UILabel;
	// Use this for initialization
	void Start () {
        if (m_UILabel == null)
        {
            // Falls back to a Text on this same object when none is assigned.
            m_UILabel = this.GetComponent<Text>();
        }
	}

	// Update is called once per frame
	void Update () {
        if (m_UILabel != null)
        {
            DateTime dt = DateTime.Now;
            // The short time format follows the device culture.
            m_UILabel.text = dt.ToShortTimeString();
        }
	}
}
