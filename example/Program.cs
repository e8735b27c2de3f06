// The start: does only the host's part, what the engine's player does. It points the settings at this
// machine (data folders, and the game's server and socket server at their stand-ins on 127.0.0.1),
// creates the first scene's object (AppInit), runs frames, and prints what the game logged and saved.
// Run it twice with the same folder: the first launch seeds the saves, the second reads them back.
using System;
using System.IO;
using SeekServer;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        string folder = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "seek-example");
        Host.DataPath = Path.Combine(folder, "Data");
        Host.PersistentDataPath = Path.Combine(folder, "Persistent");
        Host.StreamingAssetsPath = Path.Combine(folder, "StreamingAssets");
        Host.EchoLogs = false;

        using (GameServer server = new GameServer())
        using (SocketEchoServer socketServer = new SocketEchoServer())
        {
            server.Start();
            socketServer.Start();
            AppConst.CheckUpdate_Url = server.Url;
            AppConst.SocketAddress = socketServer.Address;
            AppConst.SocketPort = socketServer.Port;

            new GameObject("AppInit").AddComponent<AppInit>();
            Host.Run(3f);

            Console.WriteLine("== What the game logged ==");
            foreach (string line in Host.Logs)
            {
                Console.WriteLine(line);
            }
            Console.WriteLine("== Scenes asked for: " + string.Join(", ", Host.LoadedScenes));
            Console.WriteLine("== Saved in " + folder + " ==");
            Console.WriteLine("data.txt: " + File.ReadAllText(Path.Combine(Application.dataPath, "data.txt")));
            UserBaseInfoControl user = ControlsBase<UserBaseInfoControl>.Instance;
            Console.WriteLine("themes: " + user.getLocalInfoData().Count + ", health: " + user.getHealthNum() + ", ice: " + user.getIcePropNum()
                + ", find: " + user.getFIndPropNum() + ", keys: " + user.getKeyPropNum() + ", ad time: " + user.getAdTime());
        }
    }
}
