/*
 * Picks a random subset of paired difference markers across two images, hides the rest, and wires
 * the remaining pairs to the shared game view. Start trims both lists in lockstep down to
 * m_DiffNum, then InitData gives each surviving pair a click handler that reports its index, seeds
 * a false result per index, and hands the lists, results and count to GameViews.Instance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using XLua;
[Hotfix(XLua.HotfixFlag.Stateless)]
public class Diffcommon : MonoBehaviour {
	public List<GameObject> m_TuOneDiffList;
	public List<GameObject> m_TuTwoDiffList;
	List<GameObject> m_TuOneTrueDiffList;
    List<GameObject> m_TuTwoTrueDiffList;
	public GameObject m_TuOne;
	public GameObject m_TwoOne;
	public int m_DiffNum = 5;
	public Dictionary<int, bool> m_ResultDic = new Dictionary<int, bool>();
	// Use this for initialization
	void Start () {
		MyDebug.Log("m_DiffNum:" + m_DiffNum);
		// Each pass removes one random pair. With 8 entries and m_DiffNum 5, x is drawn from 0..7,
		// then 0..6, then 0..5, leaving 5.
		for (int i = m_TuOneDiffList.Count; i>m_DiffNum;i--)
		{
			int x = Random.Range(0, i );
			MyDebug.Log("x:" + x);
			m_TuOneDiffList[x].SetActive(false);
			// Both lists are indexed by the same x, so they must hold matching pairs in the same
			// order.
			m_TuTwoDiffList[x].SetActive(false);
			m_TuOneDiffList.RemoveAt(x);
			m_TuTwoDiffList.RemoveAt(x);
		}
		MyDebug.Log("" + m_TuOneDiffList.Count);
		InitData();
	}
	void InitData()
	{
		// Lists of different lengths skip all wiring, so GameViews receives nothing.
		if (m_TuOneDiffList.Count != m_TuTwoDiffList.Count) { return; }
		for (int i = 0; i < m_TuOneDiffList.Count; i++)
		{
			// Each lambda captures its own copy; capturing i would give every handler the loop's
			// shared variable.
			int j = i;
            MyDebug.Log("x1:" + j);
			m_TuOneDiffList[j].SetActive(true);
			m_TuOneDiffList[j].GetComponent<Button>().onClick.AddListener(() =>
			{
				GameViews.Instance.DiffClick(j);
			});
			m_TuTwoDiffList[j].SetActive(true);
			m_TuTwoDiffList[j].GetComponent<Button>().onClick.AddListener(() =>
			{
				GameViews.Instance.DiffClick(j);
			});
			// Keys run 0 to Count-1 and match the indices passed to DiffClick.
			m_ResultDic.Add(i, false);
		}
		// These assignments share the same list and dictionary instances rather than copies.
		GameViews.Instance.m_TuOneDiffList = m_TuOneDiffList;
		GameViews.Instance.m_TuTwoDiffList = m_TuTwoDiffList;
		GameViews.Instance.m_ResultDic = m_ResultDic;
		m_TuOne.GetComponent<Button>().onClick.AddListener(() =>
		{
			GameViews.Instance.FindError();
		});
		m_TwoOne.GetComponent<Button>().onClick.AddListener(() =>
		{
			GameViews.Instance.FindError();
		});
		GameViews.Instance.m_FindNum = m_TuOneDiffList.Count;
	}
	// Update is called once per frame
	void Update () {
		
	}
}
