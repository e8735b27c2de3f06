/*
 * On Start, plays a pulse scaling this transform 1 → 1.35 → 1 (0.27 s per step) three times, about
 * 2.4 s, and sets the progress value on the child named Text.
 */
using DG.Tweening;
using UnityEngine;

public class DoTweentTest : MonoBehaviour {
	void Start () {

        Sequence s = DOTween.Sequence();
        s.Append(this.transform.DOScale(new Vector3(1,1,1),0.27f));
        s.Append(this.transform.DOScale(new Vector3(1.35f, 1.35f, 1.35f), 0.27f));
         s.Append(this.transform.DOScale(new Vector3(1, 1, 1), 0.27f));
        s.SetLoops(3);

        transform.Find("Text").GetComponent<TextProgress>().m_ProgressText = 100;   

	}	
	// Update is called once per frame
	void Update () { 
         
	}
}
