/*
 * Exercises small game helpers, the blur post effects and the entry menus against the test host.
 * Each fact advances the host clock, renders a camera or presses a GUI button, then checks counts,
 * strings or loaded scenes. Each ends with AssertNoErrors, so any error logged along the way fails
 * the test.
 */
using PigeonCoopTrails;
using UnityEngine;
using Xunit;

/// <summary>Jobs 23 to 25: small logic, post effects, the analytics menus.</summary>
public class LogicTests : GameTest
{
    [Fact]
    public void TreasureTextTimeTasksAndControlsDoTheirSums()
    {
        // The total starts at 1000 and ChangeDeltaGold(-30) leaves 970. AddGoldByTotal(1200) sets
        // the total to 1200 and the delta to 200. SetGold(500) then yields 700, which is 500 plus
        // that remaining delta of 200.
        PlayerTreasure treasure = new PlayerTreasure(1, 1000);
        treasure.ChangeDeltaGold(-30);
        Assert.Equal(970, treasure.totalGold);
        treasure.AddGoldByTotal(1200);
        Assert.Equal((1200L, 200L), (treasure.totalGold, treasure.GetDeltaGold()));
        treasure.SetGold(500);
        Assert.Equal(700, treasure.totalGold);

        // DataToData strips the outer quotes of a JSON string literal and unescapes the inner
        // quotes. An empty input comes back empty.
        Assert.Equal("{\"cmd\":3001}", TextUtil.DataToData("\"{\\\"cmd\\\":3001}\""));
        Assert.Equal("", TextUtil.DataToData(""));

        int each = 0, second = 0;
        Util.Singleton<TimeTaskManager>.Instance.start();
        Util.Singleton<TimeTaskManager>.Instance.AddTimeTask(new TimeTask { Interval = 1, Action = () => each++ });
        Util.Singleton<TimeTaskManager>.Instance.AddTimeTask(new TimeTask { Interval = 2, Action = () => second++ });
        // At 0.95 s neither task has fired. After a scene load and another 1.1 s (2.05 s in all),
        // the 1 s task has run twice and the 2 s task once, so registered tasks survive LoadLevel.
        Host.Run(0.95f);
        Assert.Equal((0, 0), (each, second));
        Application.LoadLevel("SeekHall");
        Host.Run(1.1f);
        Assert.Equal((2, 1), (each, second));

        PopDialogControl pop = ControlsBase<PopDialogControl>.Instance;
        Assert.Same(pop, ControlsBase<PopDialogControl>.Instance);
        // Depose drops the cached control, so the next Instance access builds a new one.
        ControlsBase<PopDialogControl>.Depose();
        Assert.NotSame(pop, ControlsBase<PopDialogControl>.Instance);

        PCTrailPoint point = new PCTrailPoint();
        point.Update(0.25f);
        point.Update(0.5f);
        // TimeActive sums the deltas passed to Update: 0.25 + 0.5 = 0.75.
        Assert.Equal(0.75f, point.TimeActive());
        AssertNoErrors();
    }

    /// <summary>
    /// Assigns the shader and gives the camera a 720x1280 target, so the rendered content string
    /// can be compared.
    /// </summary>
    static Camera Camera(PostEffectBase effect, Shader shader)
    {
        effect.shader = shader;
        Camera camera = effect.GetComponent<Camera>();
        camera.targetTexture = new RenderTexture(720, 1280, 0);
        return camera;
    }

    [Fact]
    public void BlurEffectsBlitTwicePerIterationWhenTheShaderGivesAMaterial()
    {
        GaussianBlur gaussian = Add<GaussianBlur>("Main", null);
        gaussian.iteration = 2;
        Camera camera = Camera(gaussian, Shader.Find("Blur"));
        // The temporary count is taken before rendering and compared afterwards, to show that
        // every temporary texture was released.
        int temporaries = RenderTexture.temporaryCount;
        camera.Render();
        // Two iterations wrap the source in four Blur passes, so there are two blits per
        // iteration. The offsets left on the material afterwards are (1,0,0,0).
        Assert.Equal("Blur(Blur(Blur(Blur(Main))))", camera.targetTexture.content);
        Assert.Equal(new Vector4(1, 0, 0, 0), gaussian._Material.GetVector("_offsets"));
        Assert.Equal(temporaries, RenderTexture.temporaryCount);

        SimpleBlurEffect simple = Add<SimpleBlurEffect>("Simple", null);
        simple.BlurRadius = 3;
        camera = Camera(simple, Shader.Find("Fast"));
        camera.Render();
        // A BlurRadius of 3 gives six Fast passes, and the radius is copied to the material's
        // _BlurRadius.
        Assert.Equal("Fast(Fast(Fast(Fast(Fast(Fast(Simple))))))", camera.targetTexture.content);
        Assert.Equal(3f, simple._Material.GetFloat("_BlurRadius"));

        // With a null shader, or one whose isSupported is false, the source reaches the target
        // unchanged and no temporaries leak.
        camera = Camera(Add<GaussianBlur>("NoShader", null), null);
        camera.Render();
        Assert.Equal("NoShader", camera.targetTexture.content);
        Shader unsupported = Shader.Find("Old");
        unsupported.isSupported = false;
        camera = Camera(Add<SimpleBlurEffect>("Unsupported", null), unsupported);
        camera.Render();
        Assert.Equal("Unsupported", camera.targetTexture.content);
        Assert.Equal(temporaries, RenderTexture.temporaryCount);
        AssertNoErrors();
    }

    [Fact]
    public void EntryMenusDrawTheirButtonsAndLoadThePressedScene()
    {
        Add<Entry>("Entry", null);
        Host.Step();
        // Entry draws three buttons on its first step. Pressing Push loads PushDemo on the next
        // step.
        Assert.Equal(new[] { "AnalyticsEntry", "Push", "Social" }, Host.GuiButtons);
        Assert.Empty(Host.LoadedScenes);
        Host.PressedGuiButton = "Push";
        Host.Step();
        Assert.Equal(new[] { "PushDemo" }, Host.LoadedScenes);

        Add<AnalyticsEntry>("AnalyticsEntry", null);
        // Analytics starts only when a button is pressed. Pressing Game starts it with logging on,
        // loads Game and adds a Dplus button.
        Assert.False(Umeng.Analytics.Started);
        Host.PressedGuiButton = "Game";
        Host.Step();
        Assert.True(Umeng.Analytics.Started);
        Assert.True(Umeng.Analytics.LogEnabled);
        Assert.Equal(new[] { "PushDemo", "Game" }, Host.LoadedScenes);
        Assert.Contains("Dplus", Host.GuiButtons);
        AssertNoErrors();
    }
}
