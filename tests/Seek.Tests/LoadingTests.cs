/*
 * Drives the loading scene against a local GameServer. Each launch builds UpdateViews and the
 * PublickTip pop-up prefab, then steps frames until SeekHall loads or a dialog appears under
 * Second_UI. The tests cover the version check, unpacking of the bundles listed in the
 * AssetbundlesWindow manifest, stop, error and store replies, downloads of a newer version, and
 * the login retry and give-up. Relaunch(server) starts a new run against the same server, so state
 * saved by an earlier launch can be checked. Silent holds requests open so a test decides when a
 * reply arrives.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using SeekServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LoadingTests : GameTest
{
    GameServer Serve()
    {
        // The server is started, FilesRoot is set and the update URL points at it, so the next
        // Launch checks against it. The caller disposes it.
        GameServer server = new GameServer();
        server.Start();
        server.FilesRoot = Path.Combine(Folder, "Server");
        AppConst.CheckUpdate_Url = server.Url;
        return server;
    }

    /// <summary>A second launch of the program, still talking to server.</summary>
    static void Relaunch(GameServer server)
    {
        // The update URL is set again after Relaunch, so the new run still reaches server whatever
        // Relaunch leaves in it.
        Relaunch();
        AppConst.CheckUpdate_Url = server.Url;
    }

    /// <summary>The loading scene: UpdateViews with its bar and labels, the Second_UI canvas and the tip prefab.</summary>
    static UpdateViews Launch()
    {
        // Dialog needs Second_UI to exist. PublickTip needs tip, yesBtn and noBtn children, which
        // Dialog and Press read.
        Node("Second_UI", null);
        GameObject tip = Host.Prefab("Prefab/Public/PublickTip");
        Node("tip", tip.transform, typeof(Text));
        Node("yesBtn", tip.transform, typeof(Button));
        Node("noBtn", tip.transform, typeof(Button));
        UpdateViews view = Add<UpdateViews>("Loading", null);
        view.m_Sprite_Progress = Add<Image>("Bar", view.transform);
        view.m_Label_Progress = Add<Text>("Percent", view.transform);
        view.m_Label_Jind = Add<Text>("State", view.transform);
        return view;
    }

    static Transform Dialog()
    {
        // Returns null when either the canvas or the dialog is missing, and RunUntil conditions
        // poll for that.
        GameObject canvas = GameObject.Find("Second_UI");
        return canvas == null ? null : canvas.transform.Find("PublickTip(Clone)");
    }

    static void Press(string button)
    {
        // Throws if no dialog is open, so call it only once Dialog() is non-null.
        Dialog().Find(button).GetComponent<Button>().onClick.Invoke();
    }

    static void Write(string path, string text)
    {
        // Missing parent folders are created first, so nested paths such as sub/lua.bundle can be
        // written.
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, text);
    }

    [Fact]
    public void LoadingScreenChecksTheVersionLogsInAndOpensTheHall()
    {
        using (GameServer server = Serve())
        {
            // LatestVersion 0.0 equals the version the app keeps afterwards, so no update dialog
            // appears.
            server.LatestVersion = "0.0";
            server.Recommend = 3;
            UpdateViews view = Launch();
            Host.Step();
            Assert.Equal("Loading...", view.m_Label_Jind.text);

            Assert.True(Host.RunUntil(() => Host.LoadedScenes.Count > 0));
            Host.Step();
            Assert.Equal("0.0", AppInit.m_data.fish_version);
            // A plain launch sends two requests to the server.
            Assert.Equal(2, server.Requests);
            Assert.Equal(2, User.getRecommend());
            Assert.Equal(Enumerable.Range(1, 7), User.getLikeInfo().Select(l => l.id));
            // The likes are stored in PlayerPrefs as JSON, which includes theme 7.
            Assert.Contains("\"id\":7", PlayerPrefs.GetString(LocalDataDefine.LOCAL_KEY_GOOD));
            Assert.True(Util.Singleton<LoadResManager>.Instance.m_bComplete);
            Assert.Equal("Theme 1", User.getLanguageStr(101));
            Assert.Equal(new[] { "SeekHall" }, Host.LoadedScenes);
            Assert.Equal("SeekHall", Host.ActiveScene);
            AssertNoErrors();
        }
    }

    [Fact]
    public void BundledResourcesAreUnpackedOnceWithTheBarCountingThem()
    {
        // The manifest lists three entries but only two files exist. missing.bundle gives exactly
        // one error, and the bar moves in thirds.
        string package = Path.Combine(Host.StreamingAssetsPath, "AssetbundlesWindow");
        Write(Path.Combine(package, "AssetbundlesWindow"), "ui.bundle\nsub/lua.bundle\nmissing.bundle\n");
        Write(Path.Combine(package, "ui.bundle"), "Prefab/Shop");
        Write(Path.Combine(package, "sub/lua.bundle"), "Lua/main");
        using (GameServer server = Serve())
        {
            server.LatestVersion = "0.0";
            UpdateViews view = Launch();
            List<float> fills = new List<float>();
            // The bar is sampled every frame until the first server request, which catches 1/3 and
            // 2/3 while the files are copied.
            Assert.True(Host.RunUntil(() => { fills.Add(view.m_Sprite_Progress.fillAmount); return server.Requests > 0; }));
            Assert.Contains(1f / 3, fills);
            Assert.Contains(2f / 3, fills);

            // Files keep their relative paths under persistentDataPath, and the manifest is copied
            // too. data.txt then holds fish_isfirst false.
            string copy = Application.persistentDataPath;
            Assert.Equal("Prefab/Shop", File.ReadAllText(Path.Combine(copy, "ui.bundle")));
            Assert.Equal("Lua/main", File.ReadAllText(Path.Combine(copy, "sub/lua.bundle")));
            Assert.True(File.Exists(Path.Combine(copy, "AssetbundlesWindow")));
            Assert.Equal(1f, view.m_Sprite_Progress.fillAmount);
            Assert.Contains("\"fish_isfirst\":false", File.ReadAllText(Path.Combine(Application.dataPath, "data.txt")));
            Assert.Contains("missing.bundle", Assert.Single(Host.Errors));

            // With ui.bundle deleted and fish_isfirst false, the next launch reaches the hall
            // without copying ui.bundle again.
            File.Delete(Path.Combine(copy, "ui.bundle"));
            Relaunch(server);
            Launch();
            Assert.True(Host.RunUntil(() => Host.LoadedScenes.Count > 0));
            Assert.False(File.Exists(Path.Combine(copy, "ui.bundle")));
            AssertNoErrors();
        }
    }

    [Fact]
    public void StopServerErrorAndStoreRepliesPopTheirDialogs()
    {
        using (GameServer server = Serve())
        {
            // A stopped server opens the dialog with the stop text, and yes asks the host to quit.
            server.Stopped = true;
            Launch();
            Assert.True(Host.RunUntil(() => Dialog() != null));
            Assert.Equal("停服", Dialog().Find("tip").GetComponent<Text>().text);
            Press("yesBtn");
            Assert.True(Host.QuitRequested);

            Relaunch(server);
            server.Stopped = false;
            // A failing server shows the error text instead.
            server.Failing = true;
            Launch();
            Assert.True(Host.RunUntil(() => Dialog() != null));
            Assert.Equal("服务器错误", Dialog().Find("tip").GetComponent<Text>().text);

            Relaunch(server);
            server.Failing = false;
            // A store URL with features opens the new-version dialog. Yes and no each open the
            // store URL once, and no scene loads within a second.
            server.StoreUrl = "https://store.example/seek";
            server.Features = "more themes";
            Launch();
            Assert.True(Host.RunUntil(() => Dialog() != null));
            Assert.Equal("发现新版本：more themes", Dialog().Find("tip").GetComponent<Text>().text);
            Press("yesBtn");
            Press("noBtn");
            Assert.Equal(new[] { server.StoreUrl, server.StoreUrl }, Host.OpenedUrls);
            Host.Run(1f);
            Assert.Empty(Host.LoadedScenes);
            AssertNoErrors();
        }
    }

    [Fact]
    public void NewVersionIsDownloadedWhenAcceptedOrForcedAndSkippedWhenDeclined()
    {
        using (GameServer server = Serve())
        {
            // The server offers a manifest and two bundles under FilesRoot. Version 1.2 differs
            // from the local 0.0, so the launch asks before it updates.
            Write(Path.Combine(server.FilesRoot, "AssetbundlesWindow", "AssetbundlesWindow"), "ui.bundle\nlua.bundle\n");
            Write(Path.Combine(server.FilesRoot, "AssetbundlesWindow", "ui.bundle"), "Prefab/Shop");
            Write(Path.Combine(server.FilesRoot, "AssetbundlesWindow", "lua.bundle"), "Lua/main");
            server.LatestVersion = "1.2";
            string local = Path.Combine(Application.persistentDataPath, "lua.bundle");

            Launch();
            Assert.True(Host.RunUntil(() => Dialog() != null));
            // Declining keeps version 0.0, loads the hall and downloads nothing.
            Press("noBtn");
            Assert.True(Host.RunUntil(() => Host.LoadedScenes.Count > 0));
            Assert.Equal("0.0", AppInit.m_data.fish_version);
            Assert.False(File.Exists(local));

            Relaunch(server);
            UpdateViews view = Launch();
            Assert.True(Host.RunUntil(() => Dialog() != null));
            // Accepting downloads both listed bundles (m_DownMax and m_DownInd are 2) and shows
            // Updating... at 100% in the current culture's percent format. It also writes version
            // 1.2 to data.txt.
            Press("yesBtn");
            Assert.True(Host.RunUntil(() => Host.LoadedScenes.Count > 0));
            Assert.Equal("1.2", AppInit.m_data.fish_version);
            Assert.Equal("Lua/main", File.ReadAllText(local));
            Assert.Equal(2, Util.LoadAssetBundleManager.Instance.m_DownMax);
            Assert.Equal(2, Util.LoadAssetBundleManager.Instance.m_DownInd);
            Assert.Equal("Updating...", view.m_Label_Jind.text);
            Assert.Equal(1.0.ToString("P"), view.m_Label_Progress.text);
            Assert.Contains("\"fish_version\":\"1.2\"", File.ReadAllText(Path.Combine(Application.dataPath, "data.txt")));

            File.Delete(local);
            Relaunch(server);
            // A forced update starts downloading without any dialog and loads the hall once
            // lua.bundle is back.
            server.ForceUpdate = true;
            server.LatestVersion = "1.3";
            Launch();
            Assert.True(Host.RunUntil(() => Util.LoadAssetBundleManager.Instance.m_DownMax > 0));
            Assert.Null(Dialog());
            Assert.True(Host.RunUntil(() => Host.LoadedScenes.Count > 0));
            Assert.True(File.Exists(local));
        }
    }

    [Fact]
    public async Task ConfigLoginRetriesOnceThenLogsInFromTheSavedLikes()
    {
        using (GameServer server = Serve())
        {
            server.LatestVersion = "0.0";
            using (var client = new System.Net.Http.HttpClient())
            {
                // A like for theme 3 is posted straight to the server before launch, and the
                // launch reads it back as 1 like on entry 2.
                await client.PostAsync(server.Url, new System.Net.Http.StringContent("{\"cmd\":\"2002\",\"themeid\":3,\"status\":1,\"machineCode\":\"m\"}"));
            }
            Launch();
            Assert.True(Host.RunUntil(() => Host.LoadedScenes.Count > 0));
            Assert.Equal(1, User.getLikeInfo()[2].num);

            Relaunch(server);
            // With no network the launch still opens SeekHall and keeps the like saved by the
            // previous run.
            Host.Reachability = NetworkReachability.NotReachable;
            Launch();
            Assert.True(Host.RunUntil(() => Host.LoadedScenes.Count > 0));
            Assert.Equal(3, server.Requests);
            Assert.Equal(new[] { "SeekHall" }, Host.LoadedScenes);
            Assert.Equal(1, User.getLikeInfo()[2].num);

            Relaunch(server);
            Host.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            // Once the 1001 request is logged, the URL switches to Silent, so the 2001 request
            // gets no reply.
            using (Silent silent = new Silent())
            {
                Launch();
                Assert.True(Host.RunUntil(() => Host.Logs.Any(l => l.Contains("1001Time1"))));
                AppConst.CheckUpdate_Url = silent.Url;
                Func<int> sent = () => Host.Logs.Count(l => l.Contains("2001Time1"));
                // The 2001 request is sent again between 3.9 s and 4.1 s after the first. About 4
                // s after that retry the launch gives up and loads the hall with the saved likes.
                Assert.True(Host.RunUntil(() => sent() == 1));
                Host.Run(3.9f);
                Assert.Equal(1, sent());
                Host.Run(0.2f);
                Assert.Equal(2, sent());
                Host.Run(3.9f);
                Assert.Empty(Host.LoadedScenes);
                Host.Run(0.2f);
                Assert.Equal(new[] { "SeekHall" }, Host.LoadedScenes);
                // Silent receives both attempts as separate connections.
                Assert.True(Host.RunUntil(() => silent.Count == 2));
                Assert.Equal(1, User.getLikeInfo()[2].num);
                AssertNoErrors();
            }
            // Disposing Silent closes its held connections. The pause and the step then run one
            // more frame before the server is disposed.
            System.Threading.Thread.Sleep(200);
            Host.Step();
        }
    }

    [Fact]
    public void AFailedCheckAnUnexpectedReplyAndLateRepliesEachLogInOnce()
    {
        using (GameServer server = Serve())
        using (Silent silent = new Silent())
        {
            // Starting and stopping a listener yields a loopback port with nothing listening, so
            // the version check fails to connect, yet the launch still reaches the hall.
            TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            AppConst.CheckUpdate_Url = "http://127.0.0.1:" + ((IPEndPoint)closed.LocalEndpoint).Port + "/client/pick";
            closed.Stop();
            Launch();
            Assert.True(Host.RunUntil(() => Host.LoadedScenes.Count > 0));

            Relaunch(server);
            server.LatestVersion = "0.0";
            Launch();
            Assert.True(Host.RunUntil(() => Host.Logs.Any(l => l.Contains("1001Time1"))));
            AppConst.CheckUpdate_Url = silent.Url;
            Assert.True(Host.RunUntil(() => silent.Count == 1));
            // The held request is answered with cmd 2002, an unexpected reply, and the hall still
            // loads within 3 s.
            silent.Release("{\"cmd\":2002}");
            Assert.True(Host.RunUntil(() => Host.LoadedScenes.Count > 0, 3f));

            Relaunch(server);
            Launch();
            Assert.True(Host.RunUntil(() => Host.Logs.Any(l => l.Contains("1001Time1"))));
            AppConst.CheckUpdate_Url = silent.Url;
            Assert.True(Host.RunUntil(() => silent.Count == 2));
            // After 4.1 s the retry arrives as a third connection. Release then answers both open
            // requests, and SeekHall is still loaded only once.
            Host.Run(4.1f);
            Assert.True(Host.RunUntil(() => silent.Count == 3));
            silent.Release("{\"cmd\":2001,\"randomtheme\":2,\"likeInfo\":[]}");
            // The sleep gives the replies time to arrive over the sockets before the frames that
            // handle them run.
            System.Threading.Thread.Sleep(300);
            Host.Run(1f);
            Assert.Equal(new[] { "SeekHall" }, Host.LoadedScenes);
            AssertNoErrors();
        }
    }

    /// <summary>A server that accepts connections and answers only when released.</summary>
    sealed class Silent : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system pick a free loopback port, and Url reads that port back after
        /// Start.
        /// </summary>
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        /// <summary>
        /// Accepted clients stay open until Release answers them or Dispose closes them. Every
        /// access to held is locked because the accept loop runs on another thread.
        /// </summary>
        readonly List<TcpClient> held = new List<TcpClient>();
        /// <summary>
        /// Index of the first held connection not yet answered, so each connection gets at most one
        /// reply.
        /// </summary>
        int answered;

        public Silent()
        {
            listener.Start();
            // The accept loop runs on a pool thread. Stopping the listener makes
            // AcceptTcpClientAsync throw, and the empty catch then ends the loop.
            Task.Run(async () =>
            {
                try
                {
                    while (true)
                    {
                        TcpClient client = await listener.AcceptTcpClientAsync();
                        lock (held)
                        {
                            held.Add(client);
                        }
                    }
                }
                catch (Exception)
                {
                }
            });
        }

        public string Url
        {
            get { return "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/client/pick"; }
        }

        /// <summary>Answers every connection not yet answered with status 200 and reply in the server's wire form (a JSON string).</summary>
        public void Release(string reply)
        {
            // The reply is wrapped in quotes with inner quotes escaped, so {"cmd":2002} goes out
            // as "{\"cmd\":2002}".
            byte[] body = System.Text.Encoding.UTF8.GetBytes("\"" + reply.Replace("\"", "\\\"") + "\"");
            // Content-Length counts the body's UTF-8 bytes, and Connection: close tells the client
            // not to reuse the socket.
            byte[] head = System.Text.Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: application/json\r\nConnection: close\r\nContent-Length: " + body.Length + "\r\n\r\n");
            lock (held)
            {
                // Connections accepted after this call stay unanswered until the next Release.
                for (; answered < held.Count; answered++)
                {
                    held[answered].GetStream().Write(head.Concat(body).ToArray());
                }
            }
        }

        public int Count
        {
            get { lock (held) { return held.Count; } }
        }

        public void Dispose()
        {
            // Stopping the listener ends the accept loop, and closing the held clients drops any
            // request still waiting.
            listener.Stop();
            lock (held)
            {
                held.ForEach(c => c.Close());
            }
        }
    }
}
