/*
 * Checks how the game loads assets. Prefabs named in a platform's asset list arrive from their
 * bundle file after a step, while others come straight from the host's prefabs. Listed text files
 * are read through DictMgr, downloads replace their target file, and avatars come from a numbered
 * built-in sprite or from a URL. Write lays out files and a JSON asset list under
 * persistentDataPath; Publish does this for the AssetbundlesWindow list, then initialises the user
 * and loads the list.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Engine;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AssetTests : GameTest
{
    /// <summary>Puts files and their asset list (the platform's bundle folder) in persistentDataPath; the game then loads the list.</summary>
    internal static void Publish(params (string name, string file, string text)[] assets)
    {
        Write("AssetbundlesWindow", assets);
        User.Init();
        Util.Singleton<LoadResManager>.Instance.LoadRes();
    }

    /// <summary>
    /// Each file's directories are made before it is written. Two assets sharing a path write the
    /// same file, so the later text wins. The list is then serialised with LitJson to the folder
    /// name plus ".json".
    /// </summary>
    static void Write(string folder, params (string name, string file, string text)[] assets)
    {
        string root = Application.persistentDataPath;
        foreach (var a in assets)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(root, a.file)));
            File.WriteAllText(Path.Combine(root, a.file), a.text);
        }
        AssetImportData list = new AssetImportData();
        list.m_assetBaseData = assets.Select(a => new AssetBaseData { m_strAssetName = a.name, m_strAssetPath = a.file }).ToArray();
        File.WriteAllText(Path.Combine(root, folder + ".json"), LitJson.JsonMapper.ToJson(list));
    }

    [Fact]
    public void ListedPrefabsLoadFromTheirBundlesAndOthersFromResources()
    {
        // A bundle file's text names the assets it contains, here Shop and Coin. Theme is a CSV
        // listed under its own path.
        Publish(("Prefab/Shop", "bundles/ui.bundle", "Prefab/Shop\nPrefab/Coin"), ("Theme", "csv/Theme.csv", "id,type\n1,2"));
        Node("Panel", Host.Prefab("Prefab/Shop").transform);
        Host.Prefab("Prefab/About");
        Transform canvas = Node("Second_UI", null).transform;

        // A listed prefab opens only after a step, while About, which is not in the list, opens at
        // once.
        ControlsBase<PopDialogControl>.Instance.OpenSecPrefab("Prefab/Shop");
        Assert.Null(canvas.Find("Shop(Clone)"));
        Host.Step();
        Assert.NotNull(canvas.Find("Shop(Clone)/Panel"));
        ControlsBase<PopDialogControl>.Instance.OpenSecPrefab("Prefab/About");
        Assert.NotNull(canvas.Find("About(Clone)"));

        // Listed text loads by asset name, and a name that is not listed gives null.
        Assert.Equal("id,type\n1,2", DictMgr.Instance.LoadFileData("Theme"));
        Assert.Null(DictMgr.Instance.LoadFileData("Fish"));
        Assert.True(Util.Singleton<LoadResManager>.Instance.m_bComplete);
        AssertNoErrors();
    }

    [Fact]
    public void TheLoaderHandsBackTheCallersDataFromThePlatformsList()
    {
        // On Android the AssetbundlesAndroid list is the one used, so Fish, listed only for
        // Windows, loads directly.
        Host.Platform = RuntimePlatform.Android;
        Write("AssetbundlesWindow", ("Prefab/Fish", "win.bundle", "Prefab/Fish"));
        // Net is listed in android.bundle, whose text names only Prefab/Gun, so loading Net yields
        // null.
        Write("AssetbundlesAndroid", ("Prefab/Gun", "android.bundle", "Prefab/Gun"), ("Prefab/Net", "android.bundle", "Prefab/Gun"));
        GameObject gun = Host.Prefab("Prefab/Gun");
        GameObject fish = Host.Prefab("Prefab/Fish");
        Host.Prefab("Prefab/Net");
        User.Init();
        Util.Singleton<LoadResManager>.Instance.LoadRes();
        List<object> got = new List<object>();
        LoadOverCall call = (obj, data) => { got.Add(obj); got.Add(data); };

        // Bundle loads call back only after a step, in request order, each with its own data: gun
        // with 7, then null with 8.
        LoadManager.LoadPrefab("Prefab/Gun", call, 7);
        LoadManager.LoadPrefab("Prefab/Net", call, 8);
        Assert.Empty(got);
        Host.Step();
        Assert.Equal(new object[] { gun, 7, null, 8 }, got);
        got.Clear();
        // Fish is in no Android bundle, so its callback runs before LoadPrefab returns.
        LoadManager.LoadPrefab("Prefab/Fish", call, "fish");
        Assert.Equal(new object[] { fish, "fish" }, got);
        AssertNoErrors();
    }

    [Fact]
    public void DownloadsReplaceTheirFileAndAvatarsLoadByUrlOrNumber()
    {
        using (SeekServer.GameServer server = new SeekServer.GameServer())
        {
            server.Start();
            server.FilesRoot = Path.Combine(Folder, "Server");
            Directory.CreateDirectory(server.FilesRoot);
            byte[] png = new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R', 0, 0, 0, 64, 0, 0, 0, 32 };
            File.WriteAllBytes(Path.Combine(server.FilesRoot, "me.png"), png);
            File.WriteAllText(Path.Combine(server.FilesRoot, "notes.txt"), "ab");

            string saved = Path.Combine(Folder, "notes.txt");
            LuaPublic runner = Add<LuaPublic>("Runner", null);
            runner.StartCoroutine(new WWWLoad().DownFile(server.FilesUrl + "notes.txt", saved, null));
            // Downloads run as coroutines on a LuaPublic component, so the host steps until the
            // file exists.
            Assert.True(Host.RunUntil(() => File.Exists(saved)));
            File.WriteAllText(Path.Combine(server.FilesRoot, "notes.txt"), "xyz");
            runner.StartCoroutine(new WWWLoad().DownFile(server.FilesUrl + "notes.txt", saved, null));
            // The file already exists at this point, so the wait is for its contents to change.
            Assert.True(Host.RunUntil(() => File.ReadAllText(saved) != "ab"));
            Assert.Equal("xyz", File.ReadAllText(saved));
            WWW failed = null;
            // A missing file reports through the callback with a finished WWW, and the saved file
            // keeps its old text.
            runner.StartCoroutine(new WWWLoad().DownFile(server.FilesUrl + "gone.txt", saved, w => failed = w));
            Assert.True(Host.RunUntil(() => failed != null && failed.isDone));
            Host.Run(0.1f);
            Assert.Equal("xyz", File.ReadAllText(saved));

            Image avatar = Add<Image>("Avatar", null);
            // With no URL, the avatar uses the built-in sprite for number 3.
            User.setAvatarImgUrl(null, avatar, 3);
            Assert.Equal("touxiang3", avatar.sprite.name);
            User.setAvatarImgUrl(server.FilesUrl + "me.png", avatar, 3);
            // With a URL, the sprite is replaced once the download completes, and its size comes
            // from the downloaded image.
            Assert.True(Host.RunUntil(() => avatar.sprite.name != "touxiang3"));
            Assert.Equal(64, avatar.sprite.texture.width);
            Assert.Equal(32, avatar.sprite.rect.height);
            User.setAvatarImgUrl("", null, 1);
            AssertNoErrors();
        }
    }
}
