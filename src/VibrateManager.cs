using UnityEngine;

/// <summary>
/// 震动：Unity 的接口没有时长，milliseconds 不起作用
/// </summary>
public static class VibrateManager
{
    public static void Vibrate(long milliseconds)
    {
        Handheld.Vibrate();
    }
}
