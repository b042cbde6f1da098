/*
 * Pairs each UI panel kind with a path. The kind is read as text and turned into the enum once
 * Unity finishes deserializing.
 */
using System;
using UnityEngine;
public enum UIPanelType//UI界面类型
{
    /// <summary>
    /// 主界面
    /// </summary>
    Main,
    /// <summary>
    /// 选角
    /// </summary>
    Character,
    /// <summary>
    /// 成就
    /// </summary>
    Achievement,
    /// <summary>
    /// 设置
    /// </summary>
    Setting,
    /// <summary>
    /// 暂停
    /// </summary>
    Stop,
    /// <summary>
    /// 结束
    /// </summary>
    Over,
    /// <summary>
    /// 游戏内
    /// </summary>
    Game,
    /// <summary>
    /// 视频播放界面
    /// </summary>
    FlashVideo,
    /// <summary>
    /// 新手指导  
    /// </summary>
    NoviceGuide,
    GiftPanel,//分享礼品
    CartoonPanel,//动画界面
}

[Serializable]
public class UIPanelInfo : ISerializationCallbackReceiver
{
    /// <summary>
    /// Not stored; it is rebuilt from panelTypeString in OnAfterDeserialize.
    /// </summary>
    [NonSerialized]
    public UIPanelType panelType;

    public string panelTypeString;

    public string path;

    /// <summary>
    /// 反序列化之后调用
    /// </summary>
    public void OnAfterDeserialize()
    {
        // Enum.Parse is case-sensitive here and throws if the text names no UIPanelType member,
        // for example "main" instead of "Main".
        panelType = (UIPanelType)Enum.Parse(typeof(UIPanelType), panelTypeString);
    }

    /// <summary>
    /// 序列化之前调用
    /// </summary>
    public void OnBeforeSerialize()
    {

    }
}
