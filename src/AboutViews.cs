using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using XLua;

[Hotfix]
public class AboutViews : MonoBehaviour {
    // Use this for initialization
    void Start()
    {
        // Registered while open. OnClose unregisters the view before destroying it.
        BackButtonContrils.m_SecondType.Add(this.gameObject);
    }

    // Update is called once per frame
    void Update() {

    }


    public void OnClose()
    {
        BackButtonContrils.m_SecondType.Remove(this.gameObject);
        GameObject.Destroy(this.gameObject);
    }

}
