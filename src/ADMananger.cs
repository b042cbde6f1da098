/*
 * Connects the game to a Java ad manager object that Awake fetches. Show and query calls go out
 * through AndroidJavaObject.Call. Ad events come back as strings through Callback, which fires the
 * matching UnityAction field. The static VideoType string picks the prize for the shared reward
 * handler: Start subscribes VideoAwards to onRewardComplete, so a REWARD_COMPLETE message pays out
 * whatever VideoType held when the video was shown. AndroidCallBack feeds Callback, and
 * GameManager reaches the ad calls through the static instance.
 */
using UnityEngine;
using UnityEngine.Events;

public class ADMananger : MonoBehaviour
{
    //单例模式
    public static ADMananger instance;

    /// <summary>
    /// Set true by INIT_SUCCEED and false by INIT_FAIL inside Callback; until either message
    /// arrives it keeps its default false.
    /// </summary>
    private bool isInitAdsSucceed;
    private AndroidJavaObject AndroidADsManager;


    //视频类型
    public static string VideoType = "";


    #region

    private void Awake()
    {
        // Keeps this object across scene loads, so the Java reference and every handler subscribed
        // to the UnityAction fields survive a scene change.
        DontDestroyOnLoad(gameObject);
        if(instance == null)
        {
            instance = this;
        }

        // Fetches the Java singleton through its static getInstance. Every later ad call goes
        // through this object, which is why Init runs only after it is assigned.
        AndroidADsManager = new AndroidJavaClass("com.jf.ads.ADsManager").CallStatic<AndroidJavaObject>("getInstance");
        Init();
    }

    private void Update()
    {
        // On Android the back button arrives as KeyCode.Escape, so pressing back asks the Java
        // side to run its Exit method.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ExitGame();
        }
    }

    public void ExitGame()
    {
        AndroidADsManager.Call("Exit");
    }

    #endregion

    #region 初始化

    #region 接口方法

    /// <summary>
    /// 初始化广告
    /// </summary>
    public void Init()
    {
        Debug.Log("初始化广告");
        if (AndroidADsManager != null)
        {
            // Passes the current Unity activity from AndroidManager to initSDK. Callback handles
            // the INIT_SUCCEED and INIT_FAIL messages that report the outcome.
            AndroidADsManager.Call("initSDK",AndroidManager.GetCurrentlyActivity());
            return;
        }
        Debug.LogError("广告初始化异常");
    }

    /// <summary>
    /// 显示开屏广告
    /// </summary>
    public void ShowSplash()
    {
        AndroidADsManager.Call("LoadSplash");
    }

    #region 横幅广告

    /// <summary>
    /// 显示横幅广告
    /// </summary>
    public void ShowBanner()
    {
        // Banner events come back only as impression, failure and click messages; Callback has no
        // case for a banner being shown or hidden.
        AndroidADsManager.Call("ShowBanner");
    }

    /// <summary>
    /// 隐藏横幅广告
    /// </summary>
    public void HideBanner()
    {
        AndroidADsManager.Call("HideBanner");
    }

    #endregion

    #region 插屏广告

    public bool IsAvailableInterstitial()
    {
        // Asks the Java side synchronously and returns its answer at once, before any
        // INTERSTITIAL_ message arrives.
        return AndroidADsManager.Call<bool>("HasInterstitial");
    }

    public void ShowInterstitial()
    {
        // Opening, clicks and closing are reported back as INTERSTITIAL_OPEN, INTERSTITIAL_CLICK
        // and INTERSTITIAL_CLOSE through Callback.
        AndroidADsManager.Call("showInterstitial");
    }
    #endregion

    #region

    public bool IsAvailableRewardVideo()
    {
        // Check this before ShowRewardVideoVerify, and set VideoType before showing, because the
        // payout reads VideoType only when REWARD_COMPLETE arrives.
        return AndroidADsManager.Call<bool>("hasRewardAd");
    }

    public void ShowRewardVideoVerify()
    {
        // Needs the current activity. The payout happens later, in VideoAwards, when the
        // REWARD_COMPLETE message is dispatched.
        AndroidADsManager.Call("showRewardAd", AndroidManager.GetCurrentlyActivity());
    }
    #endregion
    #endregion

    #region IDFA获取
    //检查IDFA授权状态
    public int CheckIDFAState()
    {
        // Returns the fixed value -10 without querying anything.
        return -10;
    }
    //请求系统设置弹窗
    public void RequestIDFAUI()
    {

    }
    #endregion


    #region 广告回调

    /// <summary>
    /// Handler slots for ad events. Each one stays null until something subscribes with +=, which
    /// is why Callback tests each for null before invoking it.
    /// </summary>
    public UnityAction onInitAdsSucceed;
    public UnityAction onInitAdsFailed;

    public UnityAction onSplashRequest;
    public UnityAction onSplashLoadedFailed;
    public UnityAction onSplashLoaded;
    public UnityAction onSplashImpression;

    public UnityAction onBannerImpression;
    public UnityAction onBannerLoadedFailed;
    public UnityAction onBannerClick;

    public UnityAction onInterstitialRequest;
    public UnityAction onInterstitialLoaded;
    public UnityAction onInterstitialLoadedFailed;
    public UnityAction onInterstitialClick;
    public UnityAction onInterstitialOpen;
    public UnityAction onInterstitialClose;

    public UnityAction onRewardRequest;
    public UnityAction onRewardLoaded;
    public UnityAction onRewardLoadFailed;
    public UnityAction onRewardOpen;
    public UnityAction onRewardClick;
    public UnityAction onRewardPlayError;
    public UnityAction onRewardInterrupt;
    public UnityAction onRewardComplete;



    /// <summary>
    /// Callback compares incoming messages against these strings character for character; a message
    /// that matches none of them is ignored.
    /// </summary>
    const string INIT_SUCCEED = "INIT_SUCCEED";
    const string INIT_FAIL = "INIT_FAIL";


    const string SPLASH_REQUEST = "SPLASH_REQUEST";
    const string SPLASH_LOADED = "SPLASH_LOADED";
    const string SPLASH_FAILED = "SPLASH_FAILED";
    const string SPLASH_IMPRESSION = "SPLASH_IMPRESSION";

    /// <summary>
    /// The constant is named BANNER_IM but holds the full text BANNER_IMPRESSION. The switch
    /// compares values, not constant names.
    /// </summary>
    const string BANNER_IM = "BANNER_IMPRESSION";
    const string BANNER_CLICK = "BANNER_CLICK";
    const string BANNER_FAILED = "BANNER_FAILED";

    const string INTERSTITIAL_REQUESTING = "INTERSTITIAL_REQUESTING";
    const string INTERSTITIAL_LOADED = "INTERSTITIAL_LOADED";
    const string INTERSTITIAL_FAILED = "INTERSTITIAL_FAILED";
    const string INTERSTITIAL_OPEN = "INTERSTITIAL_OPEN";
    const string INTERSTITIAL_CLOSE = "INTERSTITIAL_CLOSE";
    const string INTERSTITIAL_CLICK = "INTERSTITIAL_CLICK";

    const string REWARD_REQUESTING = "REWARD_REQUESTING";
    const string REWARD_LOADED = "REWARD_LOADED";
    const string REWARD_FAILED = "REWARD_FAILED";
    const string REWARD_OPEN = "REWARD_OPEN";
    const string REWARD_CLOSE = "REWARD_CLOSE";
    const string REWARD_PLAY_ERROR = "REWARD_PLAY_ERROR";
    const string REWARD_COMPLETE = "REWARD_COMPLETE";
    const string REWARD_CLICK = "REWARD_CLICK";
    #endregion


    /// <summary>
    /// Dispatches one event string from AndroidCallBack.ADCallback to its handler. A string that
    /// matches no case falls through the switch and does nothing. For example, "REWARD_COMPLETE"
    /// runs onRewardComplete, which includes VideoAwards once Start has run.
    /// </summary>
    public void Callback(string message)
    {
        switch (message)
        {
            case INIT_SUCCEED:
                {
                    isInitAdsSucceed = true;
                    if (onInitAdsSucceed != null)
                        onInitAdsSucceed();
                    break;
                }
            case INIT_FAIL:
                {
                    isInitAdsSucceed = false;
                    if (onInitAdsFailed != null)
                        onInitAdsFailed();
                    break;
                }
            case SPLASH_REQUEST:
                {
                    if (onSplashRequest != null)
                        onSplashRequest();
                    break;
                }
            case SPLASH_LOADED:
                {
                    if (onSplashLoaded != null)
                        onSplashLoaded();
                    break;
                }
            case SPLASH_FAILED:
                {
                    if (onSplashLoadedFailed != null)
                        onSplashLoadedFailed();
                    break;
                }
            case SPLASH_IMPRESSION:
                {
                    if (onSplashImpression != null)
                        onSplashImpression();
                    break;
                }
            case BANNER_IM:
                {
                    if (onBannerImpression != null)
                        onBannerImpression();
                    break;
                }
            case BANNER_FAILED:
                {
                    if (onBannerLoadedFailed != null)
                        onBannerLoadedFailed();
                    break;
                }
            case BANNER_CLICK:
                {
                    if (onBannerClick != null)
                        onBannerClick();
                    break;
                }
            case INTERSTITIAL_REQUESTING:
                {
                    if (onInterstitialRequest != null)
                        onInterstitialRequest();
                    break;
                }
            case INTERSTITIAL_LOADED:
                {
                    if (onInterstitialLoaded != null)
                        onInterstitialLoaded();
                    break;
                }
            case INTERSTITIAL_FAILED:
                {
                    if (onInterstitialLoadedFailed != null)
                        onInterstitialLoadedFailed();
                    break;
                }
            case INTERSTITIAL_OPEN:
                {
                    if (onInterstitialOpen != null)
                        onInterstitialOpen();
                    break;
                }
            case INTERSTITIAL_CLICK:
                {
                    if (onInterstitialClick != null)
                        onInterstitialClick();
                    break;
                }
            case INTERSTITIAL_CLOSE:
                {
                    if (onInterstitialClose != null)
                        onInterstitialClose();
                    break;
                }

            case REWARD_REQUESTING:
                {
                    if (onRewardRequest != null)
                        onRewardRequest();
                    break;
                }
            case REWARD_LOADED:
                {
                    if (onRewardLoaded != null)
                        onRewardLoaded();
                    break;
                }
            case REWARD_FAILED:
                {
                    if (onRewardLoadFailed != null)
                        onRewardLoadFailed();
                    break;
                }
            case REWARD_OPEN:
                {
                    if (onRewardOpen != null)
                        onRewardOpen();
                    break;
                }
            case REWARD_PLAY_ERROR:
                {
                    if (onRewardPlayError != null)
                        onRewardPlayError();
                    break;
                }
            case REWARD_CLICK:
                {
                    if (onRewardClick != null)
                        onRewardClick();
                    break;
                }
            // REWARD_CLOSE is the only message that fires onRewardInterrupt.
            case REWARD_CLOSE:
                {
                    if (onRewardInterrupt != null)
                        onRewardInterrupt();
                    break;
                }
            case REWARD_COMPLETE:
                {
                    if (onRewardComplete != null)
                        onRewardComplete();
                    break;
                }
        }
    }



    /// <summary>
    /// The subscription is made here rather than in Awake, so a REWARD_COMPLETE that arrives before
    /// Start runs pays nothing.
    /// </summary>
    private void Start()
    {
        //观看广告，获取奖励
        onRewardComplete += VideoAwards;
    }

    public void VideoAwards()
    {
        if(VideoType == "DoubleReward")
        {
            //将本局获得的金币翻倍
            GameData.instance.ChangeMoney(PlayerManager.ju_MobileCurrency);
            // Runs the over panel's back button action after the payout.
            OverPanel.instance.BackButtonClick();
        }
        if(VideoType == "Revive")
        {
            // GameRevive clears canRevive, so a revive from this path uses up the round's revive
            // chance.
            GameManager.instance.GameRevive();
        }
        if(VideoType == "PhoneAward")
        {
            // Takes one from m_watchNumber, refreshes the gift button and passes 5 to ChangeMoney,
            // then calls SaveData after both changes.
            GameData.m_watchNumber--;
            GiftPanel.instance.RefreshButton();
            GameData.instance.ChangeMoney(5);
            GameData.instance.SaveData();
        }
    }

    #endregion
}
