/*
 * Drives the theme detail page. StartTheme loads the current theme's saved progress, refreshes the
 * prop counts and intro panel, and rebuilds the level list for the active mode. LevelLayoutGrounp
 * destroys and re-creates that list, with a mode chooser prefab at the top and one prefab per
 * level; unlocked levels are wired to ClickLevle and locked ones to LockTip. The like button posts
 * a signed JSON request, and OnRequestFinished updates the shared like data and the hall list.
 * While m_IsThemeView is set, Update turns a one-finger drag from the left edge into sliding this
 * page against the hall view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BestHTTP;
using DG.Tweening;
using Engine;
using UnityEngine;
using UnityEngine.UI;
using XLua;
[Hotfix(HotfixFlag.Stateless)]
public class ThemeViews : MonoBehaviour
{
    public VerticalLayoutGroup m_LevelContent;
    private int levelLayoutNum;

    /// <summary>
    /// LoadThemeInfo overwrites these with the buttons of the chooser it instantiates, so after
    /// each rebuild they point at the new chooser.
    /// </summary>
    public GameObject m_NormalBtn;
    public GameObject m_MemoryBtn;
    public GameObject m_ColorBtn;

    /// <summary>
    /// This mode is shown in the list and passed to ClickLevle when a level is clicked. It carries
    /// over between StartTheme calls unless the game-back flag replaces it.
    /// </summary>
    private int m_Model = GameModleType.MODLE_COMMON;
    /// <summary>
    /// Saved progress for the current theme, taken from getLocalInfoData. Its common, color and
    /// memory counts are how many levels are unlocked per mode, and a count of 0 or less marks that
    /// mode locked.
    /// </summary>
    private InfoDefine m_ThisThemeInfo;

    /// <summary>
    /// Maps level index to its instantiated item. LevelLayoutGrounp clears and refills it, with
    /// keys 0 to level count minus one, and LoadGameObject reads it.
    /// </summary>
    private Dictionary<int, GameObject> m_GameObjectDir = new Dictionary<int, GameObject>();

    public Text m_FindPropNum;
    public Text m_IcePropNum;

    public bool m_IsThemeView = false;

    /// <summary>
    /// These are raw touch positions in screen pixels, used only to test whether the finger ended
    /// at least one pixel to the right.
    /// </summary>
    private Vector2 m_BeganPt = Vector2.zero;
    private Vector2 m_EndedPt = Vector2.zero;

    public Transform m_Introduce;

    /// <summary>
    /// Set while a like request is in flight so repeated taps send nothing. It is cleared only by a
    /// matching response in OnRequestFinished or when StartTheme runs.
    /// </summary>
    private bool m_IsClikcGood;

    public GameObject m_ZanEffect;

    private static ThemeViews myInstance;
    //单例
    public static ThemeViews Instance
    {
        // The instance is found with FindObjectOfType on first access and then cached. Unity's ==
        // treats a destroyed object as null, so a destroyed cache triggers a new search. The
        // getter returns null if no ThemeViews is in the scene.
        get
        {
            if (myInstance == null)
            {
                myInstance = FindObjectOfType(typeof(ThemeViews)) as ThemeViews;
            }
            return myInstance;
        }
    }

    void Start()
    {

    }

    //显示主题界面
    public  void StartTheme()
    {
       
        ControlsBase<SDKShowAds>.Instance.isShowAds(7);
        BackButtonContrils.type = 3;
        m_ThisThemeInfo = ControlsBase<UserBaseInfoControl>.Instance.getLocalInfoData()[ControlsBase<UserBaseInfoControl>.Instance.getCurrentTheme()];
        // Coming back from a game restores the mode played there and clears the flag, so the list
        // reopens on that mode. Otherwise m_Model keeps its previous value.
        if (ControlsBase<UserBaseInfoControl>.Instance.getIsGameBack())
        {
            m_Model = ControlsBase<UserBaseInfoControl>.Instance.getCurrentModle();
            ControlsBase<UserBaseInfoControl>.Instance.setIsGameBack(false);
        }
        // Scrolls the list to the top and re-enables vertical scrolling, which Update turns off
        // during an edge drag.
        m_LevelContent.transform.localPosition = new Vector3(0, 0, 0);
        m_LevelContent.transform.parent.GetComponent<ScrollRect>().vertical = true;
      
        //绘制选关滑动列表
        RefreshPropNum();
        // InitModelBtn sets states on the current button fields. LevelLayoutGrounp then replaces
        // the chooser and sets them again through ChanggeModelBtn.
        InitModelBtn();
        LevelLayoutGrounp(m_Model);
        // Turns on the edge-swipe handling in Update.
        m_IsThemeView = true;

        Introduce();

        // Clears a like lock left over from a request that got no matching answer.
        m_IsClikcGood = false;

        float sample = 24f;
        // Evaluates a quartic at 24: 0.2899*331776 - 6.475*13824 + 95.823*576 + 116.41*24 + 1628.2
        // is about 66287.55. In this method the value is only written to the debug log.
        double curveValue = 0.2899 * sample * sample * sample * sample - 6.475 * sample * sample * sample + 95.823 * sample * sample + 116.41 * sample + 1628.2;
        MyDebug.Log("Y==========" + curveValue);

    }
    //加载介绍信息
    public void Introduce()
    {
        // Title, description and author come from the current theme's static info, looked up by
        // language string id.
        m_Introduce.Find("Title").GetComponent<Text>().text = ControlsBase<UserBaseInfoControl>.Instance.getLanguageStr(ControlsBase<UserBaseInfoControl>.Instance.getInfoData()[ControlsBase<UserBaseInfoControl>.Instance.getCurrentTheme()].nameid);
        m_Introduce.Find("IntroduceContent").GetComponent<Text>().text = ControlsBase<UserBaseInfoControl>.Instance.getLanguageStr(ControlsBase<UserBaseInfoControl>.Instance.getInfoData()[ControlsBase<UserBaseInfoControl>.Instance.getCurrentTheme()].contextid);
        m_Introduce.Find("author").GetComponent<Text>().text = ControlsBase<UserBaseInfoControl>.Instance.getLanguageStr(ControlsBase<UserBaseInfoControl>.Instance.getInfoData()[ControlsBase<UserBaseInfoControl>.Instance.getCurrentTheme()].authorId);
        // The opened theme's like count and thumb, status 0 grey, as OnRequestFinished shows them.
        GoodDefine like = ControlsBase<UserBaseInfoControl>.Instance.getLikeInfo()[ControlsBase<UserBaseInfoControl>.Instance.getCurrentTheme()];
        m_Introduce.Find("Text").GetComponent<Text>().text = like.num.ToString();
        m_Introduce.Find("muzhihui").gameObject.SetActive(like.status == 0);
        m_Introduce.Find("muzhihong").gameObject.SetActive(like.status != 0);
       
    }
    //送赞包
    public void onClickGoode(int status)
    {
        if(m_IsClikcGood)
        {
            return;
        }
        // With no network the tap is ignored before the lock is taken, so the lock is not left
        // set.
        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            return;
        }
        m_IsClikcGood = true;
        HTTPRequest request = new HTTPRequest(new Uri(AppConst.CheckUpdate_Url), HTTPMethods.Post, OnRequestFinished);
        HttpLikeStatu httpLikeStatu = new HttpLikeStatu();
        httpLikeStatu.cmd = "2002";
        // The server's theme id is one more than the local 0-based theme index.
        httpLikeStatu.themeid = (ControlsBase<UserBaseInfoControl>.Instance.getCurrentTheme() +1 )+"";
        httpLikeStatu.machineCode = SystemInfo.deviceUniqueIdentifier;
        httpLikeStatu.appKey = AppConst.appKey;
        httpLikeStatu.status = status;
        // The sign is the uppercase MD5 of the same values written as key=value pairs, joined by &
        // in alphabetical key order, followed by a fixed suffix. Changing any value or the order
        // changes the sign.
        httpLikeStatu.sign = Engine.SystemManager.EncryptByMD5("appKey=" + AppConst.appKey+ "&cmd=2002&machineCode="+ SystemInfo.deviceUniqueIdentifier + "&status="+status+"&themeid="+ (ControlsBase<UserBaseInfoControl>.Instance.getCurrentTheme() + 1) + "<SIGN_SALT>").ToUpper();
        // The body is the request object serialized by JsonUtility and encoded as UTF-8 JSON.
        request.RawData = Encoding.UTF8.GetBytes(JsonUtility.ToJson(httpLikeStatu));
        request.SetHeader("Content-Type", "application/json");
        request.Send();
    }
    //送赞包-回调
    void OnRequestFinished(HTTPRequest request, HTTPResponse response)
    {
        // A null or non-200 response does nothing, which leaves m_IsClikcGood set.
        if (response != null && response.StatusCode == 200)
        {
            HttpChangeStatu httpChangeStatu = JsonUtility.FromJson<HttpChangeStatu>(TextUtil.DataToData(response.DataAsText));
            // The reply is applied only if it is for command 2002 and for the theme still open. A
            // reply for another theme is dropped and leaves the lock set.
            if(httpChangeStatu.cmd == 2002 && httpChangeStatu.themeid == ControlsBase<UserBaseInfoControl>.Instance.getCurrentTheme() + 1)
            {
                if(httpChangeStatu.status == 0)
                {
                    m_Introduce.Find("muzhihui").gameObject.SetActive(true);
                    m_Introduce.Find("muzhihong").gameObject.SetActive(false);
                }
                else
                {
                    m_Introduce.Find("muzhihui").gameObject.SetActive(false);
                    m_Introduce.Find("muzhihong").gameObject.SetActive(true);
                    // The effect plays only when the returned status is non-zero.
                    playZanEffect();
                }
                // Stores the new status and passes the same status to setLikeInfonum. The label
                // then shows the count read back from the like data, so it reflects whatever that
                // setter stored.
                ControlsBase<UserBaseInfoControl>.Instance.setLikeInfoStatus(ControlsBase<UserBaseInfoControl>.Instance.getCurrentTheme(),httpChangeStatu.status);
                ControlsBase<UserBaseInfoControl>.Instance.setLikeInfonum(ControlsBase<UserBaseInfoControl>.Instance.getCurrentTheme(), httpChangeStatu.status);
                m_Introduce.Find("Text").GetComponent<Text>().text = ControlsBase<UserBaseInfoControl>.Instance.getLikeInfo()[ControlsBase<UserBaseInfoControl>.Instance.getCurrentTheme()].num.ToString();
                // Rebuilds the hall list so it also shows the changed like data.
                HallViews.Instance.InitLayoutGroup();
                m_IsClikcGood = false;
            }

        }

    }

    /// <summary>
    /// The effect rises to local Y 96 while fading to alpha 0.7 over 0.5 s. When the fade ends it
    /// hides and snaps back to Y 76 with a zero-length tween.
    /// </summary>
    public void playZanEffect()
    {
        m_ZanEffect.SetActive(true);
        m_ZanEffect.transform.DOLocalMoveY(96, 0.5f);
        m_ZanEffect.GetComponent<Text>().DOFade(0.7f,0.5f).OnComplete(()=> {
            m_ZanEffect.SetActive(false);
            m_ZanEffect.transform.DOLocalMoveY(76, 0);
        });
    }
    /// <summary>
    /// Request body. JsonUtility writes these public fields by name, so the field names are the
    /// JSON keys the server receives.
    /// </summary>
    public class HttpLikeStatu
    {
        public string cmd;
        public string themeid;
        public string machineCode;
        public int status;
        public string appKey;
        public string sign;
    }

    /// <summary>
    /// Reply body. cmd and themeid are read here as integers, although the request sends them as
    /// strings.
    /// </summary>
    public class HttpChangeStatu
    {
        public int cmd;
        public int themeid;
        public int status;
    }
    //加载模式按钮
    private void InitModelBtn()
    {
        // In this method the normal button gets state 2. Memory and color get 3 if at least one of
        // their levels is unlocked, otherwise 1.
        m_NormalBtn.GetComponent<ModleBtnType>().RefreshState(2);
        if (m_ThisThemeInfo.memory > 0)
            m_MemoryBtn.GetComponent<ModleBtnType>().RefreshState(3);
        else
            m_MemoryBtn.GetComponent<ModleBtnType>().RefreshState(1);

        if (m_ThisThemeInfo.color > 0)
            m_ColorBtn.GetComponent<ModleBtnType>().RefreshState(3);
        else
            m_ColorBtn.GetComponent<ModleBtnType>().RefreshState(1);
    }

    public void LevelLayoutGrounp(int type)
    {
        // GetComponentsInChildren includes the content object itself, which the name check spares.
        // Every other RectTransform below it, chooser and level items alike, is destroyed. Destroy
        // only takes effect at the end of the frame, so the old items still exist while the new
        // ones are added.
        RectTransform[] allRectTransform = m_LevelContent.GetComponentsInChildren<RectTransform>();
        foreach(RectTransform item  in allRectTransform)
        {
            if(item.name != "LevleContent")
            {
                Destroy(item.gameObject);
            }
        }

        // The chooser is added before the levels, so it sits above them in the vertical layout.
        LoadThemeInfo();

        currentNum = 0;
        int model_AllLevelNum = 0;
        int model_UnlockNum = 0;
        // Total level counts come from the static info data and unlocked counts from the saved
        // progress. A type matching none of the three modes leaves both at 0 and builds no levels.
        InfoDefine info = ControlsBase<UserBaseInfoControl>.Instance.getInfoData()[ControlsBase<UserBaseInfoControl>.Instance.getCurrentTheme()];
        string typeLevelsStr = "common";
        //model类型进行控制
        if (type == GameModleType.MODLE_COMMON)
        {
            model_AllLevelNum = info.common;
            model_UnlockNum = m_ThisThemeInfo.common;
            typeLevelsStr = "common";
        }
        else if (type == GameModleType.MODLE_COLOR)
        {
            model_AllLevelNum = info.color;
            model_UnlockNum = m_ThisThemeInfo.color;
            typeLevelsStr = "color";
        }
        else if (type == GameModleType.MODLE_MEMORY)
        {
            model_AllLevelNum = info.memory;
            model_UnlockNum = m_ThisThemeInfo.memory;
            typeLevelsStr = "memory";
        }
        m_GameObjectDir.Clear();
        //加载内容数据
        for (int i = 0; i < model_AllLevelNum; i++)
        {
            // A for loop shares one variable across iterations, so each delegate below captures
            // its own copy x rather than i.
            int x = i;
            // The prefab path is Theme/<theme+1>/<mode>/Levle_item_<x+1>. For example, theme index
            // 0 in color mode with x 2 loads Theme/1/color/Levle_item_3.
            GameObject newLevel = Instantiate((GameObject)ResourcesLoad.Load("Theme/" + (ControlsBase<UserBaseInfoControl>.Instance.getCurrentTheme() + 1) + "/" + typeLevelsStr + "/Levle_item_" + (x + 1)), Vector3.zero, Quaternion.identity);
            newLevel.SetActive(true);
            newLevel.transform.localRotation = Quaternion.identity;
            newLevel.transform.localScale = Vector3.one;
            // Passing false keeps the local values, so the identity rotation and unit scale set
            // above are not changed by parenting.
            newLevel.transform.SetParent(m_LevelContent.transform, false);

            newLevel.transform.localScale = Vector3.one;

            m_GameObjectDir.Add(x, newLevel);
            
            newLevel.transform.SetParent(m_LevelContent.transform, false);

            Transform[] levelTran = newLevel.transform.GetComponentsInChildren<Transform>();
            // Children are matched by name. For example, with 3 of 5 levels unlocked, items 0 to 2
            // get click handlers on bg, play and startBtn. Items 3 and 4 show meng and lock, each
            // given a new Button that calls LockTip.
            foreach (Transform item in levelTran)
            {
                switch (item.name)
                {
                    case "bg":
                        if (x >= model_UnlockNum)
                            break;
                        // The handler reads m_Model at click time, not the type this list was
                        // built for. clickChanggeModelBtn sets m_Model before rebuilding, so the
                        // two match.
                        item.GetComponent<Button>().onClick.AddListener(delegate { ClickLevle(m_Model, x); });//增加事件;
                        break;
                    case "num":
                        item.GetComponent<Text>().text = (x + 1) + ".";//序号
                        break;
                    case "meng":
                        if(x >= model_UnlockNum)
                        {
                            item.gameObject.SetActive(true);
                            item.gameObject.AddComponent<Button>().onClick.AddListener(delegate { LockTip(x); });
                        }
                        else
                        {
                            item.gameObject.SetActive(false);
                        }
                       
                        break;
                    case "play":
                        if (x >= model_UnlockNum)
                            item.gameObject.SetActive(false);
                        else
                        {
                            item.gameObject.SetActive(true);
                            item.GetComponent<Button>().onClick.AddListener(delegate { ClickLevle(m_Model, x); });//增加事件
                        }
                        break;
                    case "lock":
                        if(x < model_UnlockNum)
                        {
                            item.gameObject.SetActive(false);
                        }
                        else
                        {
                            item.gameObject.AddComponent<Button>().onClick.AddListener(delegate { LockTip(x); });
                        }
                        break;
                    case "startBtn":
                        if (x >= model_UnlockNum)
                            break;
                        item.GetComponent<Button>().onClick.AddListener(delegate { ClickLevle(m_Model, x); });//增加事件
                        break;

                }


            }
        }
        // Button states are set last, on the chooser that LoadThemeInfo created in this call.
        ChanggeModelBtn(type);
    }
    /// <summary>
    /// 锁关提示
    /// </summary>
    public void LockTip(int x)
    {
        // The tip is skipped entirely when the game's tip setting is off.
        if (!GameSet.m_gameTipState)
        {
            return;
        }
        GameObject secPanel = null;
        secPanel = GameObject.Find("Second_UI");
        // Nothing is shown if no active Second_UI object is found.
        if (secPanel != null)
        {
            // Loads a lockTip prefab whose name ends with the language code.
            GameObject infoPage = GameObject.Instantiate((GameObject)ResourcesLoad.Load("Prefab/Tip/lockTip"+ ControlsBase<UserBaseInfoControl>.Instance.getLanguage()), Vector3.zero, Quaternion.identity);
            secPanel.SetActive(true);
            infoPage.SetActive(true);


            // Places the tip image by level index in a 720-wide reference space. Screen height is
            // scaled by 720/width, then 385 and 222 per step of x-1 are subtracted and the list's
            // scroll y is added. On a 720x1280 screen with x 2 and no scroll this gives -1280 -
            // 385 - 222 = -1887.
            float offsetY = -(Screen.height * (720f / Screen.width)) - 385 - (222 * (x - 1)) + m_LevelContent.GetComponent<RectTransform>().localPosition.y;

            infoPage.transform.Find("Image").localPosition = new Vector3(0, offsetY, 0);

            infoPage.transform.SetParent(secPanel.transform, false);
        }
    }
    public void LoadGameObject()
    {
        if (m_GameObjectDir.Count <= 0)
            return;
        // Sorts the items by index and re-attaches each to the content in ascending order.
        // newdata[i] relies on the keys being 0 to Count-1, as LevelLayoutGrounp adds them.
        Dictionary<int, GameObject> newdata = m_GameObjectDir.OrderBy(o => o.Key).ToDictionary(o => o.Key, p => p.Value);
       
        for (int i = 0; i < newdata.Count; i++)
        {
            MyDebug.Log("y:"+i);
            newdata[i].transform.SetParent(m_LevelContent.transform, false);
        }
    }


    public void LoadThemeInfo()
    {
        // Each call adds a new chooser, points the three button fields at its children and adds
        // click listeners. The previous chooser is destroyed by LevelLayoutGrounp.
        GameObject chooseObj = Instantiate((GameObject)ResourcesLoad.Load("Prefab/Theme/Choose"), Vector3.zero, Quaternion.identity);
        chooseObj.transform.SetParent(m_LevelContent.transform, false);
       

        m_NormalBtn = chooseObj.transform.Find("ChooseContent").Find("normal").gameObject;
        m_MemoryBtn = chooseObj.transform.Find("ChooseContent").Find("memory").gameObject;
        m_ColorBtn = chooseObj.transform.Find("ChooseContent").Find("color").gameObject;
        m_NormalBtn.GetComponent<Button>().onClick.AddListener(delegate { clickChanggeModelBtn(GameModleType.MODLE_COMMON); });
        m_ColorBtn.GetComponent<Button>().onClick.AddListener(delegate { clickChanggeModelBtn(GameModleType.MODLE_COLOR); });
        m_MemoryBtn.GetComponent<Button>().onClick.AddListener(delegate { clickChanggeModelBtn(GameModleType.MODLE_MEMORY); });

    }
    public void clickChanggeModelBtn(int model)
    {

        // A locked color or memory mode only shows its tip, when tips are on, and never switches
        // the list.
        if ((model == GameModleType.MODLE_COLOR && m_ThisThemeInfo.color <= 0) || (model == GameModleType.MODLE_MEMORY && m_ThisThemeInfo.memory <= 0))
        {
            if (!GameSet.m_gameTipState)
            {
                return;
            }
            if (model == GameModleType.MODLE_COLOR)
                ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/Tip/colorTip"+ ControlsBase<UserBaseInfoControl>.Instance.getLanguage());
            if(model == GameModleType.MODLE_MEMORY)
                ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/Tip/memoryTip" + ControlsBase<UserBaseInfoControl>.Instance.getLanguage());
            return;
        }

        // The local flags default to true, so the color or memory guide pops on first entry only,
        // after which the flag is saved as false.
        if(Util.Singleton<LocalDataManager>.Instance.getBoolValue(LocalDataDefine.LOCAL_KEY_COLOR, true) && model == GameModleType.MODLE_COLOR)
        {
            Util.Singleton<LocalDataManager>.Instance.setBoolValue(LocalDataDefine.LOCAL_KEY_COLOR, false);
            ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/Guild/colorGuildTip");
        }
        if (Util.Singleton<LocalDataManager>.Instance.getBoolValue(LocalDataDefine.LOCAL_KEY_MEMORY, true) && model == GameModleType.MODLE_MEMORY)
        {
            Util.Singleton<LocalDataManager>.Instance.setBoolValue(LocalDataDefine.LOCAL_KEY_MEMORY, false);
            ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/Guild/memoryGuildTip");
        }
        // m_Model is set before rebuilding so the new level handlers launch in this mode.
        m_Model = model;
        LevelLayoutGrounp(model);
    }
    public void ChanggeModelBtn(int type)
    {


        // Selecting a locked mode leaves all button states unchanged.
        if ((type == GameModleType.MODLE_COLOR && m_ThisThemeInfo.color <= 0) || (type == GameModleType.MODLE_MEMORY && m_ThisThemeInfo.memory <= 0))
        {
            return;
        }

        // Memory and color first get 1 if locked or 3 if unlocked. The selected mode then becomes
        // 2, and normal becomes 3 when another mode is selected.
        if(m_ThisThemeInfo.memory <= 0)
        {
            m_MemoryBtn.GetComponent<ModleBtnType>().RefreshState(1);
           
        }
        else
        {
           m_MemoryBtn.GetComponent<ModleBtnType>().RefreshState(3);
        }

        if(m_ThisThemeInfo.color <= 0)
        {
            m_ColorBtn.GetComponent<ModleBtnType>().RefreshState(1);
        }
        else
        {
            m_ColorBtn.GetComponent<ModleBtnType>().RefreshState(3);
        }
       

        if (type == GameModleType.MODLE_COMMON)
        {
            m_NormalBtn.GetComponent<ModleBtnType>().RefreshState(2);
        }
        if (type == GameModleType.MODLE_MEMORY)
        {
            m_NormalBtn.GetComponent<ModleBtnType>().RefreshState(3);
            if (m_ThisThemeInfo.memory <= 0)
            {
                m_MemoryBtn.GetComponent<ModleBtnType>().RefreshState(1);
            }
            else
            {
               m_MemoryBtn.GetComponent<ModleBtnType>().RefreshState(2);
            }
        }
        if (type == GameModleType.MODLE_COLOR)
        {
            m_NormalBtn.GetComponent<ModleBtnType>().RefreshState(3);
            if (m_ThisThemeInfo.color <= 0)
            {
                m_ColorBtn.GetComponent<ModleBtnType>().RefreshState(1);
            }
            else
            {
               m_ColorBtn.GetComponent<ModleBtnType>().RefreshState(2);
            }
        }
    }

    
    
	void Update () {

        // Swipe handling runs only while the page is open, and only for single-finger touches.
        if (!m_IsThemeView)
            return;

        if (Input.touchCount == 1)
        {
            if (Input.touches[0].phase == TouchPhase.Began)
            {

                m_BeganPt = Input.touches[0].position;
                // Touch x is scaled to a 720-wide space. A touch that begins at 120 or less, the
                // left sixth of the screen, starts an edge drag.
                float x = Input.touches[0].position.x * (720f / Screen.width);
                if(x <= 120)
                {
                    isMoveing = true;
                }
                else
                {
                    isMoveing = false;
                }
               
            }
            if (Input.touches[0].phase == TouchPhase.Moved && isMoveing)
            {
                // Vertical scrolling is off while dragging so the list does not scroll with the
                // finger.
                m_LevelContent.transform.parent.GetComponent<ScrollRect>().vertical = false;
                float offsetx = Input.touches[0].position.x * (720f / Screen.width);
                // The hall view follows at a quarter of the distance, starting from -180, while
                // this page follows the finger. A finger at 360 puts the hall at -90 and this page
                // at 360.
                HallViews.Instance.m_HallViews.GetComponent<RectTransform>().DOLocalMoveX(-180 + offsetx / 4, 0.1f);
                HallViews.Instance.m_ThemeViews.GetComponent<RectTransform>().DOLocalMoveX(offsetx, 0.1f);
            }
            if ((Input.touches[0].phase == TouchPhase.Ended || Input.touches[0].phase == TouchPhase.Canceled) && isMoveing)
            {
                m_EndedPt = Input.touches[0].position;
                //尚未移動
                if (m_EndedPt.x - m_BeganPt.x < 1)
                {
                    // A drag that ends less than one pixel right of its start snaps both views
                    // back to -180 and 0 and keeps the page open.
                    HallViews.Instance.m_HallViews.GetComponent<RectTransform>().DOLocalMoveX(-180, 0.15f);
                    HallViews.Instance.m_ThemeViews.GetComponent<RectTransform>().DOLocalMoveX(0, 0.15f);
                    m_IsThemeView = true;
                    m_LevelContent.transform.parent.GetComponent<ScrollRect>().vertical = true;
                    return;
                }
                else
                {
                    float offsetx = Input.touches[0].position.x * (720f / Screen.width);
                    // Released past the middle (360), this page slides out to 720 and the hall to
                    // 0; setting m_IsThemeView false stops further swipe handling. Otherwise both
                    // views snap back.
                    if (offsetx > 720 / 2)
                    {
                        HallViews.Instance.m_HallViews.GetComponent<RectTransform>().DOLocalMoveX(0, 0.15f);
                        HallViews.Instance.m_ThemeViews.GetComponent<RectTransform>().DOLocalMoveX(720, 0.15f).OnComplete(() => {
                            m_LevelContent.transform.parent.GetComponent<ScrollRect>().vertical = true;
                        });
                        m_IsThemeView = false;
                    }
                    else
                    {
                        HallViews.Instance.m_HallViews.GetComponent<RectTransform>().DOLocalMoveX(-180, 0.15f);
                        HallViews.Instance.m_ThemeViews.GetComponent<RectTransform>().DOLocalMoveX(0, 0.15f).OnComplete(() => {
                            m_LevelContent.transform.parent.GetComponent<ScrollRect>().vertical = true;
                        });
                        m_IsThemeView = true;
                    }
                }
                isMoveing = false;

                // Scrolling is re-enabled right away as well as when the slide tween completes.
                m_LevelContent.transform.parent.GetComponent<ScrollRect>().vertical = true;

            }
        }
    }
    /// <summary>
    /// True from a touch that began at the left edge until its release is handled.
    /// </summary>
    public bool isMoveing;

    /// <summary>
    /// ClickLevle latches this and nothing in this class clears it, so after one level launch
    /// further level clicks on this instance do nothing.
    /// </summary>
    private bool m_IsClick = false;
    private void ClickLevle(int model,int level)
    {
        // Health is checked before the latch, so a click without enough health opens the ad tip
        // and can be retried.
        if(!ControlsBase<UserBaseInfoControl>.Instance.HealthIsEnough())
        {
            ControlsBase<PopDialogControl>.Instance.OponAdTip(1);
            return;
        }
        if (!m_IsClick)
        {
            m_IsClick = true;
            //进入游戏
            ControlsBase<UserBaseInfoControl>.Instance.setCurrentModle(model);
            // The level is stored 0-based, and BoxTipViews matches records against
            // getCurrentLevel()+1.
            ControlsBase<UserBaseInfoControl>.Instance.setCurrentLevel(level);
            ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Effect_Seek/Prefab/Change_Mask_Close");
            // The scene load waits 0.6 s after the mask popup opens.
            DOTween.Sequence().AppendInterval(0.6f).AppendCallback(delegate {
                Util.Singleton<SceneManager>.Instance.LoadSceneAsync("SeekGame");

            });
        }
    }
    /// <summary>
    /// StartTheme calls this on every open to write the find and ice prop counts into their labels.
    /// </summary>
    public void RefreshPropNum()
    {
        m_FindPropNum.text = ControlsBase<UserBaseInfoControl>.Instance.getFIndPropNum().ToString();
        m_IcePropNum.text = ControlsBase<UserBaseInfoControl>.Instance.getIcePropNum().ToString();
    }
    /// <summary>
    /// 显示商店
    /// </summary>
    public void Showshop()
    {
        ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/Shop/shop");
    }
    private int currentNum;

    /// <summary>
    /// Sets the mode without rebuilding. The change takes effect on the next LevelLayoutGrounp
    /// call, such as the one in StartTheme.
    /// </summary>
    public void setModel(int num)
    {
        m_Model = num;
    }
}
