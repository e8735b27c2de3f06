/*
 * Opens and closes popup UI by instantiating prefabs, loaded by resource path, under canvas
 * objects looked up by name. The canvas usually depends on SceneManager.SceneTag: tag 4 uses
 * Game_Dialog, and other tags use SecPageCanvas or, for rewards, TrdPageCanvas. Second-level pages
 * and tips go under Second_UI. Closing works by scanning a canvas's RectTransform descendants and
 * destroying those whose names match. Delays and staggered reveals run on DOTween sequences. The
 * public isStartReConnect flag is the one piece of state kept between calls, and it stops a second
 * reconnect overlay from being created.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Engine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using XLua;

[Hotfix]
public class PopDialogControl : ControlsBase<PopDialogControl>
{

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Init()
    {

    }

    public void popDialogLogic(GameObject go)
    {
        MyDebug.Log(go.name);
    }


    public void ShowBuyProp(int cardType)
    {
        GameObject canvas = null;
        // Scene tag 4 places the popup on Game_Dialog. Every other tag uses SecPageCanvas.
        if (Util.Singleton<SceneManager>.Instance.SceneTag == 4)
        {
            canvas = GameObject.Find("Game_Dialog");
        }
        else
        {
            canvas = GameObject.Find("SecPageCanvas");
        }

        if (canvas != null)
        {
        }
    }
    //打开二级页面
    public void popSecPageDialog(string path)
    {
        // A null or empty path returns before any lookup or load.
        if (string.IsNullOrEmpty(path))
        {
            return;
        }
        GameObject canvas = null;
        // GameObject.Find only matches active objects, so nothing opens while Second_UI is
        // inactive.
        canvas = GameObject.Find("Second_UI");
        if (canvas != null)
        {
            GameObject secDialog = GameObject.Instantiate(ResourcesLoad.Load(path) as GameObject, Vector3.zero, Quaternion.identity);

            canvas.SetActive(true);
            secDialog.SetActive(true);
            // SetParent with worldPositionStays set to false keeps the prefab's own local layout
            // relative to the canvas. Instantiating at the origin and then parenting gives the
            // same placement on each open.
            secDialog.transform.SetParent(canvas.transform, false);
        }
    }

    public void OponAdTip(int type)
    {
        // The AdTip opens 0.1 s later from a DOTween callback. The type is shifted down by one, so
        // 1 (open) becomes m_Type 0 and 2 (close) becomes 1.
        Sequence sequence = DOTween.Sequence();
        //1代表开启，2代表关闭
        sequence.AppendInterval(0.1f).AppendCallback(delegate()
        {
            string path = "Prefab/Tip/AdTip";
            GameObject canvas = null;
            canvas = GameObject.Find("Second_UI");
            if (canvas != null)
            {
                GameObject secDialog = GameObject.Instantiate(ResourcesLoad.Load(path) as GameObject, Vector3.zero, Quaternion.identity);
                canvas.SetActive(true);
                secDialog.SetActive(true);
                AdTipViews views = secDialog.GetComponent<AdTipViews>();
                views.m_Type = type - 1;
                secDialog.transform.SetParent(canvas.transform, false);
            }
        });
    }


    /// <summary>
    /// Parameterless callback type used for the tip dialog's yes and no buttons and for the reward
    /// tap.
    /// </summary>
    public delegate void Callback();

    public void popTipsDialog(string data, Callback func = null, Callback closeFunc = null, bool isLogout = false)
    {
        GameObject canvas = null;

        // Both branches look up Second_UI, so the scene tag does not change where the tip appears.
        if (Util.Singleton<SceneManager>.Instance.SceneTag == 2)
        {
            canvas = GameObject.Find("Second_UI");
        }
        else
        {
            canvas = GameObject.Find("Second_UI");
        }

        if (canvas != null)
        {
            GameObject tipsDialog = GameObject.Instantiate(ResourcesLoad.Load("Prefab/Public/PublickTip") as GameObject, Vector3.zero, Quaternion.identity);
            if (tipsDialog != null)
            {
                tipsDialog.SetActive(true);
                tipsDialog.transform.SetParent(canvas.transform, false);
                // The tip text is always set; each button gets its callback when one is given.
                RectTransform[] rect = tipsDialog.GetComponentsInChildren<RectTransform>();
                foreach (RectTransform g in rect)
                {
                    if (g.name == "tip")
                    {
                        g.GetComponent<Text>().text = data;
                    }
                    if (g.name == "yesBtn" && func != null)
                    {
                        // AddListener adds to the button's click event. Each call creates a fresh
                        // instance, so each dialog's buttons only carry the callbacks passed in
                        // that call.
                        g.GetComponent<Button>().onClick.AddListener(delegate ()
                        {
                            func();
                        });
                    }
                    if (g.name == "noBtn" && closeFunc != null)
                    {
                        g.GetComponent<Button>().onClick.AddListener(delegate () {
                            closeFunc();
                        });
                    }
                }
            }

            if (isLogout)
            {
            }
        }
    }



    //关闭二级页面
    public void popSecPageDialogClose()
    {
        GameObject canvas = null;

        canvas = GameObject.Find("Second_UI");

        if (canvas != null)
        {
            // GetComponentsInChildren includes the canvas's own RectTransform, so the name check
            // keeps Second_UI itself. Any other descendant named Second_UI is also kept.
            RectTransform[] rect = canvas.GetComponentsInChildren<RectTransform>();
            foreach (RectTransform g in rect)
            {
                if (g.name != "Second_UI")
                {
                    // Destroy takes effect at the end of the frame, so destroying during the loop
                    // does not disturb the array being walked. A nested child gets its own Destroy
                    // call as well as going with its parent.
                    GameObject.Destroy(g.gameObject);
                }
            }
        }
    }

    public void popTipsDialogSec(string data)
    {
        GameObject canvas = GameObject.Find("SecPageCanvas");
        if (canvas != null)
        {
            GameObject tipsDialog = GameObject.Instantiate(ResourcesLoad.Load("Prefab/Public/TipsDialog") as GameObject, Vector3.zero, Quaternion.identity);
            if (tipsDialog != null)
            {
            }
        }
    }

    //打开loading界面
    public void OpenLoading()
    {
        GameObject canvas = null;
        if (Util.Singleton<SceneManager>.Instance.SceneTag == 4)
        {
            canvas = GameObject.Find("Game_Dialog");
        }
        else
        {
            canvas = GameObject.Find("SecPageCanvas");
        }

        if (canvas != null)
        {
            string path = "Prefab/Load/loading";
            GameObject loading = GameObject.Instantiate(ResourcesLoad.Load(path) as GameObject, Vector3.zero, Quaternion.identity);
            canvas.SetActive(true);
            loading.SetActive(true);
            loading.transform.SetParent(canvas.transform, false);
        }
        // The 5 s auto-close is scheduled even when no canvas was found. Calling CloseLoading
        // earlier leaves the timer running, and it simply finds nothing to remove.
        Sequence sequence = DOTween.Sequence();
        sequence.AppendInterval(5f).AppendCallback(delegate ()
        {
            CloseLoading();
        });

    }

    /// <summary>
    /// Set to true once a reconnect overlay is created. While it is true, startReconnectLoading
    /// adds nothing.
    /// </summary>
    public bool isStartReConnect = false;
    //进入游戏和返回主页的loading动画
    public void startReconnectLoading()
    {
        GameObject canvas = null;
        if (Util.Singleton<SceneManager>.Instance.SceneTag == 4)
        {
            canvas = GameObject.Find("Game_Dialog");
        }
        else
        {
            canvas = GameObject.Find("SecPageCanvas");
        }
        // Both a canvas and a false flag are required. The flag is only set when the overlay is
        // actually created.
        if (canvas != null && !isStartReConnect)
        {
            GameObject loading = GameObject.Instantiate(ResourcesLoad.Load("Prefab/Load/reLoading") as GameObject, Vector3.zero, Quaternion.identity);
            canvas.SetActive(true);
            loading.SetActive(true);
            loading.transform.localPosition = Vector3.zero;
            loading.transform.SetParent(canvas.transform, false);
            isStartReConnect = true;
        }
    }


    //关闭loading界面
    public void CloseLoading()
    {
        GameObject canvas = null;
        if (Util.Singleton<SceneManager>.Instance.SceneTag == 4)
        {
            canvas = GameObject.Find("Game_Dialog");
        }
        else
        {
            canvas = GameObject.Find("SecPageCanvas");
        }

        if (canvas != null)
        {
            RectTransform[] rect = canvas.GetComponentsInChildren<RectTransform>();
            if (rect != null)
            {
                foreach (RectTransform g in rect)
                {
                    // Contains is case-sensitive. The clone of Prefab/Load/loading is named
                    // "loading(Clone)" and matches, while "reLoading(Clone)" holds "Loading", not
                    // "loading", so this method leaves the reconnect overlay alone.
                    if (g.name.Contains("loading"))
                    {
                        GameObject.Destroy(g.gameObject);
                    }
                }
            }
        }
    }
    
    public void StopReConnectLoading()
    {
        GameObject canvas = null;
        if (Util.Singleton<SceneManager>.Instance.SceneTag == 4)
        {
            canvas = GameObject.Find("Game_Dialog");
        }
        else
        {
            canvas = GameObject.Find("SecPageCanvas");
        }

        if (canvas != null)
        {
            RectTransform[] rect = canvas.GetComponentsInChildren<RectTransform>();
            if (rect != null)
            {
                foreach (RectTransform g in rect)
                {
                    // Matches "reLoading(Clone)", the clone of the reconnect overlay prefab. The
                    // plain loading overlay does not match.
                    if (g.name.Contains("reLoading"))
                    {
                        GameObject.Destroy(g.gameObject);
                    }
                }
            }
        }
    }

    /// <summary>
    /// data is a '|'-separated list of entries, and each entry is '-'-separated, with the second
    /// field a number and the third the count text. For example, "a-3-50|b-1-2" builds two items
    /// showing "50" and "2". An entry with fewer than three fields, or a non-numeric second field,
    /// throws inside getItemIcon or getNumText.
    /// </summary>
    public void popReward(string data, string content, Callback func)
    {
        GameObject canvas = null;
        if (Util.Singleton<SceneManager>.Instance.SceneTag == 4)
        {
            canvas = GameObject.Find("Game_Dialog");
        }
        else
        {
            canvas = GameObject.Find("TrdPageCanvas");
        }

        if (canvas != null)
        {
            AudioManager.PlayEffectAudio("Reward", false);
            // Split always returns at least one element, so an empty data string still yields one
            // entry, "", which then fails the field rules above.
            string[] datas = data.Split('|');
            int num = datas.Length;

            canvas.SetActive(true);
            GameObject reward = GameObject.Instantiate(ResourcesLoad.Load("Prefab/Reward/reward") as GameObject, Vector3.zero, Quaternion.identity);
            if (reward != null)
            {
                reward.SetActive(true);
                reward.transform.SetParent(canvas.transform, false);
                if (func != null)
                {
                    reward.GetComponent<Button>().onClick.AddListener(delegate () { func(); });
                }
                //奖励展示部分
                if (content != string.Empty)
                {
                }
                
                // Slots are only filled when the reward prefab has a child named "content". The
                // reveal callbacks below index these slots directly.
                GameObject[] goItem=new GameObject[datas.Length];
                RectTransform[] rect =  reward.GetComponentsInChildren<RectTransform>();
                foreach (RectTransform g in rect) {
                    if (g.name == "content")
                    {
                        for (int n = 0; n < goItem.Length; n++)
                        {
                            GameObject item = GameObject.Instantiate(ResourcesLoad.Load("Prefab/Reward/reward_item") as GameObject, Vector3.zero, Quaternion.identity);
                            if (item != null) {
                                goItem[n] = item;
                                item.SetActive(true);
                                
                                item.transform.Find("icon").GetComponent<Image>().sprite = getItemIcon(datas[n]);
                                item.transform.Find("icon").GetComponent<Image>().SetNativeSize();
                                item.transform.Find("num").GetComponent<Text>().text = getNumText(datas[n]);

                                Image[] imgChildren = item.GetComponentsInChildren<Image>();
                                foreach (Image typeChildren in imgChildren)
                                {
                                    // A zero-duration fade to alpha 0 hides each item's images and
                                    // texts at once. The reveal sequence fades them back to 1
                                    // later.
                                    typeChildren.DOFade(0, 0);//透明度为0的是隐藏
                                }
                                Text[] text = item.GetComponentsInChildren<Text>();
                                foreach (Text typeChildren in text)
                                {
                                    typeChildren.DOFade(0, 0);//透明度为0的是隐藏
                                }
                                item.transform.SetParent(g.transform, false);
                            }
                        }
                    }
                }


                for (int i = 0; i < goItem.Length; i++)
                {
                    // The for-loop variable is shared by all iterations, so each callback captures
                    // its own copy. Without the copy, every callback would see goItem.Length.
                    int index = i;
                    Sequence sequence = DOTween.Sequence();
                    // Reveals are staggered by 0.2 s per item: item 0 at 0 s, item 1 at 0.2 s,
                    // item 2 at 0.4 s.
                    sequence.AppendInterval(i * 0.2f).AppendCallback(delegate ()
                    {
                        GameObject icon = GameObject.Instantiate(ResourcesLoad.Load("Prefab/Effect/Interface/get_01") as GameObject, Vector3.zero, Quaternion.identity);
                        if (icon != null)
                        {
                            goItem[index].SetActive(true);
                            Image[] imgChildren = goItem[index].GetComponentsInChildren<Image>();
                            foreach (Image typeChildren in imgChildren)
                            {
                                typeChildren.DOFade(1, 0);
                            }
                            Text[] text = goItem[index].GetComponentsInChildren<Text>();
                            foreach (Text typeChildren in text)
                            {
                                typeChildren.DOFade(1, 0);
                            }
                            icon.SetActive(true);
                            // The get_01 effect is parented under the item that is being revealed.
                            icon.transform.SetParent(goItem[index].transform,false);
                            goItem[index].AddComponent<PopRewardEff>();
                        }
                    });
                }
            }
        }
    }


    public Sprite getItemIcon(string data)
    {
        string[] types = data.Split('-');
        if (types.Length <= 0) return null;
        int type = int.Parse(types[1]);
        return null;
    }

    /// <summary>
    /// Returns the third '-' field as text. For example, "a-3-50" gives "50".
    /// </summary>
    public string getNumText(string data)
    {
        string[] fields = data.Split('-');
        return fields[2];
    }

    //webView显示
    public void showWebView(string url)
    {
        // A null or empty url returns before any canvas lookup.
        if (string.IsNullOrEmpty(url))
        {
            return;
        }
        GameObject canvas = null;
        if (Util.Singleton<SceneManager>.Instance.SceneTag == 4)
        {
            canvas = GameObject.Find("Game_Dialog");
        }
        else
        {
            canvas = GameObject.Find("SecPageCanvas");
        }

        if (canvas != null)
        {
        }
    }

    public void openUrlIos(string url)
    {
    }


    //webView关闭
    public void CloseWebView()
    {
        GameObject canvas = null;
        if (Util.Singleton<SceneManager>.Instance.SceneTag == 4)
        {
            canvas = GameObject.Find("Game_Dialog");
        }
        else
        {
            canvas = GameObject.Find("SecPageCanvas");
        }

        if (canvas != null)
        {
            RectTransform[] rect = canvas.GetComponentsInChildren<RectTransform>();
            if (rect != null)
            {
                foreach (RectTransform g in rect)
                {
                    // Removes every descendant whose name contains "WebView", using the same
                    // scene-tag canvas choice as showWebView.
                    if (g.name.Contains("WebView"))
                    {
                        GameObject.Destroy(g.gameObject);
                    }
                }
            }
        }
    }

    //加载预设
    public void OpenSecPrefab(string path)
    {
        GameObject canvas = null;

        canvas = GameObject.Find("Second_UI");
        if (canvas != null)
        {
            // The instance is created inside the callback that LoadManager.LoadPrefab invokes with
            // the loaded object, so it appears only once that callback runs. The canvas reference
            // is captured from the lookup made here.
            LoadManager.LoadPrefab(path, delegate(UnityEngine.Object obj, System.Object data)
            {
                GameObject go = GameObject.Instantiate(obj) as GameObject;

                go.transform.localRotation = Quaternion.identity;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = new Vector3(0, 0, 0);
                // Local rotation, scale and position are reset, and then the object is parented
                // with worldPositionStays set to false, so it sits at the canvas origin at unit
                // scale.
                go.transform.SetParent(canvas.transform, false);
            }, null);
        }
    }
}
