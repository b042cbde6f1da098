/*
 * Thin wrappers that turn game events and user properties into the dictionaries PELRINO.Analytics
 * takes. Apart from TrackEvent, which passes its dictionary through, each call builds a fresh
 * single-entry dictionary, so callers pass only a name and a value.
 */
using System.Collections.Generic;
using UnityEngine;

public static class TGAEvent
{
    //上报事件
    public static void TrackEvent(string eventName, Dictionary<string, object> events = null)
    {
        // events defaults to null and is passed through unchanged.
        PELRINO.Analytics.SetThinkTrackEvent(eventName, events);
    }

    //上报新手引导步骤
    public static void TrackGuide(int step)
    {
        Dictionary<string, object> events = new Dictionary<string, object>();
        // The step number goes under the key "step" in a guide_finish event.
        events.Add("step", step);
        PELRINO.Analytics.SetThinkTrackEvent("guide_finish", events);
    }

    //累加用户属性
    public static void TrackUserCumulativeProperty(string propertyName, int cumulativeNum)
    {
        Dictionary<string, object> properties = new Dictionary<string, object>();
        properties.Add(propertyName, cumulativeNum);
        PELRINO.Analytics.SetThinkUserAdd(properties);
    }

    //更新用户属性
    public static void TrackUserUpdateProperty(string propertyName, int latestNum)
    {
        Dictionary<string, object> properties = new Dictionary<string, object>();
        properties.Add(propertyName, latestNum);
        PELRINO.Analytics.SetThinkUser(properties);
    }

    public static void TrackUserUpdateProperty(string propertyName, string latestValue)
    {
        // Same as the int overload, but with a string value.
        Dictionary<string, object> properties = new Dictionary<string, object>();
        properties.Add(propertyName, latestValue);
        PELRINO.Analytics.SetThinkUser(properties);
    }

    //只设置一次的用户属性
    public static void TrackUserOnceProperty(string eventName, string eventProperty)
    {
        // eventName is used as the property key and eventProperty as its value.
        Dictionary<string, object> properties = new Dictionary<string, object>();
        properties.Add(eventName, eventProperty);
        PELRINO.Analytics.SetThinkUserOnce(properties);
    }
}
