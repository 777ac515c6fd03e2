// Stand-in for the ad and analytics SDK's LorbetraSdkUtil, as SDKManager calls it: no ad is shown and
// nothing is sent; ad requests and events print one line each on standard output. Leaves out the ad
// networks, banners, consent and event upload.
using System;
using System.Collections.Generic;
using System.Linq;

public class LorbetraSdkUtil
{
    static LorbetraSdkUtil instance;

    public static LorbetraSdkUtil GetInstance()
    {
        if (instance == null)
        {
            instance = new LorbetraSdkUtil();
        }
        return instance;
    }

    public bool IsEnabledAd(string placement)
    {
        return true;
    }

    /// <summary>Answers at once that the video was watched to its end.</summary>
    public void CreateAd(string placement, Action<bool> callback)
    {
        Console.WriteLine("[SDK] ad " + placement + " watched");
        callback(true);
    }

    public void LogEvent(string eventName, string value)
    {
        Console.WriteLine(("[SDK] event " + eventName + " " + value).TrimEnd());
    }

    public void LogEvent(string eventName, Dictionary<string, string> values)
    {
        Console.WriteLine(("[SDK] event " + eventName + " " + string.Join(",", values.Select(x => x.Key + "=" + x.Value))).TrimEnd());
    }
}
