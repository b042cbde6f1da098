/*
 * Bridges to the Android host activity: it fetches the activity's static instance on each Awake
 * and forwards ad and exit requests to it by Java method name. The first instance survives scene
 * loads. Pressing Escape, which is the Android back key, exits through the host.
 */
using UnityEngine;

/// <summary>
/// Android交互
/// </summary>
public class AndroidInteraction : MonoBehaviour
{
    #region 获取静态对象实例

    public static AndroidInteraction Instance
    {
        get
        {
            // Falls back to a scene search when Awake has not yet assigned the field.
            if (instance == null)
                // 查找场景中 AndroidInteraction 类型的脚本
                instance = FindObjectOfType<AndroidInteraction>();
            return instance;
        }
    }

    #endregion

    #region 插件对象实例

    public static AndroidJavaObject _plugin;

    #endregion

    /// 单利对象
    public static AndroidInteraction instance;

    /// <summary>
    /// 初始化数据
    /// </summary>
    void Awake()
    {
        // 将这个脚本设置成单利
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);
        }

        //游戏初始调用，不可重复调用
        GetAndroidInstance();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ExitGame();
        }
    }

    /// <summary>
    /// 获取android对象实例
    /// </summary>
    public void GetAndroidInstance()
    {
        // The using block disposes the Java class handle; only the fetched instance is kept, in
        // the static _plugin shared by every copy of this component.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.bralalia.game.MainActivity"))
        {
            _plugin = jc.CallStatic<AndroidJavaObject>("getInstance");
        }
    }


    /// <summary>
    /// 显示获取奖励的视频广告
    /// </summary>
    public void ShowRewardVideoAd()
    {
        // Needs _plugin from GetAndroidInstance; each ad method calls the host method of the same
        // name.
        _plugin.Call("ShowRewardVideoAd");
    }

    /// <summary>
    /// 显示插屏视频广告
    /// </summary>
    public void ShowInterstitialAD()
    {
        _plugin.Call("ShowInterstitialAD");
    }

    /// <summary>
    /// 显示横幅广告
    /// </summary>
    public void ShowBannerAD()
    {
        _plugin.Call("ShowBannerAD");
    }

    /// <summary>
    /// 隐藏横幅广告
    /// </summary>
    public void HideBannerAD()
    {
        _plugin.Call("HideBannerAD");
    }

    /// <summary>
    /// 退出游戏
    /// </summary>
    public void ExitGame()
    {
        _plugin.Call("ExitGame");
    }
}
