/*
 * Provides a lazily created, scene-persistent component that forwards analytics events to the
 * current Android activity through JNI. UMLogEvent logs the pair locally, calls the activity's
 * one-argument method when value is empty and the two-argument one otherwise, and logs any
 * exception instead of throwing.
 */
using UnityEngine;

public class UMengSdk : MonoBehaviour
{

    private static UMengSdk instance;

    public static UMengSdk GetInstance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("UMengSdk").AddComponent<UMengSdk>();
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }

    public void UMLogEvent(string key, string value = "")
    {
        DebugTools.Log(key+"         "+value);

        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                
                if(value == "")
                {
                    jo.Call("UMengLogEvent", key);
                }
                else
                {
                    jo.Call("UMengLogEvent", key, value);
                }
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError("Unity-ShowAD:" + e);
        }
    }
}
