/*
 * Keeps the health timer's start time, stored in memory and in local storage, and fetches server
 * time over HTTP to act on. Init must run first because it creates the model that every getter and
 * setter uses. HttpGetTime records a request type in m_TimeType, and OnRequestFinished reads it
 * later to decide whether the server time goes to TimeHealth for a login compare, becomes the new
 * start time, or both. The event listener methods attach and detach the same handlers on
 * EventsMgr.
 */
using UnityEngine;
using System;
using System.Text;
using LitJson;
using BestHTTP;
using Engine;
using XLua;

[Hotfix]
public class HealthTimeControl : ControlsBase<HealthTimeControl>
{
    
    private HealthTimeModels m_HealthTimeModels;
    private bool m_IsInit = false;
    /// <summary>
    /// Request type shared between HttpGetTime and its reply handler: 1 compares at login, 2 stores
    /// the start time, 3 stores it and then requests again with type 1. Only the latest value is
    /// kept, so a second call made before a reply arrives changes how that first reply is handled.
    /// </summary>
    private int m_TimeType = 0;
    public void Init()
    {
        if (!m_IsInit)
        {
            m_IsInit = true;
            m_HealthTimeModels = new HealthTimeModels();
            try
            {
                // The stored start time is read as a string. When nothing is stored, the default
                // is the current timestamp, so a first run starts counting from now.
                string local_time_stamp = Util.Singleton<LocalDataManager>.Instance.getStringValue(LocalDataDefine.LOCAL_KEY_TIME,TimeUtil.GetTimeStamp().ToString());
                MyDebug.Log(local_time_stamp);
                m_HealthTimeModels.StartTime = Int64.Parse(local_time_stamp);
            }
            catch (Exception)
            {
                // A value that cannot be parsed sets the start time to 0 and is then rethrown.
                // m_IsInit is already true, so a later Init call will not retry.
                m_HealthTimeModels.StartTime = 0;
                throw;
            }
        }
    }


    /// <summary>
    /// RemoveEventListener detaches the same method groups. Delegates built from the same method on
    /// the same instance compare equal, so the detach matches these attachments.
    /// </summary>
    public void InitEventListener()
    {
        EventsMgr.Instance.AttachEvent(SEEK_EVENT_TYPE.TIME_LOGIN.ToString(), TimeLogin);
        EventsMgr.Instance.AttachEvent(SEEK_EVENT_TYPE.TIME_START.ToString(), TimeStart);
    }

    public void RemoveEventListener()
    {
        EventsMgr.Instance.DetachEvent(SEEK_EVENT_TYPE.TIME_LOGIN.ToString(), TimeLogin);
        EventsMgr.Instance.DetachEvent(SEEK_EVENT_TYPE.TIME_START.ToString(), TimeStart);
    }

    public void TimeStart(object data)
    {
        Debug.Log("TimeStart Test");
    }

    public void TimeLogin(object data)
    {
    }

    //请求后台的时间
    public void HttpGetTime(int type)
    {
        m_TimeType = type;
        // Posts to AppConst.CheckUpdate_Url. The reply arrives in OnRequestFinished, which reads
        // m_TimeType at that point.
        HTTPRequest request = new HTTPRequest(new Uri(AppConst.CheckUpdate_Url), HTTPMethods.Post, OnRequestFinished);
        HttpClient.HttpRequestHead heartBeat = new HttpClient.HttpRequestHead();
        heartBeat.cmd = "3001";
        heartBeat.versionCode = AppInit.m_data.fish_version;
        heartBeat.channelId = AppConst.channel_id;
        heartBeat.machineCode = SystemInfo.deviceUniqueIdentifier;
        heartBeat.appKey = AppConst.appKey;
        // The sign is an MD5 of the request fields written as key=value pairs joined by '&' in key
        // order, followed by a constant suffix and upper-cased. The server can only check it if
        // these fields match the ones sent in the body.
        heartBeat.sign = SystemManager.EncryptByMD5("appKey=" + AppConst.appKey + "&"
                                            + "channelId=" + AppConst.channel_id + "&"
                                            + "cmd=" + 3001 + "&"
                                            + "machineCode=" + SystemInfo.deviceUniqueIdentifier + "&"
                                            + "versionCode=" + AppInit.m_data.fish_version
                                            + "YOUR_SIGN_SECRET").ToUpper();
        request.RawData = Encoding.UTF8.GetBytes(JsonUtility.ToJson(heartBeat));
        request.SetHeader("Content-Type", "application/json");
        request.Send();   
    }

    //解析数据回包
    private void OnRequestFinished(HTTPRequest request, HTTPResponse response)
    {
        // No reply (a failed connection) changes nothing.
        if (response == null)
        {
            return;
        }
        try
        {
            // The body goes through TextUtil.DataToData before JSON parsing. Only replies whose
            // cmd is 3001 have any effect.
            HttpResponseTime responseTime = JsonUtility.FromJson<HttpResponseTime>(TextUtil.DataToData(response.DataAsText));
            if(responseTime.cmd == 3001)
            {
                if(m_TimeType == 1)
                {
                    TimeHealth.Instance.TimeLoginCompare(Int64.Parse(responseTime.time));
                }
                else if(m_TimeType == 2)
                {
                    setStartTime(Int64.Parse(responseTime.time));
                }
                else if(m_TimeType == 3)
                {
                    setStartTime(Int64.Parse(responseTime.time));
                    // Type 3 stores the server time first and then sends a type 1 request, so the
                    // login compare runs after the new start time is saved.
                    HealthTimeControl.Instance.HttpGetTime(1);
                }
            }
        }
        catch (System.Exception)
        {
            
            // Parse failures, such as a non-numeric time, propagate out of the HTTP callback
            // instead of being absorbed.
            throw;
        }
    }


    public void setStartTime(long time)
    {
        // Writes both the in-memory model and local storage under LOCAL_KEY_TIME, so the next Init
        // reads this value back.
        m_HealthTimeModels.StartTime = time;
        Util.Singleton<LocalDataManager>.Instance.setStringValue(LocalDataDefine.LOCAL_KEY_TIME, time.ToString());
    }

    public long getStarTime()
    {
        return m_HealthTimeModels.StartTime;
    }

    public void setIsReduce(bool isOn)
    {
        m_HealthTimeModels.IsReduce = isOn;
    }

    public bool getIsReduce()
    {
        return m_HealthTimeModels.IsReduce;
    }




    //请求后台的数据 HttpGetTime 返回的结构
    class HttpResponseTime
    {
        public int cmd;
        /// <summary>
        /// Sent as a string and turned into a number with Int64.Parse in the reply handler.
        /// </summary>
        public string time;
    }



}
