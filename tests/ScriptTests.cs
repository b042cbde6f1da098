// In-process tests of single scripts on the engine stand-in. They share its static world, so
// they stay in one collection.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[CollectionDefinition("engine", DisableParallelization = true)]
public class EngineCollection { }

[Collection("engine")]
public class UIManagerTests
{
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
            Engine.RegisterAsset("UIPanel/" + panel, prefab);
        }
        Engine.AssetMode = false;
        GameObject canvas = null;
        Engine.LoadScene(() => canvas = new GameObject("Canvas"));

        UIManager.Instance.PushPanel(UIPanelType.Main);
        UIManager.Instance.PushPanel(UIPanelType.Setting);
        UIManager.Instance.PopPanel();
        UIManager.Instance.PushPanel(UIPanelType.Setting);
        UIManager.Instance.PopPanel();
        UIManager.Instance.PopPanel();
        UIManager.Instance.PopPanel();

        Assert.Equal(new[]
        {
            "enter MainPanel(Clone)", "pause MainPanel(Clone)", "enter SettingPanel(Clone)",
            "exit SettingPanel(Clone)", "resume MainPanel(Clone)",
            "pause MainPanel(Clone)", "enter SettingPanel(Clone)", "exit SettingPanel(Clone)", "resume MainPanel(Clone)",
            "exit MainPanel(Clone)",
        }, RecordingPanel.Log);
        Assert.Equal(2, canvas.transform.childCount);
    }
}

public class BezierMathTests
{
    [Fact]
    public void QuadraticPointWeighsStartControlAndEnd()
    {
        Vector3 p = BezierMath.Bezier_2(new Vector3(0, 0, 0), new Vector3(2, 4, 0), new Vector3(4, 0, 8), 0.5f);

        Assert.Equal(new Vector3(2, 2, 2), p);
        Assert.Equal(new Vector3(4, 0, 8), BezierMath.Bezier_2(new Vector3(0, 0, 0), new Vector3(2, 4, 0), new Vector3(4, 0, 8), 1f));
    }
}
