// Stand-in for the AppsFlyer Unity plugin v4 (global static class AppsFlyer): prints each call.
using System;
using System.Collections.Generic;
using System.Linq;

public static class AppsFlyer
{
    private static void Print(string what) => Console.WriteLine("[AppsFlyer] " + what);

    public static void setCustomerUserID(string id) => Print("setCustomerUserID " + id);
    public static void setIsDebug(bool debug) => Print("setIsDebug " + debug);
    public static void setAppID(string appId) => Print("setAppID " + appId);
    public static void setAppsFlyerKey(string key) => Print("setAppsFlyerKey " + key);
    public static void trackAppLaunch() => Print("trackAppLaunch");
    public static void init(string devKey) => Print("init " + devKey);

    /// <summary>
    /// Only prints, showing null values as empty braces; the real plugin sends the event to
    /// AppsFlyer.
    /// </summary>
    public static void trackRichEvent(string eventName, Dictionary<string, string> values) =>
        Print("event " + eventName + " {" + string.Join(", ", (values ?? new Dictionary<string, string>()).Select(kv => kv.Key + "=" + kv.Value)) + "}");
}
