using UnityEngine;

public class PlayGameBgm : MonoBehaviour {
	AudioSource _audioSource;
	public AudioClip m_GameBgm;
	// Use this for initialization
	void Start () {
		// Global music is stopped so only this looping clip plays.
		AudioManager.StopBGM ();
		_audioSource = gameObject.AddComponent<AudioSource>();
		_audioSource.loop = true;
		_audioSource.volume = GameSet.m_gameMusicVolume;
		_audioSource.clip = m_GameBgm;
		_audioSource.Play();
	}
	
	// Update is called once per frame
	void Update () {
		// Volume is re-read each frame so changes in settings take effect at once.
		_audioSource.volume = GameSet.m_gameMusicVolume;
	}
}
