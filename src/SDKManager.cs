/*
 * Routes ad requests and analytics events through the SDK utility singleton, naming each ad
 * placement after its ADTrigger value. ShowVideo logs click, complete and fail events around the
 * ad request and calls the optional callback only on success.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public static class SDKManager
{

    public static void ShowInsertVideo()
    {
        ShowVideo(ADTrigger.InsertVideo);
    }

    public static void ShowVideo(ADTrigger aDTrigger,Action VideoCallBack = null)
    {
        // Logged with isFirst, so the first click ever also sends a one-time event.
        LogEvent(GetTriggerName(aDTrigger)+"_Click", "", true);
        LorbetraSdkUtil.GetInstance().CreateAd(GetTriggerName(aDTrigger), (bool result) =>
        {
            if (result)
            {
                LogEvent(GetTriggerName(aDTrigger)+ "_Complete");
                if(VideoCallBack!=null)
                {
                    VideoCallBack.Invoke();
                }
            }
            else
            {
                LogEvent(GetTriggerName(aDTrigger) + "_Fail");
            }
        });
    }
    public static void ShowBanner(bool isShow = true)
    {

    }

    public static string GetTriggerName(ADTrigger aDTrigger)
    {
        return aDTrigger.ToString();
    }
    public static bool IsEnabledAd(ADTrigger aDTrigger)
    {
        return LorbetraSdkUtil.GetInstance().IsEnabledAd(GetTriggerName(aDTrigger));
    }
    /// <summary>
    /// 埋点
    /// </summary>
    public static void LogEvent(string pointName, string value = "", bool isFirst = false, int levelID = -1)
    {
        LorbetraSdkUtil.GetInstance().LogEvent(pointName, value);
        if (isFirst)
        {
            // A one-time event is sent only while the PlayerPrefs flag named after it plus levelID
            // is unset; with the default levelID the key ends in "-1".
            string pointNameFirst = GameTool.PointNameFirst(pointName, levelID != -1);
            if (!PlayerPrefsTools.GetData(pointNameFirst + levelID))
            {
                PlayerPrefsTools.SetData(pointNameFirst + levelID, true);
                LorbetraSdkUtil.GetInstance().LogEvent(pointNameFirst, value);
            }
        }
    }
    private static Dictionary<string, string> dicValue = new Dictionary<string, string>();
    /// <summary>
    /// 提供多参数的埋点方式
    /// </summary>
    public static void LogEvent(string pointName, params LogEventParams[] value)
    {
        // The shared dictionary is reused on every call; a repeated key keeps its last value.
        dicValue.Clear();
        for (int i = 0; i < value.Length; i++)
        {
            dicValue[value[i].Key] = value[i].Value;
        }
        LorbetraSdkUtil.GetInstance().LogEvent(pointName, dicValue);
    }
}
