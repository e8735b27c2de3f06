/*
 * Sets up a pair of pictures for spotting differences through the shared GameViews singleton.
 * Entries with the same index in the two lists are one difference, so a click on either copy
 * reports that index to DiffClick. A click on either whole picture goes to FindError.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using XLua;

[Hotfix]
public class DiffCompareArea : MonoBehaviour {

    public List<GameObject> m_TuOneDiffList;
    public List<GameObject> m_TuTwoDiffList;

    public Dictionary<int, bool> m_ResultDic = new Dictionary<int, bool>();

    public GameObject m_TuOne;

    public GameObject m_TwoOne;
         
    // Use this for initialization
    void Start () {

        InitData();
    }

    void InitData()
    {
        // If the list lengths differ, no button is wired and GameViews is left untouched.
        if(m_TuOneDiffList.Count != m_TuTwoDiffList.Count)
        {
            return;
        }

        for(int i=0;i<m_TuOneDiffList.Count;i++)
        {
            // This is a copy made on each pass. Capturing i directly would give every listener the
            // value i has after the loop ends.
            int j = i;
            m_TuOneDiffList[j].GetComponent<Button>().onClick.AddListener(delegate ()
            {
                GameViews.Instance.DiffClick(j);
            });

            m_TuTwoDiffList[j].GetComponent<Button>().onClick.AddListener(delegate ()
            {
                GameViews.Instance.DiffClick(j);
            });

            // Every difference starts as not found.
            m_ResultDic.Add(i, false);
        }

        // GameViews gets these same list and dictionary instances, so changes made by either side
        // are shared.
        GameViews.Instance.m_TuOneDiffList = m_TuOneDiffList;
        GameViews.Instance.m_TuTwoDiffList = m_TuTwoDiffList;
        GameViews.Instance.m_ResultDic = m_ResultDic;

        m_TuOne.GetComponent<Button>().onClick.AddListener(delegate ()
        {
            GameViews.Instance.FindError();
        });
        m_TwoOne.GetComponent<Button>().onClick.AddListener(delegate ()
        {
            GameViews.Instance.FindError();
        });

        // The number of differences to find equals the number of pairs.
        GameViews.Instance.m_FindNum = m_TuOneDiffList.Count;
    }

    // Update is called once per frame
    void Update () {
	
	}
}
