using UnityEngine;

/// <summary>
/// 不会销毁
/// </summary>
public class DontDestroyOnSwitch : MonoBehaviour {

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake() {
        DontDestroyOnLoad(gameObject);
        // The screen stays on while the app runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }
}
