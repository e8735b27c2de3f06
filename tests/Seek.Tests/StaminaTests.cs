/*
 * Shared base for the round-scene tests, plus the stamina tests. The base starts a game server and
 * points the update URL at it, so the stamina checks the game makes reach that server. Its helpers
 * build the Second_UI canvas, the stamina display and a SeekGame round, find pop-ups by name and
 * read the pause state. The stamina tests seed a saved start time, set the server clock in seconds
 * and trace regeneration: one health per 300 s up to a cap of 20, with the start moving by whole
 * intervals and an mm:ss countdown to the next health.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>The host's part for the stamina, settings, sound, shop and ad views: the server stand-in, the
/// Second_UI canvas, the stamina display and a SeekGame round (scene tag 4) that pop-ups pause.</summary>
public abstract class RoundSceneTest : GameTest
{
    protected readonly SeekServer.GameServer Server = new SeekServer.GameServer();

    protected RoundSceneTest()
    {
        Server.Start();
        AppConst.CheckUpdate_Url = Server.Url;
    }

    public override void Dispose()
    {
        base.Dispose();
        Server.Dispose();
    }

    protected static Transform SecondUi()
    {
        return Node("Second_UI", null).transform;
    }

    protected static TimeHealth Stamina()
    {
        // The countdown is the Text on TimeHealth itself, and the health count is the Text on its
        // child.
        TimeHealth t = Node("TimeHealth", null, typeof(Text)).AddComponent<TimeHealth>();
        t.m_HealthText = Node("Health", t.transform, typeof(Text)).transform;
        return t;
    }

    /// <summary>Loads SeekGame and builds its round: GameViews with the fields its Start uses; runs its first frame, then
    /// (in short frames) until the server has answered the stamina check that the round's health cost makes.</summary>
    protected static GameViews StartRound()
    {
        Util.Singleton<SceneManager>.Instance.LoadSceneAsync("SeekGame");
        Host.Step();
        SecondUi();
        Stamina();
        GameViews v = Add<GameViews>("GameViews", null);
        // A hidden stop object means the round is not paused.
        v.m_StopGameObject = Node("Stop", v.transform);
        v.m_StopGameObject.SetActive(false);
        v.m_ReadyGo = Node("ReadyGo", v.transform);
        v.m_GamePrefabParent = Node("Level", v.transform);
        v.m_FindPropNum = Add<Text>("Find", v.transform);
        v.m_IcePropNum = Add<Text>("Ice", v.transform);
        v.m_TimeSlider = Add<Image>("Time", v.transform);
        Host.Step();
        // The round charges stamina on start; the "healthNum:" log shows the server answered, so
        // the wait uses 0.0001 s frames with a 10 s limit.
        Assert.True(Host.RunUntil(() => Host.Logs.Any(l => l.StartsWith("Log: healthNum:")), 10f, 0.0001f));
        return v;
    }

    protected static T Prefab<T>(string path) where T : Component
    {
        return Host.Prefab(path).AddComponent<T>();
    }

    protected static bool Paused(GameViews round)
    {
        // Paused means the stop view shows and the round is not running.
        return round.m_StopGameObject.activeSelf && !round.isStartGame;
    }

    protected static void Click(Component c)
    {
        // Sends a pointer click to the object as the event system would, so it reaches the
        // object's click handlers.
        ExecuteEvents.Execute(c.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
    }

    /// <summary>The pop-ups open under Second_UI (by the prefab's name).</summary>
    protected static GameObject Popup(string name)
    {
        // Finds the pop-up by its clone name, so two clones of the same prefab are not told apart.
        return GameObject.Find(name + "(Clone)");
    }

    protected static string Saved(string key)
    {
        // The null default lets a missing key read as null.
        return PlayerPrefs.GetString(key, null);
    }
}

public class StaminaTests : RoundSceneTest
{
    /// <summary>
    /// The base server time in seconds; the tests set the clock as offsets from it.
    /// </summary>
    const long Start = 1000000;

    static void Spend(int health)
    {
        User.AddHealth(-health);
    }

    /// <summary>Frames until the game has compared that many server times (TimeLoginCompare logs the count first).</summary>
    static void Compared(int times)
    {
        // Logs accumulate, so times is the total across the whole test.
        Assert.True(Host.RunUntil(() => Host.Logs.Count(l => l.StartsWith("Log: healthNum:")) == times));
    }

    [Fact]
    public void SpendingHealthCreditsTheTimeSinceTheSavedStartAndCountsDownToTheNext()
    {
        PlayerPrefs.SetString(LocalDataDefine.LOCAL_KEY_TIME, Start.ToString());
        Boot();
        long now = Start + 700;
        Server.Clock = () => now;
        TimeHealth stamina = Stamina();
        Text countdown = stamina.GetComponent<Text>();
        Host.Step();

        Spend(4);
        // Spending 4 from 20 gives 16; the 700 s since the start credits two, 16 + 2 = 18, and the
        // start moves by 600 to Start + 600.
        Assert.True(Host.RunUntil(() => User.getHealthNum() == 18));
        Host.Step();
        Assert.Equal("18", stamina.m_HealthText.GetComponent<Text>().text);
        // 100 s of the current 300 s interval have passed, and the display reads 03:19.
        Assert.Equal("03:19", countdown.text);
        Assert.Equal((Start + 600).ToString(), Saved(LocalDataDefine.LOCAL_KEY_TIME));

        now = Start + 900;
        // 201 s more completes the interval: health is 19, a fresh 04:59 shows, and the server
        // time Start + 900 becomes the saved start.
        Host.Run(201f, 0.5f);
        Host.Step();
        Assert.Equal(19, User.getHealthNum());
        Assert.Equal("04:59", countdown.text);
        Assert.True(Host.RunUntil(() => Saved(LocalDataDefine.LOCAL_KEY_TIME) == (Start + 900).ToString()));
        stamina.PlayingGame = true;
        Host.Step();
        // No countdown shows while playing.
        Assert.Equal("", countdown.text);

        stamina.PlayingGame = false;
        Host.Run(301f, 0.5f);
        // After another interval, health reaches 20 and is saved, and the countdown stays empty at
        // the cap.
        Assert.Equal(20, JsonUtility.FromJson<PropNum>(Saved(LocalDataDefine.LOCAL_KEY_PROP)).health);
        Assert.Equal("", countdown.text);
        // Two server time requests over the whole test.
        Assert.Equal(2, Server.Requests);
        AssertNoErrors();
    }

    [Fact]
    public void RegenerationStopsAtTheCapAndANegativeGapOnlyMovesTheStart()
    {
        PlayerPrefs.SetString(LocalDataDefine.LOCAL_KEY_TIME, Start.ToString());
        Boot();
        long now = Start + 1500;
        Server.Clock = () => now;
        TimeHealth stamina = Stamina();
        Text countdown = stamina.GetComponent<Text>();
        Host.Step();

        Spend(5);
        // 1500 s is five intervals: 15 + 5 reaches the cap of 20, so the start becomes the server
        // time and no countdown runs.
        Compared(1);
        Host.Step();
        Assert.Equal(20, User.getHealthNum());
        Assert.Equal((Start + 1500).ToString(), Saved(LocalDataDefine.LOCAL_KEY_TIME));
        Assert.Equal("", countdown.text);

        now = Start + 1380;
        Spend(4);
        // The server time is 120 s before the saved start; 20 - 4 = 16, nothing is credited, and
        // only the start moves.
        Compared(2);
        Host.Step();
        Assert.Equal(16, User.getHealthNum());
        Assert.Equal((Start + 1380).ToString(), Saved(LocalDataDefine.LOCAL_KEY_TIME));
        Assert.Equal("", countdown.text);

        // Full for two hours, one spend: the server time becomes the start, so 19 and a new interval.
        User.AddHealth(4);
        now = Start + 9000;
        Spend(1);
        Compared(3);
        Host.Step();
        Assert.Equal(4, Server.Requests);
        Assert.Equal(19, User.getHealthNum());
        Assert.Equal((Start + 9000).ToString(), Saved(LocalDataDefine.LOCAL_KEY_TIME));
        Assert.Equal("04:59", countdown.text);

        // A resume an hour later fills to the cap, which ends the running interval.
        now = Start + 12600;
        Host.Pause(false);
        Compared(4);
        Host.Run(301f, 0.5f);
        Assert.Equal(20, User.getHealthNum());
        Assert.Equal("", countdown.text);
        AssertNoErrors();
    }

    [Fact]
    public void OfflineTheClockStartsNowAndNoCountdownRuns()
    {
        Host.Reachability = NetworkReachability.NotReachable;
        Boot();
        TimeHealth stamina = Stamina();
        Host.Step();
        // Taken before the spend so that the start time can be bounded.
        long before = TimeUtil.GetTimeStamp();

        Spend(1);
        Host.Run(400f, 1f);

        // Offline, the start is the local time at the spend and no request goes out; 400 s credits
        // nothing, so health stays at 19.
        Assert.InRange(ControlsBase<HealthTimeControl>.Instance.getStarTime(), before, TimeUtil.GetTimeStamp());
        Assert.Equal(0, Server.Requests);
        Assert.Equal(19, User.getHealthNum());
        Assert.Equal("", stamina.GetComponent<Text>().text);
        AssertNoErrors();

        // Back online with the server down: the failed time request changes nothing.
        Host.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Server.Dispose();
        Host.Pause(false);
        // Gives the failed request time to come back before the frames run.
        System.Threading.Thread.Sleep(300);
        Host.Run(1f);
        Assert.Equal(19, User.getHealthNum());
        AssertNoErrors();
    }

    [Fact]
    public void TheHealthTipPausesTheRoundAndItsAdGrantsTwo()
    {
        Boot();
        Prefab<HealthViews>("Prefab/Health/HealthTip");
        GameViews round = StartRound();
        ShowHealth show = Node("ShowHealth", null, typeof(Button)).AddComponent<ShowHealth>();
        Host.Step();
        int health = User.getHealthNum();

        Click(show);
        Host.Step();
        HealthViews tip = Popup("HealthTip").GetComponent<HealthViews>();
        Assert.True(Paused(round));
        // The tip is on the back-button stack while open.
        Assert.Equal(new[] { tip.gameObject }, BackButtonContrils.m_SecondType);

        tip.ShowAD();
        tip.OnClose();
        // The ad grants 2, which is also saved under the prop key.
        Assert.Equal(health + 2, User.getHealthNum());
        Assert.Equal(health + 2, JsonUtility.FromJson<PropNum>(Saved(LocalDataDefine.LOCAL_KEY_PROP)).health);
        Assert.False(Paused(round));
        Assert.Empty(BackButtonContrils.m_SecondType);
        AssertNoErrors();
    }

    [Fact]
    public void BarsFillByStockAndTheTextTimerRemovesItselfBelowZero()
    {
        Boot();
        Image health = Add<Image>("Health", null);
        health.gameObject.AddComponent<PropProgress>();
        Image ice = Add<Image>("Ice", null);
        ice.gameObject.AddComponent<PropProgress>().m_PropType = 3;
        Text text = Add<Text>("Timer", null);
        TextTimer timer = text.gameObject.AddComponent<TextTimer>();
        timer.timeSpend = 65;
        Host.Step();

        // Health is full, so its bar reads 1; the type 3 bar reads 3/20 in this setup.
        Assert.Equal(1f, health.fillAmount, 4);
        Assert.Equal(3f / 20f, ice.fillAmount, 4);
        Host.Run(2f, 0.5f);
        // The 65 s timer, run down by 2 s, reads 01:02.
        Assert.Equal("01:02", text.text);
        Host.Run(64f, 0.5f);
        // Past zero the timer destroys itself, which Unity's == null shows, and leaves 00:00 in
        // the text.
        Assert.True(timer == null);
        Assert.Equal("00:00", text.text);
        AssertNoErrors();
    }
}
