/*
 * Backs a settings panel with toggles for background music, sound effects, vibration and tips,
 * plus buttons for about, a feedback mail, store rating, back and continue. Start loads each saved
 * setting into its toggle before it attaches the change listeners, so loading does not save
 * anything again. After that, every state change runs the matching Toggle handler, whether it
 * comes from the toggle or from a Click method flipping isOn. That handler updates the GameSet
 * static, applies it to audio where relevant, and writes it back to storage.
 */
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using LitJson;
using DarkTonic.MasterAudio;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class SettingViews : MonoBehaviour
{
    public Toggle m_BgMusic;
    public Toggle m_Sound;
    public Toggle m_Shake;
    public Toggle m_Tip;

    // Use this for initialization
    void Start()
    {
        if (Util.Singleton<SceneManager>.Instance.SceneTag == 4)
        {
            BackButtonContrils.m_SecondType.Add(this.gameObject);
        }

        // A stored music value counts as off only when it is exactly 0. A missing key defaults to
        // 1 and the 5 written by ToggleBgMusic is nonzero, so both of these show the toggle on.
        if (Util.Singleton<LocalDataManager>.Instance.getFloatValue(LocalDataDefine.LOCAL_KEY_MUSIC, 1f) == 0.0f)
        {
            m_BgMusic.isOn = false;
        }
        else
        {
            m_BgMusic.isOn = true;
        }

        if (Util.Singleton<LocalDataManager>.Instance.getFloatValue(LocalDataDefine.LOCAL_KEY_EFFECT, 1f) == 0.0f)
        {
            m_Sound.isOn = false;
        }
        else
        {
            m_Sound.isOn = true;
        }

        // Vibration is stored as a bool that defaults to false, and it is copied into GameSet
        // before the toggle is set.
        GameSet.m_gameShakeState = Util.Singleton<LocalDataManager>.Instance.getBoolValue(LocalDataDefine.LOCAL_KEY_SHAKE, false);
        m_Shake.isOn = GameSet.m_gameShakeState;

        m_BgMusic.onValueChanged.AddListener(ToggleBgMusic);
        m_Sound.onValueChanged.AddListener(ToggleSound);
        m_Shake.onValueChanged.AddListener(ToggleShake);

        // Tips default to on. GameSet.m_gameTipState is loaded even when no m_Tip toggle is
        // assigned, while the toggle itself is only touched if present.
        GameSet.m_gameTipState = Util.Singleton<LocalDataManager>.Instance.getBoolValue(LocalDataDefine.LOCAL_KEY_TIP, true);
        if (m_Tip != null)
        {
            m_Tip.isOn = Util.Singleton<LocalDataManager>.Instance.getBoolValue(LocalDataDefine.LOCAL_KEY_TIP, true);
            m_Tip.onValueChanged.AddListener(ToggleTip);
        }
    }

    /// <summary>
    /// Each Click method only flips isOn. The toggle's onValueChanged then calls the matching
    /// Toggle handler, which does the saving.
    /// </summary>
    public void ClickBgMusic()
    {
        if (m_BgMusic.isOn)
        {
            m_BgMusic.isOn = false;
        }
        else
        {
            m_BgMusic.isOn = true;
        }
    }

    public void ClickSound()
    {
        if (m_Sound.isOn)
        {
            m_Sound.isOn = false;
        }
        else
        {
            m_Sound.isOn = true;
        }
    }

    public void ClickShake()
    {
        if (m_Shake.isOn)
        {
            m_Shake.isOn = false;
        }
        else
        {
            m_Shake.isOn = true;
        }
    }

    public void ClickTip()
    {
        if (m_Tip.isOn)
        {
            m_Tip.isOn = false;
        }
        else
        {
            m_Tip.isOn = true;
        }
    }

    public void ClickAbout()
    {
        ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/About/About");
    }

    public void ClickHelp()
    {
        GotoEmail("feedback@studio.example");
    }

    public void ClickScore()
    {
        OnRateToGoogle();
    }

    public void OnRateToGoogle()
    {
        RateToOther("com.google.android.apps.maps", "com.android.vending");
    }

    public static void RateToOther(string appPkg, string marketPkg)
    {
        if (!Application.isEditor)
        {
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_VIEW"));

            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "market://details?id=" + appPkg);
            intentObject.Call<AndroidJavaObject>("setData", uriObject);

            intentObject.Call<AndroidJavaObject>("setPackage", marketPkg);

            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
            currentActivity.Call("startActivity", intentObject);
        }
    }

    /// <summary>
    /// Reads m_BgMusic.isOn rather than the argument; both hold the new state when the handler runs
    /// from onValueChanged. On sets volume 5 and off sets 0. The value is written through
    /// LocalDataManager, which Start reads, and also to PlayerPrefs under
    /// GameSet.m_Key_MusicVolume.
    /// </summary>
    public void ToggleBgMusic(bool isOn)
    {
        if (m_BgMusic.isOn)
        {
            GameSet.m_gameMusicVolume = 5;
            AudioManager.SetBGMVolume(GameSet.m_gameMusicVolume);
            Util.Singleton<LocalDataManager>.Instance.setFloatgValue(LocalDataDefine.LOCAL_KEY_MUSIC, GameSet.m_gameMusicVolume);
            //存储下用于存储是否需要播放游戏中的背景音乐
            PlayerPrefs.SetFloat(GameSet.m_Key_MusicVolume, GameSet.m_gameMusicVolume);
        }
        else
        {
            GameSet.m_gameMusicVolume = 0;
            AudioManager.SetBGMVolume(GameSet.m_gameMusicVolume);
            Util.Singleton<LocalDataManager>.Instance.setFloatgValue(LocalDataDefine.LOCAL_KEY_MUSIC, GameSet.m_gameMusicVolume);
            //存储下用于存储是否需要播放游戏中的背景音乐
            PlayerPrefs.SetFloat(GameSet.m_Key_MusicVolume, GameSet.m_gameMusicVolume);
        }
    }

    /// <summary>
    /// Follows the same pattern as ToggleBgMusic, but the effect level is 1 when on. The stored
    /// values are therefore 1 or 0, under LOCAL_KEY_EFFECT and GameSet.m_Key_MusicEffect.
    /// </summary>
    public void ToggleSound(bool isOn)
    {
        if (m_Sound.isOn)
        {
            GameSet.m_toggleMusicEffect = 1;
            AudioManager.SetEffectVolum(GameSet.m_toggleMusicEffect);
            Util.Singleton<LocalDataManager>.Instance.setFloatgValue(LocalDataDefine.LOCAL_KEY_EFFECT, GameSet.m_toggleMusicEffect);
            //存储下用于存储是否需要播放游戏中的音效
            PlayerPrefs.SetFloat(GameSet.m_Key_MusicEffect, GameSet.m_toggleMusicEffect);
        }
        else
        {
            GameSet.m_toggleMusicEffect = 0;
            AudioManager.SetEffectVolum(GameSet.m_toggleMusicEffect);
            Util.Singleton<LocalDataManager>.Instance.setFloatgValue(LocalDataDefine.LOCAL_KEY_EFFECT, GameSet.m_toggleMusicEffect);
            //存储下用于存储是否需要播放游戏中的音效
            PlayerPrefs.SetFloat(GameSet.m_Key_MusicEffect, GameSet.m_toggleMusicEffect);
        }
    }

    public void ToggleShake(bool isOn)
    {
        if (m_Shake.isOn)
        {
            GameSet.m_gameShakeState = true;
            Util.Singleton<LocalDataManager>.Instance.setBoolValue(LocalDataDefine.LOCAL_KEY_SHAKE, true);
            // The device vibrates once when vibration is switched on; switching it off stores
            // false without vibrating.
            Handheld.Vibrate();
        }
        else
        {
            GameSet.m_gameShakeState = false;
            Util.Singleton<LocalDataManager>.Instance.setBoolValue(LocalDataDefine.LOCAL_KEY_SHAKE, false);
        }
    }

    public void ToggleTip(bool isOn)
    {
        if (m_Tip.isOn)
        {
            GameSet.m_gameTipState = true;
            Util.Singleton<LocalDataManager>.Instance.setBoolValue(LocalDataDefine.LOCAL_KEY_TIP, true);
        }
        else
        {
            GameSet.m_gameTipState = false;
            Util.Singleton<LocalDataManager>.Instance.setBoolValue(LocalDataDefine.LOCAL_KEY_TIP, false);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// When SceneTag is 4, removes the back-button registration made in Start. It then pops the
    /// closing mask prefab and loads the SeekHall scene 0.6 seconds later through a DOTween
    /// sequence.
    /// </summary>
    public void ClickBack()
    {
        if (Util.Singleton<SceneManager>.Instance.SceneTag == 4)
        {
            BackButtonContrils.m_SecondType.Remove(this.gameObject);
        }
        ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Effect_Seek/Prefab/Change_Mask_Close");
        DOTween.Sequence().AppendInterval(0.6f).AppendCallback(
            delegate()
            {
                Util.Singleton<SceneManager>.Instance.LoadSceneAsync("SeekHall");
            });
    }

    /// <summary>
    /// Hides the stop view through GameViews, after undoing the SceneTag 4 registration made in
    /// Start.
    /// </summary>
    public void ClickContinue()
    {
        if (Util.Singleton<SceneManager>.Instance.SceneTag == 4)
        {
            BackButtonContrils.m_SecondType.Remove(this.gameObject);
        }
        GameViews.Instance.ShowStopView(false);
    }

    /// <summary>
    /// Hands closing to HallViews and leaves BackButtonContrils.m_SecondType untouched.
    /// </summary>
    public void OnClose()
    {
        HallViews.Instance.CloseSetting();
    }

    //发送邮件到指定邮箱  
    public static void GotoEmail(string toMail)
    {
        string title = "[USERFEED]seekgame";
        // Builds a mailto URI with a fixed subject. System.Uri throws UriFormatException if the
        // result cannot be parsed, and its AbsoluteUri is what the platform opens.
        string mailPath = string.Format("mailto:{0}?subject={1}", toMail, title);
        System.Uri mailUri = new System.Uri(mailPath);
        Application.OpenURL(mailUri.AbsoluteUri);
    }
}
