/*
 * Reads the UIPanelType text asset from Resources once, when the single lazily made instance is
 * built, into a map from panel type to prefab path, and then manages the panels as a stack.
 * PushPanel pauses the current top before the new panel enters; PopPanel exits the top and resumes
 * the panel now beneath it. GetPanel instantiates each type's prefab under the scene's Canvas on
 * first request and reuses that instance afterwards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 面板管理：读取 UIPanelType 配置，每个面板只实例化一次（放在 Canvas 下），用栈管理面板的进出
/// </summary>
public class UIManager
{
    private static UIManager _instance;

    public static UIManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UIManager();
            }
            return _instance;
        }
    }

    private Transform canvasTransform;
    private Dictionary<UIPanelType, string> panelPathDict = new Dictionary<UIPanelType, string>();
    private Dictionary<UIPanelType, BasePanel> panelDict = new Dictionary<UIPanelType, BasePanel>();
    private Stack<BasePanel> panelStack = new Stack<BasePanel>();

    private UIManager()
    {
        ParseUIPanelTypeJson();
    }

    //入栈：暂停栈顶面板，显示新面板
    public void PushPanel(UIPanelType panelType)
    {
        if (panelStack.Count > 0)
        {
            panelStack.Peek().OnPause();
        }
        BasePanel panel = GetPanel(panelType);
        panel.OnEnter();
        panelStack.Push(panel);
    }

    //出栈：关闭栈顶面板，恢复下一个面板
    public void PopPanel()
    {
        if (panelStack.Count <= 0)
        {
            return;
        }
        panelStack.Pop().OnExit();
        if (panelStack.Count > 0)
        {
            panelStack.Peek().OnResume();
        }
    }

    private BasePanel GetPanel(UIPanelType panelType)
    {
        BasePanel panel = panelDict.TryGet(panelType);
        if (panel == null)
        {
            if (canvasTransform == null)
            {
                canvasTransform = GameObject.Find("Canvas").transform;
            }
            GameObject instPanel = GameObject.Instantiate(Resources.Load(panelPathDict.TryGet(panelType)), canvasTransform) as GameObject;
            panel = instPanel.GetComponent<BasePanel>();
            // The instance is kept per type, so pushing a type that is already on the stack pushes
            // the same object again: it is paused and then entered.
            panelDict[panelType] = panel;
        }
        return panel;
    }

    [Serializable]
    class UIPanelTypeJson
    {
        public List<UIPanelInfo> infoList;
    }

    private void ParseUIPanelTypeJson()
    {
        TextAsset ta = Resources.Load<TextAsset>("UIPanelType");
        UIPanelTypeJson jsonObject = JsonUtility.FromJson<UIPanelTypeJson>(ta.text);
        foreach (UIPanelInfo info in jsonObject.infoList)
        {
            // If a type is listed twice in the asset, Dictionary.Add throws, and so does the
            // constructor.
            panelPathDict.Add(info.panelType, info.path);
        }
    }
}
