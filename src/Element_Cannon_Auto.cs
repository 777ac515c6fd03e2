/*
 * Cannon that launches on its own. Each entry cancels any pending launch task and starts a new
 * one, which calls OnExit after delayLaunchTime seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 自动发射炮筒
/// </summary>
public class Element_Cannon_Auto : Element_Cannon_Base
{
    [Header("延迟发射时间")]
    public float delayLaunchTime=0.1f;

    TaskManager.TaskState yieldLaunch;
    public override void OnEnter()
    {
        base.OnEnter();
        // Stopping the old task keeps a quick re-entry from firing two launches.
        if (yieldLaunch != null)
        {
            yieldLaunch.Stop();
            yieldLaunch = null;
        }
        yieldLaunch= TaskManager.CreateTask(YieldLaunch(), true);
    }
    private IEnumerator YieldLaunch()
    {
        yield return new WaitForSeconds(delayLaunchTime);
        OnExit();
    }
    public override void OnExit()
    {
        base.OnExit();
    }
}
