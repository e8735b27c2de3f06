/*
 * Runs the network message manager against a local echo server. The constructor starts the server,
 * points the socket address and port at it, and registers one handler, for id 1001, that collects
 * every response it is given; other ids have no handler. Login starts the connection, sends are
 * queued and drained over frames, and WaitFrames checks how many frames reached the server.
 * Dispose disposes the base first and then stops the server.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using SeekServer;
using UnityEngine;
using Xunit;

/// <summary>Job 20: socket messaging (NetworkMsgManager, LoginManager, Net.NetManager) against the echo server.</summary>
public class SocketTests : GameTest
{
    readonly SocketEchoServer m_Server = new SocketEchoServer();
    readonly List<ResponseMsgBase> m_Got = new List<ResponseMsgBase>();
    readonly NetworkMsgManager m_Net;

    public SocketTests()
    {
        m_Server.Start();
        // These must be set before any login, since login connects to these values.
        AppConst.SocketAddress = m_Server.Address;
        AppConst.SocketPort = m_Server.Port;
        m_Net = Add<NetworkMsgManager>("NetworkMsgManager", null);
        m_Net.RegParseFun(m => m_Got.Add(m), 1001);
    }

    public override void Dispose()
    {
        base.Dispose();
        m_Server.Dispose();
    }

    /// <summary>The game logs its traffic at error level; only exceptions count as faults here.</summary>
    static void AssertNoExceptions()
    {
        Assert.DoesNotContain(Host.Errors, e => e.StartsWith("Exception"));
    }

    static RequestMsgBase Socket(int id)
    {
        // Type 1 with a three-byte body; the HTTP test sends type 0 requests without a body.
        return new RequestMsgBase(id, 1, new byte[] { 1, 2, 3 });
    }

    /// <summary>Two frames: exactly one of them is even, when the queues drain.</summary>
    static void Drain()
    {
        Host.Step();
        Host.Step();
    }

    static void WaitFrames(SocketEchoServer server, int count)
    {
        // Waits up to 5 s for the frames, then 150 ms more so that any extra frame would still
        // arrive before the exact count is checked.
        SpinWait.SpinUntil(() => server.Frames >= count, 5000);
        Thread.Sleep(150);
        Assert.Equal(count, server.Frames);
    }

    [Fact]
    public void ALoginRequestReachesItsHandlerThroughTheServer()
    {
        Util.Singleton<LoginManager>.Instance.startLogin();
        m_Net.sendMsg(Socket(1001));
        // RunUntil steps frames until the handler has the reply, which comes back as a login
        // response.
        Assert.True(Host.RunUntil(() => m_Got.Count == 1));
        Assert.IsType<ResponseMsgUserLogin>(m_Got[0]);
        Assert.Equal(1001, m_Got[0].getActionId());
        Assert.Equal(1, m_Server.Frames);
        AssertNoExceptions();
    }

    [Fact]
    public void QueuesDrainNineteenPerEvenFrameAndDropUnhandledIds()
    {
        Util.Singleton<LoginManager>.Instance.startLogin();
        for (int i = 0; i < 25; i++)
        {
            m_Net.recMsg(1001, new byte[0]);
            m_Net.sendMsg(Socket(7));
        }
        m_Net.recMsg(2002, new byte[0]);
        // After 25 receives and 25 sends, the first even frame handles 19 of each and the next
        // handles the other 6.
        Drain();
        Assert.Equal(19, m_Got.Count);
        WaitFrames(m_Server, 19);
        Drain();
        Assert.Equal(25, m_Got.Count);
        WaitFrames(m_Server, 25);
        Host.Run(0.2f);
        // The 2002 message has no handler and is dropped, so the count stays at 25.
        Assert.Equal(25, m_Got.Count);

        int beats = 0;
        m_Net.RegParseFun(m => beats++, 110);
        ResponseMsgBase beat = new ResponseMsgBase();
        beat.setActionId(110);
        m_Net.DistributedResponse(beat);
        m_Net.DetachParseFun(1001);
        m_Net.recMsg(1001, new byte[0]);
        Drain();
        // The 110 handler is not called here, and after DetachParseFun the 1001 handler no longer
        // receives.
        Assert.Equal(0, beats);
        Assert.Equal(25, m_Got.Count);
        AssertNoExceptions();
    }

    [Fact]
    public void HttpMessagesLeaveWithOrWithoutAConnectionAndStartLoginEmptiesTheQueues()
    {
        m_Net.sendMsg(new RequestMsgBase(5, 0, null));
        m_Net.sendMsg(Socket(1001));
        Drain();
        Host.Run(0.2f);
        Assert.Contains("Error: SendMessage without a connection : 5", Host.Errors);
        // Without a connection, the type 0 request logs an error and the socket request reaches no
        // server.
        Assert.Equal(0, m_Server.Frames);

        Util.Singleton<LoginManager>.Instance.startLoginWeChat("code");
        Assert.True(Host.RunUntil(() => m_Got.Count == 1));
        m_Net.sendMsg(new RequestMsgBase(1001, 0, null));
        Assert.True(Host.RunUntil(() => m_Got.Count == 2));

        m_Net.sendMsg(Socket(1001));
        Util.Singleton<LoginManager>.Instance.startLogin();
        Host.Run(0.2f);
        Thread.Sleep(150);
        Host.Run(0.2f);
        Assert.Equal(2, m_Server.Frames);
        Assert.True(Net.NetManager.Instance.IsConnected());

        m_Server.Dispose();
        // With the server gone, login fails to connect and logs a connect error.
        Util.Singleton<LoginManager>.Instance.startLogin();
        Assert.False(Net.NetManager.Instance.IsConnected());
        Assert.StartsWith("Error: SendConnect error", Host.Errors.Last());
        AssertNoExceptions();
    }

    [Fact]
    public void HeartbeatCountsAndAnExhaustedLifeReconnectsThenGivesUp()
    {
        Util.Singleton<LoginManager>.Instance.startLogin();
        m_Net.m_sceneInd = 1;
        // 9.1 s in 0.25 s frames gives 5 heartbeat counts and send index 3, with no reconnect.
        Host.Run(9.1f, 0.25f);
        Assert.Equal(5, m_Net.m_HeartCount);
        Assert.Equal(3, m_Net.m_HeartSendIndex);
        Assert.False(m_Net.m_IsReconnect);

        using (SocketEchoServer other = new SocketEchoServer())
        {
            other.Start();
            AppConst.SocketPort = other.Port;
            // A life count of 0 triggers a reconnect, to the port that now points at the second
            // server.
            m_Net.m_LiftNum = 0;
            Host.Run(1f, 0.25f);
            Assert.True(m_Net.m_IsReconnect);
            m_Net.sendMsg(Socket(1001));
            Assert.True(Host.RunUntil(() => m_Got.Count == 1));
            Assert.Equal(1, other.Frames);

            Host.Run(20f, 0.25f);
            Assert.True(Net.NetManager.Instance.m_isBackLogin);
            // After 20 s the manager has set the back-login flag with a reconnect time of 20;
            // Reset clears the flag and restores the life count to 5.
            Assert.Equal(20, m_Net.m_ReconnectTime);
            m_Net.Reset();
            Assert.False(Net.NetManager.Instance.m_isBackLogin);
            Assert.Equal(5, m_Net.m_LiftNum);

            m_Net.m_isLogout = true;
            m_Net.m_LiftNum = 0;
            // After logout, an exhausted life count starts no reconnect.
            Host.Run(2f, 0.25f);
            Assert.False(m_Net.m_IsReconnect);
        }
        AssertNoExceptions();
    }
}
