/*
 * Forwards analytics calls to a Java singleton on Android. Each method serializes its dictionary
 * to a JSON string with Newtonsoft.Json and passes it to a named Java method, together with the
 * event name for event tracking. The Java object is fetched once, when the class is first used,
 * and every call is skipped while it is null.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

namespace PELRINO
{
    /// <summary>
    /// 第三方的分析，都放在这
    /// </summary>
    public class Analytics
    {
        /// <summary>
        /// This static initializer runs on the first use of Analytics, so the Java class and its
        /// getInstance method must be reachable at that moment.
        /// </summary>
        private static AndroidJavaObject AnalyticsInstance = new AndroidJavaClass("com.jf.ads.ADsManager").CallStatic<AndroidJavaObject>("getInstance");

        /// <summary>
        /// 事件追踪接口
        /// </summary>
        /// <param name="eventName"> 事件名称</param>
        /// <param name="dict">附带的参数</param>
        public static void SetThinkTrackEvent(string eventName, Dictionary<string, object> dict = null)
        {
            // Null or empty names are dropped, but a null dict is still sent, because JsonConvert
            // serializes it as the text null.
            if (string.IsNullOrEmpty(eventName))
            {
                return;
            }

            if (AnalyticsInstance != null)
            {
                AnalyticsInstance.Call("TD_Event", eventName, JsonConvert.SerializeObject(dict));
            }
        }

        /// <summary>
        /// 设置事件属性
        /// </summary>
        /// <param name="dict"></param>
        public static void SetThinkSuperProperties(Dictionary<string, object> dict)
        {
            // Unlike event tracking, a null dictionary here sends nothing.
            if (dict == null)
            {
                return;
            }

            if (AnalyticsInstance != null)
            {
                AnalyticsInstance.Call("setThinkingDataUserSuperProperty", JsonConvert.SerializeObject(dict));
            }
        }

        /// <summary>
        /// 设置账户属性
        /// </summary>
        public static void SetThinkUser(Dictionary<string, object> dict)
        {
            if (dict == null)
            {
                return;
            }

            if (AnalyticsInstance != null)
            {
                AnalyticsInstance.Call("setThinkingDataUserProperty", JsonConvert.SerializeObject(dict));
            }
        }

        /// <summary>
        /// 设置只添加一次的账户属性
        /// </summary>
        /// <param name="dict"></param>
        public static void SetThinkUserOnce(Dictionary<string, object> dict)
        {
            // Same null guard and serialization as SetThinkUser; only the Java method name
            // differs.
            if (dict == null)
            {
                return;
            }
            if (AnalyticsInstance != null)
            {
                AnalyticsInstance.Call("setThinkingDataUserOnce", JsonConvert.SerializeObject(dict));
            }
        }


        /// <summary>
        /// 设置累加账户属性
        /// </summary>
        /// <param name="dict"></param>
        public static void SetThinkUserAdd(Dictionary<string, object> dict)
        {
            if (dict == null)
            {
                return;
            }
            if (AnalyticsInstance != null)
            {
                AnalyticsInstance.Call("setThinkingDataUserAdd", JsonConvert.SerializeObject(dict));
            }
        }
    }
}
