/*
 * Entry point for login: both start methods pass straight through to the NetworkMsgManager
 * instance, and m_IsUserLogout holds whether the user logged out.
 */
using UnityEngine;



public class LoginManager : Util.Singleton<LoginManager>
{


    public bool m_IsUserLogout = false;

    protected override void Init()
    {
        test();
    }

    /// <summary>
    /// 注册解析函数
    /// </summary>
    public void RegParseFun()
    {
       

    }


    /// <summary>
    /// 解析函数取消注册
    /// </summary>
    public void DetachParseFun()
    {

    }


    /// <summary>
    /// 开始处理消息
    /// </summary>
    /// <param name="msgBase"></param>
    public void HandleLogin(ResponseMsgBase msgBase)
    {
        int actionId = msgBase.getActionId();

    }


    /// <summary>
    /// 正常链接
    /// </summary>
    public void startLogin()
    {
        NetworkMsgManager.Instance.startLogin();
    }

    /// <summary>
    /// Unlike startLogin on the network side, this path does not clear the queued messages before
    /// connecting.
    /// </summary>
    public void startLoginWeChat(string code)
    {
        NetworkMsgManager.Instance.startLoginWeChat(code);
    }

    public void Send_GetHallInfo()
    {
    }

    void test()
    {
    }
}
