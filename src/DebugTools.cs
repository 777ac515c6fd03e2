/*
 * Passes a message straight to Unity's Debug.Log.
 */
using UnityEngine;

public static class DebugTools
{
    public static void Log(object message)
    {
        Debug.Log(message);
    }
}
