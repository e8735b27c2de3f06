/*
 * Builds a result panel for the current theme, mode and level. It shows one dot per level, sets up
 * the Next button depending on whether the current level is the last, and shows the box guide and
 * box button in the active language. Back, next, replay and revive share the isClose guard, and
 * each one that succeeds ends in onClick, which destroys the panel. BoxClick pays a key reward
 * from the matching play-time record and saves it through SaveDataManager.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine.UI;
using DG.Tweening;
using ReYunPlugin;
using Umeng;
using XLua;
using DG.Tweening;
using system;

[Hotfix(HotfixFlag.Stateless)] public  class ResultViews : MonoBehaviour {
    public GameObject m_BackBtn;

    public GameObject m_NextBtn;

    public GameObject m_RePlayBtn;

    public GameObject m_PassParent;

    public GameObject m_BoxBtn;

    public GameObject m_GuildBox;

    /// <summary>
    /// Set by any exit action; after that every exit method returns at once.
    /// </summary>
    private bool isClose = false;

    /// <summary>
    /// Set only when a matching play-time record is found, so an unmatched click can be repeated.
    /// </summary>
    private bool isClickBox = false;


    GameObject SecPage = null;

    void Start() {
        // 100 while the panel is open; onClick sets it to 5 when the panel closes.
        BackButtonContrils.type = 100;
        SecPage = transform.Find("bg").gameObject;
        // Dots after the current level hide their "complete" child. With 5 levels and current
        // level 2, dots 3 and 4 hide it.
        for (int i = 0; i < ControlsBase<DataControl>.Instance.GetInfoLevel(ControlsBase<UserBaseInfoControl>.Instance.getCurrentTheme(),ControlsBase<UserBaseInfoControl>.Instance.getCurrentModle()); i++) {
            GameObject dot = (GameObject)Instantiate(ResourcesLoad.Load("Prefab/Game/dian"), Vector3.zero, Quaternion.identity);
            if (i > ControlsBase<UserBaseInfoControl>.Instance.getCurrentLevel()) {
                dot.transform.Find("complete").gameObject.SetActive(false);
            }
            dot.transform.SetParent(m_PassParent.transform, false);
        }
        // Levels are zero-based, so count - 1 is the last one. A null m_NextBtn skips this whole
        // block, including the completion save below.
        if (ControlsBase<UserBaseInfoControl>.Instance.getCurrentLevel() >= ControlsBase<DataControl>.Instance.GetInfoLevel(ControlsBase<UserBaseInfoControl>.Instance.getCurrentTheme(),ControlsBase<UserBaseInfoControl>.Instance.getCurrentModle()) - 1 && m_NextBtn != null)
        {//这是配置表相对应的等级
            if (ControlsBase<UserBaseInfoControl>.Instance.getCurrentModle() < GameModleType.MODLE_MEMORY)
            {//开启下一模式
                // Common mode uses label text 61 and color mode uses 62; any other mode below
                // memory keeps the prefab's label.
                if (ControlsBase<UserBaseInfoControl>.Instance.getCurrentModle() == GameModleType.MODLE_COMMON)
                {
                    m_NextBtn.transform.Find("Text").GetComponent<Text>().text = ControlsBase<UserBaseInfoControl>.Instance.getLanguageStr(61);
                }
                else if (ControlsBase<UserBaseInfoControl>.Instance.getCurrentModle() == GameModleType.MODLE_COLOR)
                {
                    m_NextBtn.transform.Find("Text").GetComponent<Text>().text = ControlsBase<UserBaseInfoControl>.Instance.getLanguageStr(62);
                }
                // Next starts the following mode at level 0 and reuses the replay path. The mode
                // moves on only when that path will start it (panel open, enough health), so a
                // refused press changes nothing.
                m_NextBtn.GetComponent<Button>().onClick.AddListener(() => {
                    if (!isClose && ControlsBase<UserBaseInfoControl>.Instance.HealthIsEnough())
                    {
                        ControlsBase<UserBaseInfoControl>.Instance.setCurrentModle(ControlsBase<UserBaseInfoControl>.Instance.getCurrentModle() + 1);
                        ControlsBase<UserBaseInfoControl>.Instance.setCurrentLevel(0);
                    }
                    RePalyGame();
               } );
            }
            else {
                if (m_NextBtn != null) {
                    m_NextBtn.SetActive(false);
                    // At the final mode, clearing its last level marks the whole theme complete
                    // and saves progress at once.
                    ControlsBase<UserBaseInfoControl>.Instance.geteGameProgress()[ControlsBase<UserBaseInfoControl>.Instance.getCurrentTheme()].isComplect = 1;
                    SaveDataManager.Instance.SaveGameProgress();
                }
                //没有下一关,重玩按钮显示在中间
                if (m_RePlayBtn != null) {
                    // With Next hidden, replay and back move to the centre column.
                    m_RePlayBtn.transform.localPosition = new Vector3(0, -240, 0);
                }
                if (m_BackBtn != null) {
                    m_BackBtn.transform.localPosition = new Vector3(0, -94, 0);
                }
            }
        } else {
            if (m_NextBtn != null) {
                // Not the last level yet: the label uses text 21 and Next advances one level
                // within the same mode.
                m_NextBtn.transform.Find("Text").GetComponent<Text>().text = ControlsBase<UserBaseInfoControl>.Instance.getLanguageStr(21);//继续挑战
                m_NextBtn.GetComponent<Button>().onClick.AddListener(() => {
                    NextLevel();
               } );
            }
        }
        // A missing flag reads as true, so the guide shows until BoxClick first clears it.
        // Language "C" shows one animation child and any other language shows the EN one.
        if (LocalDataManager.Instance.getBoolValue(LocalDataDefine.LOCAL_BOXGUILD, true) && m_GuildBox != null) {
            m_GuildBox.SetActive(true);
            if (ControlsBase<UserBaseInfoControl>.Instance.getLanguage() == "C") {
                m_GuildBox.transform.Find("box").Find("Jiang_Box_Ani").gameObject.SetActive(true);
                m_GuildBox.transform.Find("box").Find("Jiang_Box_Ani_EN").gameObject.SetActive(false);
            }
            else {
                m_GuildBox.transform.Find("box").transform.Find("Jiang_Box_Ani").gameObject.SetActive(false);
                m_GuildBox.transform.Find("box").transform.Find("Jiang_Box_Ani_EN").gameObject.SetActive(true);
            }
            m_BoxBtn.transform.Find("openBox").gameObject.SetActive(false);
        }
        if (m_BoxBtn != null) {
            if (ControlsBase<UserBaseInfoControl>.Instance.getLanguage() == "C") {
                m_BoxBtn.transform.Find("Jiang_Box_Ani").gameObject.SetActive(true);
                m_BoxBtn.transform.Find("Jiang_Box_Ani_EN").gameObject.SetActive(false);
            }
            else {
                m_BoxBtn.transform.Find("Jiang_Box_Ani").gameObject.SetActive(false);
                m_BoxBtn.transform.Find("Jiang_Box_Ani_EN").gameObject.SetActive(true);
            }
            m_BoxBtn.transform.Find("openBox").gameObject.SetActive(false);
        }
    }



    void Update() {
    }



    /// <summary>
    /// The scene load runs on a DOTween sequence that is not tied to this object, so it still fires
    /// after onClick destroys the panel. Type 3 is then overwritten by onClick's 5.
    /// </summary>
    public void BackHall() {
        if (isClose) {
            return;
        }
        BackButtonContrils.type = 3;
        ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Effect_Seek/Prefab/Change_Mask_Close");
        DOTween.Sequence()
            .AppendInterval(0.6f).AppendCallback(() => {
                SceneManager.Instance.LoadSceneAsync("SeekHall");
            });
        isClose = true;
        onClick();
    }



    /// <summary>
    /// The health check runs before isClose is set, so a refused press leaves the panel usable.
    /// </summary>
    public void NextLevel() {
        if (isClose) {
            return;
        }
        if (!ControlsBase<UserBaseInfoControl>.Instance.HealthIsEnough())
        {
            ControlsBase<PopDialogControl>.Instance.OponAdTip(1);
            return;
        }
        isClose = true;
        GameViews.Instance.NextLevleGame();
        onClick();
    }


    public void RePalyGame()
    {
        if (isClose)
        {
            return;
        }
        if (!ControlsBase<UserBaseInfoControl>.Instance.HealthIsEnough())
        {
            ControlsBase<PopDialogControl>.Instance.OponAdTip(1);
            return;
        }
        // The game restarts before the panel closes; a press refused for low health leaves isClose
        // false.
        GameViews.Instance.RePalyGame();
        isClose = true;
        onClick();
    }



    /// <summary>
    /// The first click clears the guide flag permanently. The box always shows as opened, even when
    /// no record matches.
    /// </summary>
    public void BoxClick() {
        if (isClickBox) {
            return;
        }
        if (LocalDataManager.Instance.getBoolValue(LocalDataDefine.LOCAL_BOXGUILD, true)) {
            LocalDataManager.Instance.setBoolValue(LocalDataDefine.LOCAL_BOXGUILD, false);
            if (m_GuildBox != null) {
                m_GuildBox.SetActive(false);
            }
        }
        AudioManager.PlayEffectAudio("boxclick");
        m_BoxBtn.transform.Find("Jiang_Box_Ani").gameObject.SetActive(false);
        m_BoxBtn.transform.Find("Jiang_Box_Ani_EN").gameObject.SetActive(false);
        m_BoxBtn.transform.Find("openBox").gameObject.SetActive(true);
        // Play-time records store theme and level one-based, so theme 0 at level 2 is looked up as
        // theme 1, level 3.
        int theme = ControlsBase<UserBaseInfoControl>.Instance.getCurrentTheme() + 1;
        int modle = ControlsBase<UserBaseInfoControl>.Instance.getCurrentModle();
        int level = ControlsBase<UserBaseInfoControl>.Instance.getCurrentLevel() + 1;
        List<GamePlayTime> box = ControlsBase<UserBaseInfoControl>.Instance.getGamePlayTimes().Where(a => a.theme.Equals(theme) && a.model.Equals(modle) && a.level.Equals(level)).ToList();
        if (box.Count > 0) {
            // Key reward by how many times this level's box was opened: 10 the first time, then 4,
            // 3, 2, and 1 from the fifth on.
            int[] Keys = {
                    10, 4, 3, 2, 1
                };
            // The index is capped at the last entry: time 0 pays 10 keys and time 7 pays 1.
            GA.Bonus("key", Keys[Math.Min(box[0].time, Keys.Length - 1)], 1, GA.BonusSource.宝箱钥匙奖励);
            ControlsBase<SDKShowAds>.Instance.isShowAds(4);
            // The count rises only after the reward is paid, and it is saved below whether a
            // record matched or not.
            box[0].time++;
            ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/Game/BoxTip");
            isClickBox = true;
        }
        SaveDataManager.Instance.SavaGamePlayTime();
        Debug.LogError(box.Count);
    }



    /// <summary>
    /// Closes the panel only; it has no health check and no scene change.
    /// </summary>
    public void ReviveGame() {
        if (isClose) {
            return;
        }
        isClose = true;
        onClick();
    }

    /// <summary>
    /// Shared end of every exit action: it sets the back-button type and destroys the whole panel
    /// object.
    /// </summary>
    void onClick() {
        BackButtonContrils.type = 5;
        Destroy(this.gameObject);
    }
}
