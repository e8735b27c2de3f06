/*
 * Destroys its own GameObject time seconds after Start, using a DOTween sequence as the timer.
 */
using UnityEngine;
using DG.Tweening;

public class DestoryTIme : MonoBehaviour 
{
    public float time;
    void Start()
    {
        DOTween.Sequence().AppendInterval(time).AppendCallback(() => 
        {
            GameObject.Destroy(this.gameObject);
        });
    }
    // Update is called once per frame
    void Update () {
	
	}
}
