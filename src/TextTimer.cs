/*
 * Counts timeSpend down by each frame's time and shows what remains as text formatted by
 * TimeUtil.GetSecondStr.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextTimer : MonoBehaviour {


    private int hour;
    private int minute;
    private int second;
    private int millisecond;
    private Text text_timeSpend;
    public int isHour = 0;


    public float timeSpend = 300;

	// Use this for initialization
	void Start () {
        text_timeSpend = GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {
        // Once the count drops below zero, the timer removes its own component, and the last text
        // stays on screen.
        if (timeSpend < 0)
        {
            Destroy(gameObject.GetComponent<TextTimer>());
            return;
        }        
        timeSpend -= Time.deltaTime;
        if (text_timeSpend != null)
        {
            
                // The cast truncates the value, so 0.7 seconds shows as 0.
                text_timeSpend.text = TimeUtil.GetSecondStr((long)timeSpend);
        }

    }
}
