/*
 * Counts a percentage text up to m_ProgressText over about one second, then holds it there. With
 * m_ProgressText 80 and time 0.5, the text reads 40%.
 */
using System;
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using LitJson;
using DarkTonic.MasterAudio;


public class TextProgress : MonoBehaviour 
{
    public int m_ProgressText;
    int i = 0;
    float time;

    // Use this for initialization
    void Start () 
    {
        i = 0;
        time = 0;
    }
	
	// Update is called once per frame
	void Update () 
    {
        if (time <= 1)
        {
            time += Time.deltaTime;
            GetComponent<Text>().text = Math.Ceiling(m_ProgressText * time) + "%";
        }
        else
        {
            GetComponent<Text>().text = m_ProgressText + "%";
        }
    }
}
