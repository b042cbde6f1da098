// In-process tests of single scripts on the engine stand-in. They share its static world, so
// they stay in one collection.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Turns off parallel runs across every class marked with the engine collection, because they share
/// Engine's static members such as Output and AssetMode.
/// </summary>
[CollectionDefinition("engine", DisableParallelization = true)]
public class EngineCollection { }

[Collection("engine")]
public class UIManagerTests
{
    /// <summary>
    /// Logs each lifecycle call with the panel's name into one static list shared by all instances,
    /// so the order across panels can be checked.
    /// </summary>
    class RecordingPanel : BasePanel
    {
        public static readonly List<string> Log = new List<string>();
        public override void OnEnter() => Log.Add("enter " + name);
        public override void OnPause() => Log.Add("pause " + name);
        public override void OnResume() => Log.Add("resume " + name);
        public override void OnExit() => Log.Add("exit " + name);
    }

    [Fact]
    public void PushPausesTheTopAndPopResumesTheOneBelow()
    {
        Engine.AssetMode = true;
        foreach (string panel in new[] { "MainPanel", "SettingPanel" })
        {
            var prefab = new GameObject(panel);
            prefab.AddComponent<RecordingPanel>();
            // Each prefab is registered under UIPanel/ plus its name, and the pushed panels appear
            // as clones of these, named with (Clone).
            Engine.RegisterAsset("UIPanel/" + panel, prefab);
        }
        Engine.AssetMode = false;
        GameObject canvas = null;
        Engine.LoadScene(() => canvas = new GameObject("Canvas"));

        UIManager.Instance.PushPanel(UIPanelType.Main);
        UIManager.Instance.PushPanel(UIPanelType.Setting);
        // The log expects a push to pause the current top before entering the new panel, and a pop
        // to exit the top and then resume the one below.
        UIManager.Instance.PopPanel();
        UIManager.Instance.PushPanel(UIPanelType.Setting);
        UIManager.Instance.PopPanel();
        UIManager.Instance.PopPanel();
        // Three pushes and four pops: this last pop finds the stack empty and must add no log
        // entry.
        UIManager.Instance.PopPanel();

        Assert.Equal(new[]
        {
            "enter MainPanel(Clone)", "pause MainPanel(Clone)", "enter SettingPanel(Clone)",
            "exit SettingPanel(Clone)", "resume MainPanel(Clone)",
            "pause MainPanel(Clone)", "enter SettingPanel(Clone)", "exit SettingPanel(Clone)", "resume MainPanel(Clone)",
            "exit MainPanel(Clone)",
        }, RecordingPanel.Log);
        // Setting was pushed twice and every panel exited, yet the canvas ends with two children,
        // one per panel type.
        Assert.Equal(2, canvas.transform.childCount);
    }
}

[Collection("engine")]
public class UtilityScriptTests
{
    static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Step();
    }

    [Fact]
    public void UIHelpers()
    {
        var slide = (RectTransform)new GameObject("Slide", true).transform;
        Transform window = new GameObject("Window", true).transform;
        Image fade = new GameObject("Fade", true).AddComponent<Image>();
        Transform flyer = new GameObject("Flyer").transform;
        var done = new List<string>();

        SAUtil.MoveX(slide, -300, 120, 0.5f, () => done.Add("slide"));
        SAUtil.WindowScaleShow(window, 0.5f, () => done.Add("scale"));
        SAUtil.ColorFill(fade, 0.5f, Color.red);
        SAUtil.doBezierMove(flyer, Vector3.zero, new Vector3(0, 10, 0), new Vector3(10, 0, 0), 0.5f, 8, Complete: () => done.Add("curve"));
        // WindowScaleShow sets the scale to zero at once, before any frame runs.
        Assert.Equal(Vector3.zero, window.localScale);
        // Forty frames are taken to outlast all four animations, each 0.5 s long.
        Frames(40);

        Assert.Equal(120, slide.anchoredPosition.x);
        Assert.Equal(Vector3.one, window.localScale);
        Assert.Equal(Color.red.ToString(), fade.color.ToString());
        Assert.Equal(new Vector3(10, 0, 0), flyer.position);
        Assert.Equal(new Vector3(0.7f, 0.7f, 0.7f), flyer.localScale);
        Assert.Equal(new[] { "curve", "scale", "slide" }, done.OrderBy(d => d));
        // 3725.9 s is 1 h, 2 min and 5.9 s, which prints as 01:02:05.
        Assert.Equal("01:02:05", SAUtil.FormatTime(3725.9f));
    }

    /// <summary>
    /// A 10 by 10 quad centred at (centerX, 0), with corners in the order top-left, top-right,
    /// bottom-right, bottom-left.
    /// </summary>
    static UIVertex[] Quad(float centerX) => new[]
    {
        new UIVertex { position = new Vector3(centerX - 5, 5, 0) }, new UIVertex { position = new Vector3(centerX + 5, 5, 0) },
        new UIVertex { position = new Vector3(centerX + 5, -5, 0) }, new UIVertex { position = new Vector3(centerX - 5, -5, 0) },
    };

    [Fact]
    public void CurvedText()
    {
        CircleText circle = new GameObject("Title", true).AddComponent<CircleText>();
        var mesh = new VertexHelper();
        mesh.AddUIVertexQuad(Quad(0));
        // The second quad's centre lies 50π along the line, a quarter of the circumference of a
        // circle of radius 100.
        mesh.AddUIVertexQuad(Quad(50 * Mathf.PI));

        circle.ModifyMesh(mesh);

        var v = new UIVertex();
        mesh.PopulateUIVertex(ref v, 0);
        Assert.Equal(new Vector3(-5, 5, 0), v.position);
        // A quarter of the circle further on, the glyph stands on the arc's side, turned a quarter.
        mesh.PopulateUIVertex(ref v, 4);
        // The numbers fit a circle of radius 100 around (0, -100): the glyph's centre lands at
        // (100, -100), and its top-left offset (-5, 5) turned a quarter clockwise becomes (5, 5).
        Assert.Equal(new Vector3(105, -95, 0), v.position);
        mesh.PopulateUIVertex(ref v, 6);
        // The bottom-right offset (5, -5) turns into (-5, -5), giving (95, -105).
        Assert.Equal(new Vector3(95, -105, 0), v.position);
    }
}

public class BezierMathTests
{
    [Fact]
    public void QuadraticPointWeighsStartControlAndEnd()
    {
        Vector3 p = BezierMath.Bezier_2(new Vector3(0, 0, 0), new Vector3(2, 4, 0), new Vector3(4, 0, 8), 0.5f);

        // At t = 0.5 the weights are 0.25, 0.5 and 0.25, so (0,0,0)/4 + (2,4,0)/2 + (4,0,8)/4 =
        // (2, 2, 2); at t = 1 only the end point counts.
        Assert.Equal(new Vector3(2, 2, 2), p);
        Assert.Equal(new Vector3(4, 0, 8), BezierMath.Bezier_2(new Vector3(0, 0, 0), new Vector3(2, 4, 0), new Vector3(4, 0, 8), 1f));
    }
}
