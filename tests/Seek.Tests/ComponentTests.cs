/*
 * Checks small components one at a time. Each is attached to bare nodes built with the GameTest
 * helpers, and time advances through Host.Run, so frame updates, coroutines and tweens happen
 * between assertions. The components cover text count-up, clock and tips, a press highlight,
 * tweens, layer and particle fixes, a fade, channel hiding, text logging, a colour gradient and
 * objects kept across loads. Also covered are UI hit tests, a delayed call and ViewBase's
 * single-instance rule.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// An empty ViewBase subclass that lets OpenView and Instance be run against a test prefab.
/// </summary>
public class ProbeView : ViewBase<ProbeView>
{
}

/// <summary>Job 17: the small screen components.</summary>
public class ComponentTests : GameTest
{
    [Fact]
    public void TextComponentsCountUpShowTheClockAndChangeTips()
    {
        TextProgress progress = Node("progress", null, typeof(Text)).AddComponent<TextProgress>();
        // This is the count-up target: the text reads 19% after 0.5 s and 37% after 1.1 s.
        progress.m_ProgressText = 37;
        ShowTime clock = Node("clock", null, typeof(Text)).AddComponent<ShowTime>();
        ShowTips tips = Add<ShowTips>("tips", null);
        tips.m_showText = Add<Text>("tipText", null);
        tips.m_showText.text = "first";
        string before = DateTime.Now.ToShortTimeString();
        Host.Run(0.5f);
        Assert.Equal("19%", progress.GetComponent<Text>().text);
        // The clock may pass a minute boundary during the run, so either reading is accepted.
        Assert.Contains(clock.GetComponent<Text>().text, new[] { before, DateTime.Now.ToShortTimeString() });
        Host.Run(0.6f);
        Assert.Equal("37%", progress.GetComponent<Text>().text);

        // m_showInfos is private, so a tip is added through reflection. After the next 3 s the
        // text is expected to read "tips" instead of "first".
        Host.Run(3f);
        Assert.Equal("first", tips.m_showText.text);
        ((List<string>)typeof(ShowTips).GetField("m_showInfos", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(tips)).Add("a tip");
        Host.Run(3f);
        Assert.Equal("tips", tips.m_showText.text);
        AssertNoErrors();
    }

    [Fact]
    public void MenuButtonShowsPressedWhileHeld()
    {
        // The pressed child turns on with pointer down and off with pointer up. Pointer exit while
        // held also turns it off.
        GameObject button = Node("menu", null, typeof(MenuBtnPressed));
        GameObject pressed = Node("pressed", button.transform);
        pressed.SetActive(false);
        PointerEventData data = new PointerEventData(EventSystem.current);
        ExecuteEvents.Execute(button, data, ExecuteEvents.pointerDownHandler);
        Assert.True(pressed.activeSelf);
        ExecuteEvents.Execute(button, data, ExecuteEvents.pointerUpHandler);
        Assert.False(pressed.activeSelf);
        ExecuteEvents.Execute(button, data, ExecuteEvents.pointerDownHandler);
        ExecuteEvents.Execute(button, data, ExecuteEvents.pointerExitHandler);
        Assert.False(pressed.activeSelf);
    }

    [Fact]
    public void TweenComponentsRotateSlidePulseAndDestroy()
    {
        RotateImage rotate = Add<RotateImage>("rotate", null);
        UIMoveShow move = Add<UIMoveShow>("move", null);
        GameObject pulse = Node("pulse", null);
        TextProgress pulseText = Node("Text", pulse.transform, typeof(Text)).AddComponent<TextProgress>();
        pulse.AddComponent<DoTweentTest>();
        DestoryTIme timed = Add<DestoryTIme>("timed", null);
        timed.time = 0.5f;

        // DestoryTIme with time 0.5 survives 0.4 s and is gone by 0.6 s. At 0.55 s the slide and
        // the pulse are mid-motion. By 1.1 s the slide reaches zero and the pulse's text shows
        // 100%, and by 2.6 s the pulse scale is back to one.
        Host.Run(0.4f);
        Assert.True(timed != null);
        Host.Run(0.15f);
        Assert.InRange(move.transform.localPosition.x, 1f, 999f);
        Assert.InRange(pulse.transform.localScale.x, 1.3f, 1.35f);
        Host.Run(0.05f);
        Assert.True(timed == null);
        Assert.InRange(rotate.transform.localEulerAngles.y, 25f, 36f);
        Host.Run(0.5f);
        Assert.Equal(Vector3.zero, move.transform.localPosition);
        Assert.Equal("100%", pulseText.GetComponent<Text>().text);
        Host.Run(1.5f);
        Assert.Equal(Vector3.one, pulse.transform.localScale);
        AssertNoErrors();
    }

    [Fact]
    public void LayerParticleAndFadeComponentsActEveryFrame()
    {
        // The host maps layer "Top" to 8. UpdateLayer is expected to set the camera mask to 1 << 8
        // and move both its own object and a child added after the first frame onto layer 8.
        Host.Layers["Top"] = 8;
        Camera camera = Add<Camera>("camera", null);
        UpdateLayer layer = Add<UpdateLayer>("layered", null);
        layer.m_mainCamera = camera;
        // Under UpdatePartical, only the child with a ParticleSystem is moved to z = -200 and
        // scaled to 5. The plain child keeps scale one.
        GameObject effects = Node("effects", null, typeof(UpdatePartical));
        GameObject particle = Node("particle", effects.transform, typeof(ParticleSystem));
        GameObject plain = Node("plain", effects.transform);
        GameObject fade = Node("fade", null, typeof(Renderer), typeof(Disappear));

        Host.Step();
        GameObject late = Node("late", layer.transform);
        Host.Run(1f);
        Assert.Equal(1 << 8, camera.cullingMask);
        Assert.True(camera.gameObject.activeSelf);
        Assert.Equal(new[] { 8, 8 }, new[] { layer.gameObject.layer, late.layer });
        Assert.Equal(new Vector3(0, 0, -200), particle.transform.localPosition);
        Assert.Equal(new Vector3(5, 5, 5), particle.transform.localScale);
        Assert.Equal(Vector3.one, plain.transform.localScale);
        // After 1 s the Disappear fade leaves the alpha near 0.37.
        Assert.InRange(fade.GetComponent<Renderer>().material.color.a, 0.36f, 0.38f);
    }

    [Fact]
    public void ChannelLogAndGradientComponents()
    {
        // Bazizhenyan stays active under the default channel_type, but a second instance
        // deactivates once channel_type is 2. Each is checked after the frame that follows its
        // creation.
        GameObject shown = Node("shown", null, typeof(Bazizhenyan));
        Host.Step();
        AppConst.channel_type = 2;
        GameObject hidden = Node("hidden", null, typeof(Bazizhenyan));
        Host.Step();
        Assert.True(shown.activeSelf);
        Assert.False(hidden.activeSelf);

        GameObject texts = Node("texts", null, typeof(Text));
        texts.GetComponent<Text>().text = "hello";
        Add<Text>("child", texts.transform).text = "world";
        Add<Text>("off", texts.transform).gameObject.SetActive(false);
        // GetText logs each active Text in its hierarchy as an error. The inactive child is
        // skipped, so Host.Errors gets exactly two entries, in order.
        texts.AddComponent<GetText>();
        Assert.Equal(new[] { "Error: hello", "Error: world" }, Host.Errors);

        UICustomTextGradient gradient = Add<UICustomTextGradient>("gradient", null);
        // With default settings the four heights give red values 0, 63, 127 and 255. Center 0.25
        // changes the middle two to 127 and 169, and center 0 gives all zeros.
        Assert.Equal(new byte[] { 0, 63, 127, 255 }, Gradient(gradient));
        gradient.center = 0.25f;
        Assert.Equal(new byte[] { 0, 127, 169, 255 }, Gradient(gradient));
        gradient.center = 0;
        Assert.Equal(new byte[] { 0, 0, 0, 0 }, Gradient(gradient));
    }

    /// <summary>The canvas's mesh rebuild: red of vertices at heights 0, 2.5, 5 and 10.</summary>
    static byte[] Gradient(UICustomTextGradient gradient)
    {
        // Every vertex starts with red 9, so any other red read back comes from ModifyMesh.
        VertexHelper vh = new VertexHelper();
        foreach (float y in new[] { 0f, 2.5f, 5f, 10f })
        {
            vh.AddVert(new Vector3(0, y, 0), new Color32(9, 9, 9, 255), Vector2.zero);
        }
        gradient.ModifyMesh(vh);
        byte[] red = new byte[4];
        for (int i = 0; i < 4; i++)
        {
            UIVertex v = new UIVertex();
            vh.PopulateUIVertex(ref v, i);
            red[i] = v.color.r;
        }
        return red;
    }

    [Fact]
    public void KeptObjectsPointerChecksDelaysAndViews()
    {
        // The sleep timeout of -1 is checked after DontDestroyOnSwitch is added. A LoadLevel plus
        // one frame destroys the plain node but keeps this one.
        GameObject kept = Node("kept", null, typeof(DontDestroyOnSwitch));
        GameObject lost = Node("lost", null);
        Assert.Equal(-1, Screen.sleepTimeout);
        Application.LoadLevel("Other");
        Host.Step();
        Assert.True(kept != null);
        Assert.True(lost == null);

        Node("EventSystem", null, typeof(EventSystem));
        GameObject canvas = Node("Canvas", null, typeof(Canvas), typeof(GraphicRaycaster));
        Image image = Add<Image>("image", canvas.transform);
        image.transform.localPosition = new Vector3(100, 100, 0);
        image.rectTransform.sizeDelta = new Vector2(50, 50);
        // The 50 x 50 image at (100, 100) is expected to be hit at (110, 90) but not at (300, 90).
        // The canvas overload is checked at (80, 120), and the pointer-id overload with the mouse
        // at (300, 300).
        Assert.True(ClickIsOverUI.Instance.IsPointerOverUIObject(new Vector3(110, 90, 0)));
        Assert.False(ClickIsOverUI.Instance.IsPointerOverUIObject(new Vector3(300, 90, 0)));
        Assert.True(ClickIsOverUI.Instance.IsPointerOverUIObject(canvas.GetComponent<Canvas>(), new Vector2(80, 120)));
        Host.MousePosition = new Vector3(300, 300, 0);
        Assert.False(ClickIsOverUI.Instance.IsPointerOverUIObject(-1));

        bool done = false;
        // The delay runs as a coroutine on the kept object: the callback has not run at 0.45 s and
        // has run by 0.55 s.
        kept.GetComponent<DontDestroyOnSwitch>().StartCoroutine(DelayToInvoke.DelayToInvokeDo(() => done = true, 0.5f));
        Host.Run(0.45f);
        Assert.False(done);
        Host.Run(0.1f);
        Assert.True(done);

        Host.Prefab("Prefab/View");
        ProbeView.OpenView("Prefab/View");
        ProbeView view = ProbeView.Instance;
        Assert.Equal("View(Clone)", view.name);
        view.gameObject.SetActive(false);
        // A second OpenView while the view is inactive keeps the same Instance and reactivates it
        // instead of cloning again.
        ProbeView.OpenView("Prefab/View");
        Assert.Same(view, ProbeView.Instance);
        Assert.True(view.gameObject.activeSelf);
        AssertNoErrors();
        // Adding ProbeView to another node while one exists logs exactly one error.
        Node("second", null, typeof(ProbeView));
        Assert.Contains("Can't have two instances of a view", Assert.Single(Host.Errors));
    }
}
