/*
 * Builds and drives the hall screen, the list of themes and the panels that slide in from it.
 * Start may offer to resume an unfinished theme, starts the hall music, then calls ReStart, which
 * sizes the scroll views, rebuilds the list (QuickMenu first, then one item per theme) and shows
 * the key count. Clicking a theme either starts the key-unlock flow (lockKey opens a dialog whose
 * confirm calls LockSuceess, which spends keys, saves and rebuilds the list) or slides the theme
 * view in with HallThemeMove. BackButtonContrils.type is set to 2, 3 or 4 as the hall, theme and
 * settings panels come into view.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

[XLua.Hotfix]
public class HallViews : MonoBehaviour
{
    /// <summary>
    /// Shows the player's key count; RefreshKeyNum and LockSuceess write it.
    /// </summary>
    public Text m_KeyNum;
    private bool m_timeIsReduce;
    private static HallViews myInstance;
    public VerticalLayoutGroup m_ThemeContent;
    public Transform m_SettingTransform;
    private List<Transform> m_Theme_bg = new List<Transform>();
    private float time;
    public GameObject m_ThemeViews;
    public GameObject m_HallViews;
    public Transform m_ThemeScroll;
    public Transform m_LevelScroll;
    private GameObject m_QuickMenu;
    public bool isFirstLogin;

    /// <summary>
    /// Finds the scene's HallViews on first access and caches it; while none exists it returns null
    /// and searches again on the next access.
    /// </summary>
    public static HallViews Instance
    {
        get
        {
            if (myInstance == null)
            {
                myInstance = FindObjectOfType(typeof(HallViews)) as HallViews;
            }
            return myInstance;
        }
    }

    // Use this for initialization
    void Start()
    {

        // Runs before ReStart, so the resume prompt is popped before the list is rebuilt and
        // before any ad from ReStart.
        startContinuSec();
        AudioManager.PlayBGM("hallbgm");
        ReStart();
    }

    public void ReStart()
    {
        BackButtonContrils.type = 2;

        // Scales screen height to a 720-wide canvas: a 1080x1920 screen gives 1920*720/1080 =
        // 1280, so the theme scroll gets 1180 and the level scroll 927.
        m_ThemeScroll.GetComponent<RectTransform>().sizeDelta = new Vector2(720, (Screen.height * (720f / (Screen.width))) - 100);
        m_LevelScroll.GetComponent<RectTransform>().sizeDelta = new Vector2(720, (Screen.height * (720f / (Screen.width))) - 353);

        InitLayoutGroup();
        RefreshKeyNum();
        // Coming back from a game skips startData and the ad: a mask prefab is popped and the
        // theme view snaps to x = 0 with a zero-length tween before its content starts.
        if (ControlsBase<UserBaseInfoControl>.Instance.getIsGameBack())
        {
            ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Effect_Seek/Prefab/Change_Mask_Open");
            m_ThemeViews.GetComponent<RectTransform>().DOLocalMoveX(0, 0, false);
            ThemeViews.Instance.StartTheme();
        }
        else
        {
            startData();

            if (AppConst.channel_type == 1)
            {
                ControlsBase<SDKShowAds>.Instance.ShowAds(1, 0);
            }
        }
        // Health is rechecked on every ReStart, so a return to the hall also refreshes regenerated
        // health.
        TimeHealth.Instance.CheckData(1);

        m_ThemeScroll.GetComponent<ScrollRect>().onValueChanged.AddListener(ListenerMethod);
    }

    public void ListenerMethod(Vector2 value)
    {
    }



    public void startContinuSec()
    {
        if (ControlsBase<UserBaseInfoControl>.Instance.getIsGameBack())
        {
            return;
        }
        // A negative theme skips the check, so it never indexes the progress list; otherwise the
        // prompt appears only when that theme's isComplect is 0.
        if (ControlsBase<UserBaseInfoControl>.Instance.getLastPlayRecord().theme >= 0 && ControlsBase<UserBaseInfoControl>.Instance.geteGameProgress()[ControlsBase<UserBaseInfoControl>.Instance.getLastPlayRecord().theme].isComplect == 0)
        {
            ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/Hall/ContinuTip");
        }
    }

    IEnumerator loadContinu()
    {
        yield return null;
    }


    public void startData()
    {
        // Runs only while the saved login count is 0; the increment at the end makes every later
        // call skip.
        if (Util.Singleton<LocalDataManager>.Instance.getIntValue(LocalDataDefine.LOCAL_KEY_LOGINNUM, 0) == 0)
        {
            List<GamePlayTime> gamePlayTimes = new List<GamePlayTime>();

            for (int k = 0; k < ControlsBase<UserBaseInfoControl>.Instance.getInfoData().Count; k++)
            {

                // i picks the mode in the order common, color, memory, stored as model 1, 2 and 3.
                for (int i = 0; i < 3; i++)
                {
                    int levelCount = 0;
                    if (i == 0)
                    {
                        levelCount = ControlsBase<UserBaseInfoControl>.Instance.getInfoData()[k].common;
                    }
                    else if (i == 1)
                    {
                        levelCount = ControlsBase<UserBaseInfoControl>.Instance.getInfoData()[k].color;
                    }
                    else if (i == 2)
                    {
                        levelCount = ControlsBase<UserBaseInfoControl>.Instance.getInfoData()[k].memory;
                    }

                    for (int j = 0; j < levelCount; j++)
                    {

                        GamePlayTime gamePlayTime = new GamePlayTime();
                        // Theme, model and level are all stored 1-based: a first theme with common
                        // 2 and color 1 yields (1,1,1), (1,1,2) and (1,2,1).
                        gamePlayTime.theme = (k + 1);
                        gamePlayTime.model = (i + 1);
                        gamePlayTime.level = (j + 1);
                        gamePlayTime.time = 0;

                        gamePlayTimes.Add(gamePlayTime);
                    }
                }
            }

            ControlsBase<UserBaseInfoControl>.Instance.setGamePalyTimes(gamePlayTimes);
            Util.Singleton<SaveDataManager>.Instance.SavaGamePlayTime();

            Util.Singleton<LocalDataManager>.Instance.setIntValue(LocalDataDefine.LOCAL_KEY_LOGINNUM, Util.Singleton<LocalDataManager>.Instance.getIntValue(LocalDataDefine.LOCAL_KEY_LOGINNUM, 0) + 1);
        }
    }

    /** 解决上一个图片出现遗漏问题 */
    public void InitLayoutGroup()
    {

        // The result includes the container itself and every nested child; the name check keeps
        // the container, so each item and its children are destroyed.
        RectTransform[] rect = m_ThemeContent.GetComponentsInChildren<RectTransform>();
        for (int index = 0; index < rect.Length; index++)
        {
            if (rect[index].name != "Theme_Content")
            {
                Destroy(rect[index].gameObject);
            }
        }
        // Destroy takes effect at the end of the frame, so the old items are still present while
        // LoadMenu adds the new ones.
        LoadMenu();
    }

    /** 主题主界面 **/
    public void LoadTheme()
    {
        for (int i = 0; i < ControlsBase<UserBaseInfoControl>.Instance.getInfoData().Count; i++)
        {
            // Items follow display order, so rankid (1-based) picks which theme goes in slot i.
            // Every later lookup uses theme, not i.
            int theme = ControlsBase<UserBaseInfoControl>.Instance.getInfoData()[i].rankid - 1;
            // Progress is (local sum - 1) / (total sum - 1) over the three modes: totals 10+10+10
            // and local 1+1+1 give 2/29, about 0.069, shown as 7%.
            float fenmu = ControlsBase<UserBaseInfoControl>.Instance.getInfoData()[theme].color + ControlsBase<UserBaseInfoControl>.Instance.getInfoData()[theme].common + ControlsBase<UserBaseInfoControl>.Instance.getInfoData()[theme].memory - 1;
            float fenzi = ControlsBase<UserBaseInfoControl>.Instance.getLocalInfoData()[theme].color + ControlsBase<UserBaseInfoControl>.Instance.getLocalInfoData()[theme].common + ControlsBase<UserBaseInfoControl>.Instance.getLocalInfoData()[theme].memory - 1;
            // Prefab path uses the 1-based theme number, for example "Theme/3/theme_item_3" for
            // theme 2.
            GameObject item = (GameObject)Instantiate(ResourcesLoad.Load("Theme/" + (theme + 1) + "/theme_item_" + (theme + 1)), Vector3.zero, Quaternion.identity);
            item.SetActive(true);
            item.transform.SetParent(m_ThemeContent.transform, false);
            item.transform.localScale = new Vector3(1, 1, 1);
            // The whole item and its "pic", "go", "lock" and "lockBtn" children all route to
            // ClickThem with the same captured theme.
            item.GetComponent<Button>().onClick.AddListener(delegate { ClickThem(theme); });


            // GetComponentsInChildren also returns the item itself; only children whose names
            // match a case are touched.
            foreach (Transform trans in item.transform.GetComponentsInChildren<Transform>())
            {


                switch (trans.name)
                {
                    case "pic":
                        trans.GetComponent<Button>().onClick.AddListener(delegate { ClickThem(theme); });
                        break;

                    case "tip":
                        break;
                    case "Text":
                        // Like counts are indexed by theme; with no like data the text is hidden.
                        if (ControlsBase<UserBaseInfoControl>.Instance.getLikeInfo() != null && ControlsBase<UserBaseInfoControl>.Instance.getLikeInfo().Count > 0)
                        {
                            trans.gameObject.GetComponent<Text>().text = ControlsBase<UserBaseInfoControl>.Instance.getLikeInfo()[theme].num.ToString();
                        } else
                        {
                            trans.gameObject.SetActive(false);
                        }
                        break;
                    case "name":
                        trans.gameObject.GetComponent<Text>().text = ControlsBase<UserBaseInfoControl>.Instance.getLanguageStr(ControlsBase<UserBaseInfoControl>.Instance.getInfoData()[theme].nameid);
                        break;
                    case "zuozhe":
                        trans.gameObject.GetComponent<Text>().text = ControlsBase<UserBaseInfoControl>.Instance.getLanguageStr(ControlsBase<UserBaseInfoControl>.Instance.getInfoData()[theme].authorId);
                        break;
                    case "progress":
                        // The zero-length interval puts the fill in a callback that runs when the
                        // sequence starts playing, not while this loop is running; it then fills
                        // toward fenzi / fenmu over one second.
                        DOTween.Sequence()
                            .AppendInterval(0).AppendCallback(delegate ()
                            {
                                trans.gameObject.GetComponent<Image>().DOFillAmount(fenzi / fenmu, 1f);
                            });
                        break;
                    case "progressText":
                        // Same ratio as the fill bar, as a whole percentage rounded to the nearest
                        // integer.
                        trans.gameObject.GetComponent<TextProgress>().m_ProgressText = (int)System.Math.Round((fenzi / fenmu) * 100, 0);
                        break;
                    case "go":
                        trans.GetComponent<Button>().onClick.AddListener(delegate { ClickThem(theme); });
                        break;
                    case "lock":
                        bool activeLock = ControlsBase<UserBaseInfoControl>.Instance.geteGameProgress()[theme].isLock == 0;
                        trans.gameObject.SetActive(activeLock);
                        if (activeLock)
                        {
                            // The lock overlay gets a Button at runtime, so clicks on it also
                            // reach ClickThem instead of being swallowed.
                            trans.gameObject.AddComponent<Button>().onClick.AddListener(delegate { ClickThem(theme); });
                        }
                        break;
                    case "lockBtn":
                        trans.GetComponent<Button>().onClick.AddListener(delegate { ClickThem(theme); });
                        break;
                }
            }
        }
    }




    /**快速开始按钮 */
    public void LoadMenu()
    {
        // Added before LoadTheme fills the list, so the quick menu is the first child of the
        // vertical layout, above every theme item.
        GameObject menu = (GameObject)Instantiate(ResourcesLoad.Load("Prefab/Ui/Hall/QuickMenu"), Vector3.zero, Quaternion.identity);
        menu.SetActive(true);
        menu.transform.localScale = new Vector3(1, 1, 1);
        menu.transform.localPosition = new Vector3(0, 0, 0);
        menu.transform.SetParent(m_ThemeContent.transform, false);

        LoadTheme();
        m_QuickMenu = menu;
    }

    public void RefreshQuickMenu()
    {
        // The flag defaults to true when unset; when it is false the quick-start button is hidden.
        // m_QuickMenu must already be set by LoadMenu.
        if (!Util.Singleton<LocalDataManager>.Instance.getBoolValue(LocalDataDefine.LOCAL_KEY_FREEADS, true))
        {
            m_QuickMenu.transform.Find("MenuItem").Find("QuickStarBtn").gameObject.SetActive(false);
        }
    }

    public void CallBackLoadMenu(Object obj, System.Object data)
    {

    }


    //进入主题的界面
    public void ClickThem(int theme)
    {
        // The current theme is set even for a locked theme, because the unlock dialogs use it to
        // pick their icon.
        ControlsBase<UserBaseInfoControl>.Instance.setCurrentTheme(theme);

        // isLock 0 means locked; LockSuceess sets it to 1.
        bool isLocked = ControlsBase<UserBaseInfoControl>.Instance.geteGameProgress()[theme].isLock == 0;
        if (isLocked)
        {
            lockKey(theme);
            return;
        }
        BackButtonContrils.type = 3;
        ThemeViews.Instance.setModel(GameModleType.MODLE_COMMON);
        ThemeViews.Instance.StartTheme();

        HallThemeMove(1);

        ThemeViews.Instance.m_IsThemeView = true;
    }

    public void lockKey(int theme)
    {
        // Equal counts are enough: a cost of 3 with 3 keys opens the unlock dialog and records the
        // theme for it, otherwise the key tip is shown.
        if (ControlsBase<UserBaseInfoControl>.Instance.getInfoData()[theme].key <= ControlsBase<UserBaseInfoControl>.Instance.getKeyPropNum())
        {
            ControlsBase<UserBaseInfoControl>.Instance.setLockChooseTheme(theme);
            ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/Key/LockViews");
        }
        else
        {
            ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/Tip/KeyTip");
        }
    }

    /**锁定主题成功 */
    public void LockSuceess(int theme)
    {

        // Reports the spent key count as an analytics event before the keys are deducted.
        Umeng.GA.Use("key", ControlsBase<UserBaseInfoControl>.Instance.getInfoData()[theme].key, 0);
        // Keys are deducted by adding the negative cost, and the label is refreshed from the new
        // total.
        ControlsBase<UserBaseInfoControl>.Instance.AddKeyProp(-ControlsBase<UserBaseInfoControl>.Instance.getInfoData()[theme].key);

        m_KeyNum.text = ControlsBase<UserBaseInfoControl>.Instance.getKeyPropNum().ToString();
        // The progress is saved right after the flag is set, so the unlock outlasts a restart.
        ControlsBase<UserBaseInfoControl>.Instance.geteGameProgress()[theme].isLock = 1;
        Util.Singleton<SaveDataManager>.Instance.SaveGameProgress();

        isFirstLogin = true;
        // Rebuilding the list is what hides this theme's lock overlay and brings its new buttons
        // into effect.
        InitLayoutGroup();
        ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/Key/LockSuceess");

        // The rating flag defaults to true, and the first unlock turns it false; it stays false
        // for later unlocks.
        if (Util.Singleton<LocalDataManager>.Instance.getBoolValue(LocalDataDefine.LOCAL_PINGFEN, true))
        {
            Util.Singleton<LocalDataManager>.Instance.setBoolValue(LocalDataDefine.LOCAL_PINGFEN, false);
        }
    }

    /**返回首页 */
    public void BackHall()
    {
        // Reverses ClickThem: clears the theme view's flags before sliding back, then asks the ad
        // control with value 6.
        BackButtonContrils.type = 2;
        ThemeViews.Instance.m_IsThemeView = false;
        ThemeViews.Instance.isMoveing = false;
        HallThemeMove(2);
        ControlsBase<SDKShowAds>.Instance.isShowAds(6);
    }

    /** 进入商店 */
    public void ClickShop()
    {
        ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/Shop/shop");
    }

    /** 进入关于 */
    public void ClickAbout()
    {
        ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/About/About");
    }

    /** 进入设置 */
    public void OpenSetting()
    {
        // The settings panel is moved by HallThemeMove(3), and its bigbg backdrop is shown after
        // the move starts.
        BackButtonContrils.type = 4;
        HallThemeMove(3);
        m_SettingTransform.Find("bigbg").gameObject.SetActive(true);
    }

    /** 退出设置 */
    public void CloseSetting()
    {
        BackButtonContrils.type = 2;
        // HallThemeMove(4) moves only the settings panel, so the hall's return to x = 0 happens
        // here.
        m_HallViews.GetComponent<RectTransform>().DOLocalMoveX(0, 0.6f, false).SetEase(Ease.OutQuart);
        HallThemeMove(4);
    }

    public void RefreshKeyNum()
    {
        m_KeyNum.text = ControlsBase<UserBaseInfoControl>.Instance.getKeyPropNum().ToString();
    }

    public void StartUpdateTip()
    {
        ControlsBase<PopDialogControl>.Instance.OpenSecPrefab("Prefab/Ui/Update/UpdateTip");
    }

    /// <summary>
    /// Any value other than 1 to 4 does nothing.
    /// </summary>
    public void HallThemeMove(int ytpe)
    {
        switch (ytpe)
        {
            // Theme view opens: the hall shifts 180 to the left while the theme view slides to
            // about x = 0.
            case 1:
                m_HallViews.GetComponent<RectTransform>().DOLocalMoveX(-180, 0.4f, false);
                m_ThemeViews.GetComponent<RectTransform>().DOLocalMoveX(-1, 0.4f, false);
                break;
            // Back to the hall: the theme view returns to x = 720, one canvas width to the right.
            case 2:
                m_HallViews.GetComponent<RectTransform>().DOLocalMoveX(0, 0.4f);
                m_ThemeViews.GetComponent<RectTransform>().DOLocalMoveX(720, 0.4f);
                break;
            // Settings open: the hall shifts 180 to the right as the settings panel moves to -650.
            case 3:
                m_HallViews.GetComponent<RectTransform>().DOLocalMoveX(180, 0.6f, false).SetEase(Ease.OutQuart);
                m_SettingTransform.transform.DOLocalMoveX(-650, 0.6f, false).SetEase(Ease.OutQuart);
                break;
            // Settings close: the panel moves back to -852 and its backdrop is hidden right away.
            case 4:
                m_SettingTransform.transform.DOLocalMoveX(-852, 0.6f, false).SetEase(Ease.OutQuart);
                m_SettingTransform.Find("bigbg").gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Holds a command number, a random theme number and an array of like entries.
    /// </summary>
    public class HttpLoginHead
    {
        public int cmd;
        public int randomtheme;
        public GoodDefine[] likeInfo;
    }
}
