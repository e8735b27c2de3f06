/*
 * Keeps a random m_DiffNum of the memory differences, hides the rest, and registers the survivors
 * with GameViews as the current round.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using XLua;

[Hotfix]
public class DiffMemoryArea : MonoBehaviour {

    public int m_DiffNum = 3;

    public List<GameObject> m_MemoryDiff;
    // Use this for initialization
    void Start () {

        // Each pass hides and removes one random entry until m_DiffNum remain. For example, with 5
        // entries and m_DiffNum 3, the first pass picks from 0..4 and the second from 0..3. If
        // there are already m_DiffNum or fewer entries, nothing is removed.
        for(int i = m_MemoryDiff.Count;i>m_DiffNum;i--)
        {
            int x = Random.Range(0, i);

            m_MemoryDiff[x].SetActive(false);

            MyDebug.Log("x:" + x);

            m_MemoryDiff.RemoveAt(x);
        }
        InitData();
    }

    void InitData()
    {
        if(m_MemoryDiff.Count<=0)
        {
            return;
        }


        // The round starts with TuOne shown and TuTwo hidden.
        transform.Find("TuOne").gameObject.SetActive(true);
        transform.Find("TuTwo").gameObject.SetActive(false);

        // The results from any previous round are cleared so the keys 0..Count-1 can be added
        // again without clashing.
        GameViews.Instance.m_ResultDic.Clear();
        for(int i=0;i<m_MemoryDiff.Count;i++)
        {
            int j = i;
            m_MemoryDiff[j].GetComponent<Button>().onClick.AddListener(delegate ()
            {
                GameViews.Instance.DiffClick(j);
            });
            GameViews.Instance.m_ResultDic.Add(i, false);
        }

        transform.Find("TuTwo").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            GameViews.Instance.FindError();
        });

        GameViews.Instance.m_MemoryDiffList = m_MemoryDiff;

        GameViews.Instance.m_FindNum = m_MemoryDiff.Count;
    }

    // Update is called once per frame
    void Update () {
	
	}
}
