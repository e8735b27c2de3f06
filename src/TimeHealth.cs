/*
 * Regenerates health over time against server time. CheckData reloads saved data and, when online,
 * asks HealthTimeControl for the time; TimeLoginCompare credits one point per 300 seconds since
 * the saved start, up to LOCAL_KEY_HEALTH_UP, and starts a countdown for the partial interval.
 * Update runs that countdown, adds a point when it runs out and restarts it while health is below
 * the cap. Resuming the app and HallViews.ReStart both call CheckData again.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[XLua.Hotfix]
public class TimeHealth : MonoBehaviour
{
    int hour;
    int minute;
    int second;
    int millisecond;
    public Transform m_HealthText;
    /// <summary>
    /// Seconds left in the current countdown; a negative value means the countdown has run out and
    /// Update must settle it.
    /// </summary>
    private float timeSpend = -1;
    private bool m_timeIsReduce;
    /// <summary>
    /// Seconds needed for one health point.
    /// </summary>
    private long m_time = 300L;
    private Text text_timeSpend;
    private long m_second;
    public bool PlayingGame;
    /// <summary>
    /// Until this is true, Update only shows the health count; CheckData clears it when offline and
    /// TimeLoginCompare sets it when it starts a countdown.
    /// </summary>
    public bool isHttpTime;

    private static TimeHealth myInstance;
    public static TimeHealth Instance
    {
        get
        {
            if (myInstance == null)
            {
                myInstance = FindObjectOfType(typeof(TimeHealth)) as TimeHealth;
            }
            return myInstance;
        }
    }

    void Awake()
    {
    }

    public void CheckData(int type)
    {
        //开启体力时间
        ControlsBase<HealthTimeControl>.Instance.Init();
        text_timeSpend = GetComponent<Text>();
        m_HealthText.localPosition = new Vector3(0, 0, 0);
        gameObject.GetComponent<Text>().text = "";

        Util.Singleton<SaveDataManager>.Instance.ReadPoropData();

        // When offline, no time is requested and the countdown stops.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            ControlsBase<HealthTimeControl>.Instance.HttpGetTime(type);
        } else
        {
            isHttpTime = false;
        }
    }

    public void TimeLoginCompare(long time)
    {

        // At or above the cap only the count is shown; the start time is left as it is.
        int healthNum = ControlsBase<UserBaseInfoControl>.Instance.getHealthNum();

        MyDebug.Log("healthNum:" + healthNum);
        m_HealthText.GetComponent<Text>().text = ControlsBase<UserBaseInfoControl>.Instance.getHealthNum().ToString();
        if (ControlsBase<UserBaseInfoControl>.Instance.getHealthNum() < LocalDataDefine.LOCAL_KEY_HEALTH_UP)
        {
            m_second = time;
            MyDebug.Log("m_second:" + m_second);
            long m_localSecond = ControlsBase<HealthTimeControl>.Instance.getStarTime();
            MyDebug.Log("m_localSecond:" + m_localSecond);
            // A saved start of 0 is treated as now, so the gap is 0 and no health is added.
            if (m_localSecond == 0)
            {
                m_localSecond = m_second;
            }
            long m_sup = m_second - m_localSecond;
            MyDebug.Log("m_sup:" + m_sup);
            // A negative gap (the server behind the saved start) credits nothing and only moves the
            // start.
            if (m_sup >= 0)
            {
                // With a cap of 5 and health 3, full health needs 600 seconds; a gap of 700 leaves
                // 100, so health is set to the cap.
                long leftover = m_sup - ((LocalDataDefine.LOCAL_KEY_HEALTH_UP - ControlsBase<UserBaseInfoControl>.Instance.getHealthNum()) * m_time);
                MyDebug.Log("leftover:" + leftover);
                if (leftover >= 0)
                {
                    ControlsBase<UserBaseInfoControl>.Instance.setHealthNum(LocalDataDefine.LOCAL_KEY_HEALTH_UP);
                    m_HealthText.GetComponent<Text>().text = ControlsBase<UserBaseInfoControl>.Instance.getHealthNum().ToString();
                    ControlsBase<HealthTimeControl>.Instance.setStartTime(m_second);
                    // Full health ends a running interval: Update clears its countdown and adds nothing.
                    timeSpend = -1;
                    m_timeIsReduce = false;
                    MyDebug.Log("我设置啦啊");
                }
                else
                {
                    // A gap of 450 gives 1 whole interval (one point), 150 seconds into the next,
                    // so timeS = 150 remain and the start moves to time - 150.
                    double intervals = Math.Floor((double)m_sup / m_time);
                    MyDebug.Log("intervals:" + intervals);
                    ControlsBase<UserBaseInfoControl>.Instance.AddHealth(Convert.ToInt32(intervals));
                    m_HealthText.GetComponent<Text>().text = ControlsBase<UserBaseInfoControl>.Instance.getHealthNum().ToString();
                    long timeS = Convert.ToInt64(m_time - (m_sup - intervals * m_time));
                    MyDebug.Log("timeS:" + timeS);
                    MyDebug.Log("m_second1" + time);
                    long saveTime = time - (m_time - timeS);

                    //2017-09-23  加入持久化
                    Util.Singleton<LocalDataManager>.Instance.setStringValue(LocalDataDefine.LOCAL_KEY_TIME, saveTime.ToString());
                    ControlsBase<HealthTimeControl>.Instance.setStartTime(saveTime);
                    MyDebug.Log("sava1:" + saveTime);
                    // The remainder lies in 0..299 here, so timeS falls in 1..300.
                    if (timeS > 0)
                    {
                        timeSpend = timeS;
                        isHttpTime = true;
                        m_HealthText.localPosition = new Vector3(7, 11, 0);
                        m_timeIsReduce = true;
                        ControlsBase<HealthTimeControl>.Instance.setIsReduce(m_timeIsReduce);
                    }
                }
            }
            else
            {
                //2017-09-23  加入持久化
                Util.Singleton<LocalDataManager>.Instance.setStringValue(LocalDataDefine.LOCAL_KEY_TIME, time.ToString());
                ControlsBase<HealthTimeControl>.Instance.setStartTime(time);
            }
        }
    }


    // Update is called once per frame
    void Update()
    {
        // The count is redrawn every frame, even when no timer is running.
        m_HealthText.GetComponent<Text>().text = ControlsBase<UserBaseInfoControl>.Instance.getHealthNum().ToString();
        if (!isHttpTime)
        {
            return;
        }
        // A countdown that was running awards one point; then a new 300-second countdown starts
        // and fresh server time is requested while still below the cap, otherwise the timer text
        // is cleared.
        if (timeSpend < 0)
        {
            if (m_timeIsReduce)
            {
                ControlsBase<UserBaseInfoControl>.Instance.AddHealth(1);
            }

            if (ControlsBase<UserBaseInfoControl>.Instance.getHealthNum() < LocalDataDefine.LOCAL_KEY_HEALTH_UP)
            {
                m_HealthText.localPosition = new Vector3(7, 11, 0);
                timeSpend = m_time;
                m_timeIsReduce = true;
                ControlsBase<HealthTimeControl>.Instance.HttpGetTime(2);
            }
            else
            {
                m_HealthText.localPosition = new Vector3(0, 0, 0);
                gameObject.GetComponent<Text>().text = "";
                m_timeIsReduce = false;
            }

            ControlsBase<HealthTimeControl>.Instance.setIsReduce(m_timeIsReduce);
        }
        else
        {
            // The countdown keeps running during play, but its text is hidden while PlayingGame is
            // true.
            timeSpend -= Time.deltaTime;
            if (text_timeSpend != null)
            {
                if (PlayingGame)
                {
                    text_timeSpend.text = "";
                    m_HealthText.localPosition = new Vector3(0, 0, 0);
                }
                else
                {
                    text_timeSpend.text = TimeUtil.GetSecondStr((long)timeSpend);
                }
            }
        }
    }

    /// <summary>
    /// On resume (pauseStatus false), CheckData recomputes health for the time spent away.
    /// </summary>
    void OnApplicationPause(Boolean pauseStatus)
    {
        Debug.Log("我再一次被调用了OnApplicationPause:" + pauseStatus);
        if (!pauseStatus)
        {
            Instance.CheckData(1);
        }
    }
}
