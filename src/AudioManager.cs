using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the music and the sound effects on AudioSources of one object kept across scenes. Clips
/// load from Resources "Audio/name"; the music plays at GameSet.m_gameMusicVolume and the effects
/// at their volume times GameSet.m_toggleMusicEffect.
/// </summary>
public class AudioManager
{
    private static GameObject m_Root;
    private static AudioSource m_Music;
    private static Dictionary<string, AudioSource> m_Effects = new Dictionary<string, AudioSource>();

    private static void Prepare()
    {
        if (m_Root == null)
        {
            m_Root = new GameObject("AudioManager");
            Object.DontDestroyOnLoad(m_Root);
            m_Music = m_Root.AddComponent<AudioSource>();
            m_Effects.Clear();
        }
    }

    private static AudioClip LoadClip(string name)
    {
        return ResourcesLoad.Load("Audio/" + name, typeof(AudioClip)) as AudioClip;
    }

    public static void PlayBGM(string name)
    {
        Prepare();
        m_Music.clip = LoadClip(name);
        m_Music.loop = true;
        m_Music.volume = GameSet.m_gameMusicVolume;
        m_Music.Play();
    }

    public static void StopBGM()
    {
        Prepare();
        m_Music.Stop();
    }

    public static void SetBGMVolume(float volume)
    {
        Prepare();
        m_Music.volume = volume;
    }

    public static void SetEffectVolum(float volume)
    {
        Prepare();
        foreach (AudioSource effect in m_Effects.Values)
        {
            effect.volume = volume;
        }
    }

    public static void PlayEffectAudio(string name, bool loop = false, bool stopOthers = false)
    {
        PlayEffectAudio(name, loop, 1f, stopOthers);
    }

    /// <summary>
    /// Each effect has its own source, so playing it again restarts it; stopOthers first stops the
    /// other effects.
    /// </summary>
    public static void PlayEffectAudio(string name, bool loop, float volume, bool stopOthers)
    {
        Prepare();
        if (stopOthers)
        {
            foreach (AudioSource other in m_Effects.Values)
            {
                other.Stop();
            }
        }
        AudioSource effect;
        if (!m_Effects.TryGetValue(name, out effect))
        {
            effect = m_Root.AddComponent<AudioSource>();
            m_Effects.Add(name, effect);
        }
        effect.clip = LoadClip(name);
        effect.loop = loop;
        effect.volume = volume * GameSet.m_toggleMusicEffect;
        effect.Play();
    }
}
