/*
 * Scene-wide network hub, found by FindObjectOfType. Outgoing requests go into an HTTP queue or a
 * socket queue, and incoming responses into a receive queue. On every even frame Update drains
 * each queue, up to 19 items per pass, and dispatches each response by action id to the handler
 * registered for it. A heartbeat scheduled with InvokeRepeating counts ticks, numbers outgoing
 * beats, tracks a life count and starts a reconnect when that count runs out. Reset restores the
 * heartbeat state, and clear empties all queues.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class NetworkMsgManager : MonoBehaviour
{
    /// <summary>
    /// 解析响应协议
    /// </summary>
    /// <param name="msgBase"></param>
    [HideInInspector]
    public delegate void ParseCommand(ResponseMsgBase msgBase);
    /// <summary>
    /// One handler per action id; registering again for the same id replaces the earlier handler.
    /// </summary>
    private Dictionary<int, ParseCommand> m_parser = new Dictionary<int, ParseCommand>();//key:actionid value:parsecommand

    //需要发送的协议队列
    private List<RequestMsgBase> m_listSedMsg = new List<RequestMsgBase>();
    //http协议队列
    private List<RequestMsgBase> m_listHttpSedMsg = new List<RequestMsgBase>();
    //需要接受协议的队列
    private List<ResponseMsgBase> m_listRecMsg = new List<ResponseMsgBase>();

    //当前房间ID 用于断网重连后 获取房间信息
    public int  m_sceneInd = 0;
    //是否是被动登出
    public bool m_isLogout = false;

    //心跳
    public long m_HeartCount = 0;
    //心跳生命值
    public int m_LiftNumMax = 5;
    /// <summary>
    /// Heartbeat life count: HeartRec raises it up to m_LiftNumMax, and HeartLoop reconnects once
    /// it is zero or below.
    /// </summary>
    public int m_LiftNum = 5;
    //是否重新
    public bool m_IsReconnect = false;
    /// <summary>
    /// Counts heartbeat ticks spent reconnecting; on reaching m_ReconnectTimeMax (20) it is clamped
    /// there and NetManager's back-login flag is set.
    /// </summary>
    public long m_ReconnectTime = 0;
    public long m_ReconnectTimeMax = 20;
    //在心跳中“等待服务器返回心跳”
    public long m_HeartSendIndex = 0;

    //附加心跳间隔
    public int m_HeartLoopDis = 1;

    //单例
    private static NetworkMsgManager myInstance;
    /// <summary>
    /// Searches the scene only while nothing is cached and returns null if no such component
    /// exists; OnDestroy clears the cache so the next access searches again.
    /// </summary>
    public static NetworkMsgManager Instance
    {
        get
        {
            if (myInstance == null)
                myInstance = UnityEngine.Object.FindObjectOfType(typeof(NetworkMsgManager)) as NetworkMsgManager;
            return myInstance;
        }
    }


    void Awake()
    {
        // The first beat comes after 5 s, then one every m_HeartLoopDis seconds. The interval is
        // read once here, and the method is named by string, so renaming HeartLoop stops the
        // schedule.
        InvokeRepeating("HeartLoop", 5, m_HeartLoopDis);
    }

    private void checkInit()
    {
        // Init runs before SendConnect, so the connection is requested only after NetManager is
        // set up.
        Net.NetManager.Instance.Init();
        Net.NetManager.Instance.SendConnect();
    }

    // Use this for initialization
    void Start()
    {

    }

    void OnDisable()
    {
        UnityEngine.Debug.LogError("NetworkMsgManager OnDisable:");
    }

    void OnEnable()
    {
        UnityEngine.Debug.LogError("NetworkMsgManager OnEnabled:");
    }

    void OnDestroy()
    {
        Net.NetManager.Instance.OnRemove();
        // Lets a later Instance access find a newly created manager rather than keep this
        // destroyed one.
        myInstance = null;
    }

    // Update is called once per frame
    void Update()
    {
        // The net timer runs every frame, but the queues below are handled only on even frame
        // counts.
        Net.NetManager.Instance.OnUpdate();//update timer
        if (Time.frameCount % 2 != 0)
        {
            return;
        }

        int i = 0;
        while (m_listRecMsg.Count > 0)
        {

            i++;
            // The counter rises before the check, so a pass handles at most 19 items: with 25
            // queued, 19 go now and 6 on the next even frame.
            if (i >= 20)
            {
                break;
            }

            try
            {
                if (m_listRecMsg[0] != null)
                {
                    DistributedResponse(m_listRecMsg[0]);
                }
                else
                {
                    UnityEngine.Debug.LogError("DistributedResponse null");
                }
            }
            catch (System.Exception e)
            {
                UnityEngine.Debug.LogError("DistributedResponse error" + m_listRecMsg[0].getActionId());
            }
            // The head is removed whether it was handled, was null or threw, so a failing message
            // is dropped rather than retried.
            m_listRecMsg.RemoveAt(0);
        }

        i = 0;
        // Socket messages are sent only while connected, and otherwise wait. The HTTP queue drains
        // either way, with its own budget of 19.
        if (Net.NetManager.Instance.IsConnected())
        {
            while (m_listSedMsg.Count > 0)
            {
                i++;
                if (i >= 20)
                {
                    break;
                }

                try
                {
                    if (m_listSedMsg[0] != null)
                    {
                        ParseRequest(m_listSedMsg[0]);

                    }
                    else
                    {
                        UnityEngine.Debug.LogError("ParseRequest null");
                    }

                }
                catch (System.Exception e)
                {
                    UnityEngine.Debug.LogError("ParseRequest error" + m_listSedMsg[0].getActionId());
                }
                m_listSedMsg.RemoveAt(0);
            }
        }
        // The HTTP queue gets its own fresh count of 19.
        i = 0;
        while (m_listHttpSedMsg.Count > 0)
        {
            i++;
            if (i >= 20)
            {
                break;
            }

            try
            {
                if (m_listHttpSedMsg[0] != null)
                {
                    ParseRequest(m_listHttpSedMsg[0]);

                }
                else
                {
                    UnityEngine.Debug.LogError("ParseRequest null");
                }

            }
            catch (System.Exception e)
            {
                UnityEngine.Debug.LogError("ParseRequest error" + m_listHttpSedMsg[0].getActionId());
            }
            m_listHttpSedMsg.RemoveAt(0);
        }



    }

    /// <summary>
    /// Drops every pending message in both directions, including responses not yet dispatched.
    /// </summary>
    public void clear()
    {
        m_listRecMsg.Clear();
        m_listSedMsg.Clear();
        m_listHttpSedMsg.Clear();
    }

    public void DistributedResponse(ResponseMsgBase msgBase)
    {
        // Action id 110 is the heartbeat and never reaches a handler; ids with no handler, or with
        // a null one, are ignored.
        int actionId = msgBase.getActionId();
        //心跳
        if (actionId == 110)
        {
            return;
        }
        if (m_parser.ContainsKey(actionId))
        {
            ParseCommand func = m_parser[actionId];
            if (func != null)
            {
                func(msgBase);
            }
        }

        return;
    }

    //act
    public void ParseRequest(RequestMsgBase msgBase)
    {
        // Both send queues go through the same NetManager.SendMessage; a null request is skipped.
        if (msgBase != null)
        {
            Net.NetManager.Instance.SendMessage(msgBase);
        }
    }

    /// <summary>
    /// 处理接受到的数据
    /// </summary>
    /// <param name="actionId"></param>
    /// <param name="proto"></param>
    public void recMsg(int actionId, object proto)
    {
        UnityEngine.Debug.LogError("recMsg:" + actionId);
        ResponseMsgBase msgBase = null;

        // Only action 1001 becomes a response object, a login response; any other id returns
        // without queuing anything.
        switch (actionId)
        {
            case 1001:

                msgBase = new ResponseMsgUserLogin();
                msgBase.setData(proto);
                break;
            default:
                return;
        }
        msgBase.setActionId(actionId);
        // Queued rather than handled at once, so the handler runs on a later even-frame Update.
        m_listRecMsg.Add(msgBase);

        return;
    }

    public void sendMsg(RequestMsgBase requestBase)
    {
        UnityEngine.Debug.LogError("sendMsg:" + requestBase.getActionId());
        // Type 0 goes to the HTTP queue and any other type to the socket queue, which waits while
        // disconnected.
        if(requestBase.getType() == 0)
        {
            m_listHttpSedMsg.Add(requestBase);
        }
        else
        {
            m_listSedMsg.Add(requestBase);
        }
    }

    public bool RegParseFun(ParseCommand parse_fun, int actionId)
    {

        if (m_parser.ContainsKey(actionId))
        {
            m_parser.Remove(actionId);
        }

        // A null handler is accepted and stored, then skipped at dispatch; the method returns true
        // in every case.
        m_parser[actionId] = parse_fun;
        return true;
    }

    public void DetachParseFun(int actionId)
    {
        // An id with no handler is a no-op.
        if (m_parser.ContainsKey(actionId))
        {
            m_parser[actionId] = null;
            m_parser.Remove(actionId);
        }
    }

    //逻辑

    private bool canReconnect()
    {
        bool ret = false;
        // Reconnecting is allowed only inside a scene, with a nonzero index, and only when the
        // logout was not a passive one.
        if (m_sceneInd != 0 && !m_isLogout)
        {
            ret = true;
        }

        return ret;
    }

    public void ReConnect()
    {
        if (!canReconnect())
        {
            return;
        }

        if (m_IsReconnect)
        {
            return;
        }
        // Queues are emptied before reconnecting so that stale messages are not sent on the new
        // link; m_IsReconnect then blocks further calls until Reset.
        clear();
        Net.NetManager.Instance.ReConnect();
        m_IsReconnect = true;

    }

    public void Reset()
    {
        // Restores the heartbeat and reconnect state; the life count goes back to 5 and the beat
        // numbering to 0.
        Net.NetManager.Instance.m_isBackLogin = false;
        m_LiftNum = 5;
        m_HeartCount = 0;
        m_HeartSendIndex = 0;
        m_IsReconnect = false;
        m_ReconnectTime = 0;
    }

    public void ConnectTimeOut()
    {
        try
        {
            // A disconnect is reported when the link is down, and also when checking the link
            // throws.
            if (!Net.NetManager.Instance.IsConnected())
            {
                Net.NetManager.Instance.OnDisConnect();
            }

        }
        catch (System.Exception e)
        {
            Net.NetManager.Instance.OnDisConnect();
        }
    }
    public void startLogin()
    {
        // Pending messages are cleared before connecting, so nothing queued earlier is sent on the
        // new login.
        clear();
        checkInit();
    }
    public void startLoginWeChat(string code)
    {
        checkInit();
    }
    private void sendHeart()
    {
        // Only advances the beat number that HeartRec later matches against.
        m_HeartSendIndex++;
    }

    //心跳

    private void HeartLoop()
    {
        // The heartbeat runs only while m_sceneInd is 1; any other value makes each tick a no-op.
        if (m_sceneInd == 1)
        {

            if (m_IsReconnect)
            {
                m_ReconnectTime++;
                if (m_ReconnectTime >= m_ReconnectTimeMax)
                {
                    m_ReconnectTime = m_ReconnectTimeMax;
                    Net.NetManager.Instance.m_isBackLogin = true;
                }
            }

            // A beat goes out on every second tick: counts 0, 2, 4 send, so with a 1 s interval
            // that is one beat every 2 s.
            if (m_HeartCount % 2 == 0)
            {
                sendHeart();
            }

            m_HeartCount++;

            // Runs only when neither a back-login nor a reconnect is already under way.
            if (m_LiftNum <= 0 && !Net.NetManager.Instance.m_isBackLogin && !m_IsReconnect)
            {
                ReConnect();
            }
        }
    }

    //collback

    private void HeartRec(long index)
    {
        // Only a reply to the latest beat counts: with beat 7 sent, a reply for 6 leaves the life
        // count unchanged.
        if (m_HeartSendIndex == index)
        {
            m_LiftNum++;
            if (m_LiftNum > m_LiftNumMax)
            {
                m_LiftNum = m_LiftNumMax;
            }
        }
    }
}
