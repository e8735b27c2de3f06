using UnityEngine;
using UnityEngine.UI;
using XLua;

[Hotfix]
public class AudioPlayCloseSec : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Needs a Button on this object. Each click plays closeSecond.
        gameObject.GetComponent<Button>().onClick.AddListener(OnClock);
	}

    private void OnClock()
    {
        AudioManager.PlayEffectAudio("closeSecond", false, false);
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
