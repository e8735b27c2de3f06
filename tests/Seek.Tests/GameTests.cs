/*
 * Builds the SeekGame scene with theme 1's level prefabs for all three modes, wired as the
 * inspector would wire them, so GameViews runs its own Start and frame updates. Tests then drive
 * it with frames, event-system taps and elapsed time. Enter must run first, because Level, Tap,
 * Used and Opened read the Game and SecondUI it sets. GameTests checks the health cost and clock
 * of a round, hits and misses with their time changes, the common area's random subset of spots,
 * the memory mode's two phases and the idle find tip.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>The SeekGame scene built as its inspector wires it, entered through the game's own SceneManager.</summary>
public abstract class SeekGameTest : GameTest
{
    protected GameViews Game;
    protected GameObject SecondUI;

    /// <summary>Boots, asks for SeekGame, builds its objects and theme 1's level prefabs, and runs the first frame (GameViews.Start).</summary>
    protected void Enter(int model, int level = 0, int spots = 3, int keep = 5)
    {
        Boot();
        // Reachability is turned off and theme 0 is selected with the given mode and level before
        // SeekGame is requested. These values choose which level prefab GameViews instantiates.
        Host.Reachability = NetworkReachability.NotReachable;
        User.setCurrentTheme(0);
        User.setCurrentModle(model);
        User.setCurrentLevel(level);
        Util.Singleton<SceneManager>.Instance.LoadSceneAsync("SeekGame");
        Host.Step();
        // All nine mode/level prefabs are registered with the same spots and keep values, so
        // whichever level is selected resolves.
        for (int m = 1; m <= 3; m++)
        {
            for (int l = 0; l < 3; l++)
            {
                LevelPrefab(m, l, spots, keep);
            }
        }
        SecondUI = Node("Second_UI", null);
        TimeHealth health = Node("HealthTime", null, typeof(Text)).AddComponent<TimeHealth>();
        health.m_HealthText = Add<Text>("Health", health.transform).transform;
        Node("UnityAds", null, typeof(UnityAdsControl));
        Node("EventSystem", null, typeof(EventSystem), typeof(StandaloneInputModule));
        Game = Node("GameViews", null).AddComponent<GameViews>();
        Game.m_GamePrefabParent = Node("Game_Prefab", Game.transform);
        Game.m_TimeSlider = Add<Image>("TimeSlider", Game.transform);
        Game.m_IceEffect = Node("IceEffect", Game.transform, typeof(Image));
        Game.m_IceBtn = Node("IceBtn", Game.transform, typeof(Button));
        Add<Text>("Text", Node("cd", Game.m_IceBtn.transform, typeof(Image)).transform);
        Game.m_ReadyGo = Node("ReadyGo", Game.transform);
        Game.m_StopGameObject = Node("Stop", Game.transform);
        Game.m_FindPropNum = Add<Text>("FindNum", Game.transform);
        Game.m_IcePropNum = Add<Text>("IceNum", Game.transform);
        // This frame runs GameViews.Start, so every field above must be assigned before it.
        Host.Step();
    }

    /// <summary>The level prefab: pictures TuOne and TuTwo, each with a Button and `spots` difference buttons, wired to the mode's area component.</summary>
    static void LevelPrefab(int model, int level, int spots, int keep)
    {
        // Mode 1 maps to common, mode 2 to color, and anything else to memory. The level is
        // zero-based but the path is one-based, so mode 2, level 0 gives
        // Theme/1/color/GamePrefab/1-2-1.
        string mode = model == 1 ? "common" : model == 2 ? "color" : "memory";
        GameObject prefab = Host.Prefab("Theme/1/" + mode + "/GamePrefab/1-" + model + "-" + (level + 1));
        GameObject one = Node("TuOne", prefab.transform, typeof(Image), typeof(Button), typeof(GamePressed));
        GameObject two = Node("TuTwo", prefab.transform, typeof(Image), typeof(Button));
        List<GameObject> a = Spots(one, spots), b = Spots(two, spots);
        // Common gets both lists and keep as m_DiffNum. Color gets both lists and no count. Memory
        // gets only TuTwo's spots and the count.
        if (model == 1)
        {
            Diffcommon d = prefab.AddComponent<Diffcommon>();
            d.m_TuOneDiffList = a;
            d.m_TuTwoDiffList = b;
            d.m_TuOne = one;
            d.m_TwoOne = two;
            d.m_DiffNum = keep;
        }
        else if (model == 2)
        {
            DiffCompareArea d = prefab.AddComponent<DiffCompareArea>();
            d.m_TuOneDiffList = a;
            d.m_TuTwoDiffList = b;
            d.m_TuOne = one;
            d.m_TwoOne = two;
        }
        else
        {
            DiffMemoryArea d = prefab.AddComponent<DiffMemoryArea>();
            d.m_MemoryDiff = b;
            d.m_DiffNum = keep;
        }
    }

    static List<GameObject> Spots(GameObject picture, int n)
    {
        return Enumerable.Range(0, n).Select(i =>
        {
            GameObject spot = Node("diff" + i, picture.transform, typeof(Image), typeof(Button));
            // Spot i sits at (10i, 20i), so every spot has a distinct position for the found marks
            // to be compared with.
            spot.transform.localPosition = new Vector3(10 * i, 20 * i, 0);
            return spot;
        }).ToList();
    }

    protected Transform Level
    {
        // Takes the newest child whose name starts with "1-", skipping effect clones such as Error
        // and FindTip that share the parent.
        get { return Game.m_GamePrefabParent.transform.Cast<Transform>().Last(t => t.name.StartsWith("1-")); }
    }

    /// <summary>A tap on a picture ("TuOne"/"TuTwo") or on one of its difference buttons, delivered by the event system.</summary>
    protected void Tap(string picture, int spot = -1)
    {
        Transform t = Level.Find(picture);
        GameObject target = spot < 0 ? t.gameObject : t.Find("diff" + spot).gameObject;
        ExecuteEvents.Execute(target, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
    }

    /// <summary>Seconds the round's clock has used, read from the time bar (40 s search).</summary>
    protected float Used
    {
        // A full bar means nothing used. For example, a fill of 0.875 reads as (1 - 0.875) * 40 =
        // 5 s.
        get { return (1f - Game.m_TimeSlider.fillAmount) * 40f; }
    }

    protected int Opened(string name)
    {
        // Counts children of SecondUI named name + "(Clone)".
        return SecondUI.transform.Cast<Transform>().Count(t => t.name == name + "(Clone)");
    }

    protected static void SeenIceTip()
    {
        // Writes LOCAL_FIRSTPLAYICE as false in local data before the round runs.
        Util.Singleton<LocalDataManager>.Instance.setBoolValue(LocalDataDefine.LOCAL_FIRSTPLAYICE, false);
    }
}

public class GameTests : SeekGameTest
{
    [Fact]
    public void ARoundCostsHealthCountsDownAndTapsFindOrMiss()
    {
        // The find-mark prefab gets an Image and a FindOutEffect so the test can watch its fill.
        Prefab("Prefab/Effect/FindOut_1", typeof(Image), typeof(FindOutEffect));
        Enter(GameModleType.MODLE_COMMON);

        // Entering costs one of the 20 health and writes an unfinished last play for theme 0, mode
        // 1, level 0.
        Assert.Equal(19, User.getHealthNum());
        LastPlayRecord last = User.getLastPlayRecord();
        Assert.Equal(new[] { 0, 1, 0, 0 }, new[] { last.theme, last.model, last.level, last.iscomplect });
        Assert.Equal("1-1-1(Clone)", Level.name);
        Assert.Equal(new Vector3(0, 86, 0), Level.localPosition);
        Assert.Equal("3", Game.m_FindPropNum.text);
        // The round starts between 1.3 s and 1.5 s after entering.
        Host.Run(1.3f);
        Assert.False(Game.isStartGame);
        Host.Run(0.2f);
        Assert.True(Game.isStartGame);
        Assert.Equal(3, Game.m_FindNum);

        // A hit on TuTwo's spot 0 sets result 0 and puts a find mark on both pictures at that
        // spot. The mark's fill grows to 1 within 0.5 s.
        Tap("TuTwo", 0);
        Assert.True(Game.m_ResultDic[0]);
        Image mark = Level.Find("TuOne/FindOut_1(Clone)").GetComponent<Image>();
        Assert.NotNull(Level.Find("TuTwo/FindOut_1(Clone)"));
        Assert.Equal(Level.Find("TuOne/diff0").localPosition, mark.transform.localPosition);
        Host.Run(0.2f);
        Assert.InRange(mark.fillAmount, 0.5f, 0.9f);
        Host.Run(0.3f);
        Assert.Equal(1f, mark.fillAmount);

        Host.Run(2f);
        float used = Used;
        // A miss with the mouse at (460, 700) costs 5 s. The Error mark lands at (100, 60), which
        // is the mouse position less half of the 720 x 1280 screen set by GameTest.
        Host.MousePosition = new Vector3(460, 700, 0);
        Tap("TuOne");
        Host.Step();
        Assert.InRange(Used - used, 5f, 5.1f);
        Transform error = Game.m_GamePrefabParent.transform.Find("Error(Clone)");
        Assert.Equal(new Vector3(100, 60, 0), error.localPosition);
        // The prefab parent shakes, then rests at anchored zero by 0.6 s, when the Error mark is
        // gone.
        Host.Run(0.2f);
        Assert.NotEqual(Vector3.zero, Game.m_GamePrefabParent.transform.localPosition);
        Host.Run(0.4f);
        Assert.Equal(Vector2.zero, Game.m_GamePrefabParent.GetComponent<RectTransform>().anchoredPosition);
        Assert.True(error == null);
        AssertNoErrors();
    }

    [Fact]
    public void ARightTapGivesBackTenSecondsNotBelowZeroARepeatOrMissCostsFiveAndTheLimitLoses()
    {
        Enter(GameModleType.MODLE_COMMON);
        SeenIceTip();
        Host.Run(4.5f);
        // Roughly 3 s have been used by now. A hit gives back 10 s, but used time does not drop
        // below zero.
        Tap("TuOne", 0);
        Host.Step();
        Assert.InRange(Used, 0f, 0.02f);
        // After 15 s more, a hit on spot 1 leaves 15 - 10 = 5 s used. Tapping the same pair on
        // TuTwo then costs 5 s, giving 10, and only two results are true.
        Host.Run(15f);
        Tap("TuOne", 1);
        Host.Step();
        Assert.InRange(Used, 5f, 5.1f);
        Tap("TuTwo", 1);
        Host.Step();
        Assert.InRange(Used, 10f, 10.1f);
        Assert.Equal(2, Game.m_ResultDic.Values.Count(v => v));
        // From 10 s used, 29.8 s more leaves the round running, and 0.2 s more reaches the 40 s
        // limit. The bar empties and Time_Up_Ani opens once.
        Host.Run(29.8f);
        Assert.True(Game.isStartGame);
        Host.Run(0.2f);
        Assert.False(Game.isStartGame);
        Assert.Equal(0f, Game.m_TimeSlider.fillAmount);
        Assert.Equal(1, Opened("Time_Up_Ani"));
        AssertNoErrors();
    }

    [Fact]
    public void TheCommonAreaKeepsItsNumberOfRandomPairsAndHidesTheRest()
    {
        // Five spot pairs with keep 3 leave the same three names active on both pictures, and
        // m_FindNum is 3. Substring(4) turns "diffN" into N. Tapping the third shown spot sets
        // result 2 and places FindOut_3 at that spot on each picture.
        Enter(GameModleType.MODLE_COMMON, spots: 5, keep: 3);
        Host.Run(1.5f);

        string[] shown = Level.Find("TuOne").Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name).ToArray();
        Assert.Equal(3, shown.Length);
        Assert.Equal(shown, Level.Find("TuTwo").Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name));
        Assert.Equal(3, Game.m_FindNum);
        int spot = int.Parse(shown[2].Substring(4));
        Tap("TuTwo", spot);
        Assert.True(Game.m_ResultDic[2]);
        Assert.Equal(Level.Find("TuOne/" + shown[2]).localPosition, Level.Find("TuOne/FindOut_3(Clone)").localPosition);
        Assert.Equal(Level.Find("TuTwo/" + shown[2]).localPosition, Level.Find("TuTwo/FindOut_3(Clone)").localPosition);
        AssertNoErrors();
    }

    [Fact]
    public void MemoryShowsOnePictureForThirtySecondsThenFlipsToTheOtherForTheSearch()
    {
        Enter(GameModleType.MODLE_MEMORY);
        // In memory mode only TuOne is shown while the bar fills, from about 0.5 at 15 s to full
        // by 30 s. Half a second later the pictures flip: TuTwo is shown mirrored with x scale -1,
        // and no find tip appears yet.
        Host.Run(1.4f + 15f);
        Assert.True(Level.Find("TuOne").gameObject.activeSelf);
        Assert.False(Level.Find("TuTwo").gameObject.activeSelf);
        Assert.InRange(Game.m_TimeSlider.fillAmount, 0.49f, 0.51f);
        Host.Run(15.1f);
        Assert.InRange(Game.m_TimeSlider.fillAmount, 0.99f, 1f);
        Host.Run(0.5f);
        Assert.False(Level.Find("TuOne").gameObject.activeSelf);
        Assert.True(Level.Find("TuTwo").gameObject.activeSelf);
        Assert.Equal(new Vector3(-1, 1, 1), Level.Find("TuTwo").localScale);
        Assert.Null(Game.m_GamePrefabParent.transform.Find("FindTip(Clone)"));

        // After the flip, hits and misses act on TuTwo: FindOut_2 marks result 1, and a miss costs
        // 5 s.
        Tap("TuTwo", 1);
        Assert.True(Game.m_ResultDic[1]);
        Assert.NotNull(Level.Find("TuTwo/FindOut_2(Clone)"));
        Host.Step();
        float used = Used;
        Tap("TuTwo");
        Host.Step();
        Assert.InRange(Used - used, 5f, 5.1f);
        AssertNoErrors();
    }

    [Fact]
    public void FourteenIdleSecondsShowTheFindTipAndARightTapRestartsTheCount()
    {
        Enter(GameModleType.MODLE_COMMON);
        // The find tip appears between 13.5 s and 14.5 s after entering, at (-286, -115). The hit
        // at 21.5 s restarts the count, so the second tip appears only in the same window after
        // that hit.
        Host.Run(13.5f);
        Assert.Null(Game.m_GamePrefabParent.transform.Find("FindTip(Clone)"));
        Host.Run(1f);
        Transform tip = Game.m_GamePrefabParent.transform.Find("FindTip(Clone)");
        Assert.Equal(new Vector3(-286, -115, 0), tip.localPosition);
        Host.Run(7f);
        Tap("TuOne", 0);
        Host.Run(13.5f);
        Assert.Single(Game.m_GamePrefabParent.transform.Cast<Transform>(), t => t.name == "FindTip(Clone)");
        Host.Run(1f);
        Assert.Equal(2, Game.m_GamePrefabParent.transform.Cast<Transform>().Count(t => t.name == "FindTip(Clone)"));
        AssertNoErrors();
    }

    static void Prefab(string path, params System.Type[] components)
    {
        // Registers a prefab at path and adds the given components to it.
        GameObject p = Host.Prefab(path);
        foreach (System.Type t in components)
        {
            p.AddComponent(t);
        }
    }
}
