/*
 * Runs AppInit as the first scene would, over three launches that share one save folder. The first
 * launch seeds default saves and asks for SeekHall later. The second reads back a key count
 * changed in between. The third starts from an emptied data.txt and is expected to reseed without
 * errors.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class BootTests : GameTest
{
    [Fact]
    public void FirstLaunchSeedsTheSavesAndALaterLaunchReadsThemBack()
    {
        new GameObject("AppInit").AddComponent<AppInit>();
        // Seeding is done within 0.5 s, but the hall scene is requested only later: LoadedScenes
        // is still empty here and holds SeekHall after 2 s more.
        Host.Run(0.5f);

        AssertNoErrors();
        Assert.Equal(7, User.getLocalInfoData().Count);
        Assert.Equal(new[] { 0, 0, 1, 1, 0, 0, 0 }, User.geteGameProgress().Select(p => p.isLock));
        Assert.Equal(new[] { 20, 3, 3, 0, 5 }, new[] { User.getHealthNum(), User.getIcePropNum(), User.getFIndPropNum(), User.getKeyPropNum(), User.getAdTime() });
        Assert.Equal(7, User.getLikeInfo().Count);
        Assert.Equal(-1, User.getLastPlayRecord().theme);
        Assert.Contains("\"fish_isfirst\":false", File.ReadAllText(Path.Combine(Host.DataPath, "data.txt")));
        Assert.Empty(Host.LoadedScenes);
        Host.Run(2f);
        Assert.Equal(new[] { "SeekHall" }, Host.LoadedScenes);

        User.AddKeyProp(4);
        Relaunch();
        new GameObject("AppInit").AddComponent<AppInit>();
        Host.Run(0.5f);

        Assert.Equal(4, User.getKeyPropNum());
        Assert.Equal(7, User.getLocalInfoData().Count);
        Assert.Equal(20, User.getHealthNum());
        AssertNoErrors();

        // After data.txt is emptied, key props are expected back at 0 and the first-launch flag is
        // written again.
        File.WriteAllText(Path.Combine(Host.DataPath, "data.txt"), "");
        Relaunch();
        new GameObject("AppInit").AddComponent<AppInit>();
        Host.Run(0.5f);

        AssertNoErrors();
        Assert.Equal(0, User.getKeyPropNum());
        Assert.Contains("\"fish_isfirst\":false", File.ReadAllText(Path.Combine(Host.DataPath, "data.txt")));
    }
}
