// Stand-in for the game's HTTP server: answers the update check (1001), config login (2001),
// theme like (2002) and server time (3001) commands, and serves files under /files/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SeekServer
{
    public class GameServer : IDisposable
    {
        private readonly object gate = new object();
        private readonly Dictionary<int, HashSet<string>> likes = new Dictionary<int, HashSet<string>>();
        private HttpListener listener;
        private Thread loop;
        private int port;
        private int requests;

        private string latestVersion = "1.0";
        private string downloadUrl;
        private string features = "";
        private bool forceUpdate;
        private bool stopped;
        private bool failing;
        private string storeUrl;
        private int recommend = 1;
        private int themeCount = 7;
        private string filesRoot;
        private Func<long> clock = () => DateTimeOffset.UtcNow.ToUnixTimeSeconds();

        public string LatestVersion { get { lock (gate) { return latestVersion; } } set { lock (gate) { latestVersion = value; } } }

        public string DownloadUrl { get { lock (gate) { return downloadUrl ?? FilesUrl; } } set { lock (gate) { downloadUrl = value; } } }

        public string Features { get { lock (gate) { return features; } } set { lock (gate) { features = value; } } }

        public bool ForceUpdate { get { lock (gate) { return forceUpdate; } } set { lock (gate) { forceUpdate = value; } } }

        public bool Stopped { get { lock (gate) { return stopped; } } set { lock (gate) { stopped = value; } } }

        public bool Failing { get { lock (gate) { return failing; } } set { lock (gate) { failing = value; } } }

        public string StoreUrl { get { lock (gate) { return storeUrl; } } set { lock (gate) { storeUrl = value; } } }

        public int Recommend { get { lock (gate) { return recommend; } } set { lock (gate) { recommend = value; } } }

        public int ThemeCount { get { lock (gate) { return themeCount; } } set { lock (gate) { themeCount = value; } } }

        public string FilesRoot { get { lock (gate) { return filesRoot; } } set { lock (gate) { filesRoot = value; } } }

        public Func<long> Clock { get { lock (gate) { return clock; } } set { lock (gate) { clock = value; } } }

        public int Requests
        {
            get { lock (gate) { return requests; } }
        }

        public string Url
        {
            get { return "http://127.0.0.1:" + port + "/client/pick"; }
        }

        public string FilesUrl
        {
            get { return "http://127.0.0.1:" + port + "/files/"; }
        }

        public int LikeCount(int themeId)
        {
            lock (gate)
            {
                HashSet<string> set;
                return likes.TryGetValue(themeId, out set) ? set.Count : 0;
            }
        }

        public bool IsLiked(int themeId, string machineCode)
        {
            lock (gate)
            {
                HashSet<string> set;
                return likes.TryGetValue(themeId, out set) && set.Contains(machineCode ?? "");
            }
        }

        public void Start()
        {
            if (listener != null)
            {
                return;
            }
            Exception last = null;
            for (int attempt = 0; attempt < 5; attempt++)
            {
                int candidate = FreePort();
                HttpListener http = new HttpListener();
                http.Prefixes.Add("http://127.0.0.1:" + candidate + "/");
                try
                {
                    http.Start();
                }
                catch (HttpListenerException e)
                {
                    last = e;
                    http.Close();
                    continue;
                }
                port = candidate;
                listener = http;
                loop = new Thread(Loop);
                loop.IsBackground = true;
                loop.Name = "GameServer";
                loop.Start();
                return;
            }
            throw new InvalidOperationException("GameServer could not start", last);
        }

        public void Stop()
        {
            HttpListener http = listener;
            listener = null;
            if (http != null)
            {
                try
                {
                    http.Stop();
                    http.Close();
                }
                catch (ObjectDisposedException)
                {
                }
            }
        }

        public void Dispose()
        {
            Stop();
        }

        private static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int free = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return free;
        }

        private void Loop()
        {
            HttpListener http = listener;
            while (http != null && http.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = http.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            try
            {
                string path = context.Request.Url.AbsolutePath;
                string method = context.Request.HttpMethod;
                if (path == "/client/pick" && method == "POST")
                {
                    string body;
                    using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    {
                        body = reader.ReadToEnd();
                    }
                    JObject reply = Answer(body);
                    if (reply == null)
                    {
                        Write(context, 400, "text/plain", Encoding.UTF8.GetBytes("bad command"));
                    }
                    else
                    {
                        // Wire form: the object serialised, then serialised again as a JSON string.
                        string wire = JsonConvert.SerializeObject(reply.ToString(Formatting.None));
                        Write(context, 200, "application/json; charset=utf-8", Encoding.UTF8.GetBytes(wire));
                    }
                }
                else if (path.StartsWith("/files/") && (method == "GET" || method == "HEAD"))
                {
                    string file = ResolveFile(Uri.UnescapeDataString(path.Substring("/files/".Length)));
                    if (file == null)
                    {
                        Write(context, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
                    }
                    else
                    {
                        Write(context, 200, "application/octet-stream", File.ReadAllBytes(file));
                    }
                }
                else
                {
                    Write(context, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
                }
            }
            catch (Exception)
            {
                try
                {
                    context.Response.Abort();
                }
                catch (Exception)
                {
                }
            }
        }

        private static void Write(HttpListenerContext context, int status, string contentType, byte[] data)
        {
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType;
            context.Response.ContentLength64 = data.Length;
            if (context.Request.HttpMethod != "HEAD")
            {
                context.Response.OutputStream.Write(data, 0, data.Length);
            }
            context.Response.Close();
        }

        private string ResolveFile(string relative)
        {
            string root = FilesRoot;
            if (string.IsNullOrEmpty(root) || string.IsNullOrEmpty(relative))
            {
                return null;
            }
            string fullRoot = Path.GetFullPath(root).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(Path.Combine(fullRoot, relative));
            if (!full.StartsWith(fullRoot, StringComparison.Ordinal) || !File.Exists(full))
            {
                return null;
            }
            return full;
        }

        // Returns the reply object, or null for bad JSON or an unknown command.
        private JObject Answer(string body)
        {
            JObject request;
            try
            {
                request = JObject.Parse(body);
            }
            catch (JsonException)
            {
                return null;
            }
            lock (gate)
            {
                JObject reply;
                switch (Text(request, "cmd"))
                {
                    case "1001":
                        reply = UpdateCheck(request);
                        break;
                    case "2001":
                        reply = ConfigLogin(request);
                        break;
                    case "2002":
                        reply = Like(request);
                        break;
                    case "3001":
                        reply = new JObject { { "cmd", 3001 }, { "time", clock().ToString() } };
                        break;
                    default:
                        reply = null;
                        break;
                }
                if (reply != null)
                {
                    requests++;
                }
                return reply;
            }
        }

        private JObject UpdateCheck(JObject request)
        {
            if (stopped)
            {
                return new JObject { { "cmd", 1001 } };
            }
            if (failing)
            {
                return new JObject { { "cmd", 1004 }, { "error", "server error" } };
            }
            if (CompareVersions(Text(request, "versionCode"), latestVersion) >= 0)
            {
                return new JObject { { "cmd", 1002 } };
            }
            JObject info = new JObject
            {
                { "versionCode", latestVersion },
                { "downloadServer", storeUrl ?? downloadUrl ?? FilesUrl },
                { "features", features },
                { "channelId", Text(request, "channelId") },
                { "isForce", forceUpdate ? 1 : 0 }
            };
            return new JObject { { "cmd", storeUrl != null ? 1005 : 1003 }, { "updateInfo", info } };
        }

        private JObject ConfigLogin(JObject request)
        {
            string machine = Text(request, "machineCode") ?? "";
            JArray likeInfo = new JArray();
            for (int id = 1; id <= themeCount; id++)
            {
                HashSet<string> set;
                likes.TryGetValue(id, out set);
                likeInfo.Add(new JObject
                {
                    { "id", id },
                    { "num", set == null ? 0 : set.Count },
                    { "status", set != null && set.Contains(machine) ? 1 : 0 }
                });
            }
            return new JObject { { "cmd", 2001 }, { "randomtheme", recommend }, { "likeInfo", likeInfo } };
        }

        private JObject Like(JObject request)
        {
            int themeId;
            int status;
            if (!int.TryParse(Text(request, "themeid"), out themeId) || !int.TryParse(Text(request, "status"), out status))
            {
                return null;
            }
            string machine = Text(request, "machineCode") ?? "";
            HashSet<string> set;
            if (!likes.TryGetValue(themeId, out set))
            {
                set = new HashSet<string>();
                likes[themeId] = set;
            }
            if (status == 0)
            {
                set.Remove(machine);
            }
            else
            {
                set.Add(machine);
            }
            return new JObject { { "cmd", 2002 }, { "themeid", themeId }, { "status", status } };
        }

        private static string Text(JObject request, string name)
        {
            JToken token = request[name];
            if (token == null || token.Type == JTokenType.Null)
            {
                return null;
            }
            return token.Type == JTokenType.String ? (string)token : token.ToString(Formatting.None);
        }

        // Compares dotted version numbers part by part; missing or non-numeric parts count as 0.
        private static int CompareVersions(string a, string b)
        {
            string[] left = (a ?? "0").Split('.');
            string[] right = (b ?? "0").Split('.');
            int count = Math.Max(left.Length, right.Length);
            for (int i = 0; i < count; i++)
            {
                long x = i < left.Length ? ParsePart(left[i]) : 0;
                long y = i < right.Length ? ParsePart(right[i]) : 0;
                if (x != y)
                {
                    return x < y ? -1 : 1;
                }
            }
            return 0;
        }

        private static long ParsePart(string part)
        {
            long value;
            return long.TryParse(part.Trim(), out value) ? value : 0;
        }
    }
}
