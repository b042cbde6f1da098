// Stand-ins for the Java (Android) side that AndroidJavaClass reaches, under their Java names:
// the Unity activity bridge, the ad and analytics SDK and the game's activity. Each call is
// printed by the bridge ("android: Class.method(arguments)"); the SDK answers with the messages
// a finished ad sends back through UnityPlayer.UnitySendMessage, delivered on the next frame.
using UnityEngine;

namespace com.unity3d.player
{
    public class UnityPlayer
    {
        public static object currentActivity => com.bralalia.game.MainActivity.getInstance();

        public static void UnitySendMessage(string gameObject, string method, string message) =>
            Engine.SendMessageNextFrame(gameObject, method, message);
    }
}

namespace com.jf.ads
{
    public class ADsManager
    {
        static readonly ADsManager instance = new ADsManager();

        public static ADsManager getInstance() => instance;

        static void Send(params string[] messages)
        {
            foreach (string m in messages) com.unity3d.player.UnityPlayer.UnitySendMessage("AndroidCallBack", "ADCallback", m);
        }

        public void initSDK(object activity) => Send("INIT_SUCCEED");
        public void LoadSplash() => Send("SPLASH_LOADED", "SPLASH_IMPRESSION");
        public void ShowBanner() => Send("BANNER_IMPRESSION");
        public void HideBanner() { }
        public bool HasInterstitial() => true;
        public bool hasRewardAd() => true;
        public void showInterstitial() => Send("INTERSTITIAL_OPEN", "INTERSTITIAL_CLOSE");
        public void showRewardAd(object activity) => Send("REWARD_OPEN", "REWARD_COMPLETE", "REWARD_CLOSE");
        public void Exit() => Application.Quit();
        public void TD_Event(string eventName, string json) { }
        public void setThinkingDataUserSuperProperty(string json) { }
        public void setThinkingDataUserProperty(string json) { }
        public void setThinkingDataUserOnce(string json) { }
        public void setThinkingDataUserAdd(string json) { }
    }
}

namespace com.bralalia.game
{
    public class MainActivity
    {
        static readonly MainActivity instance = new MainActivity();

        public static MainActivity getInstance() => instance;

        public MainActivity getApplicationContext() => this;
        public void ShowRewardVideoAd() { }
        public void ShowInterstitialAD() { }
        public void ShowBannerAD() { }
        public void HideBannerAD() { }
        public void ExitGame() => Application.Quit();
        public override string ToString() => "MainActivity";
    }
}
