/*
 * Plays the character entrance animation. Show takes a pooled instance, parents it under the
 * player's trigger collider and resets its transform. OnShow tints it with the current level's
 * actor colour and starts the clip. After 0.68 seconds the instance returns itself to the pool and
 * then runs the stored callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 角色出场
/// </summary>
public class ActorShow : MonoBehaviour
{
    public Animator animator;
    public SpriteRenderer sprite;
    public Action callBack;
    public static void Show(Action callBack)
    {
        var temp = PoolManager.Spawn<ActorShow>("ActorShow", "Prefab/Game/Actor/",Vector3.zero, SingletonMono<PlayerControl>.Instance.TriggerCollider.transform);
        GameTool.InitTrans(temp.transform);
        temp.callBack = callBack;
        temp.OnShow();
    }
    public void OnShow()
    {
        sprite.color= GameTool.HexToColor(SingletonMono<MapControl>.Instance.GetCurrLevelData.colorGroupDataItem.DataTemp.ActorColor);
        gameObject.SetActive(true);
        animator.Play("ActorShow");
        TaskManager.CreateTask(YieldDes(), true);
    }
    IEnumerator YieldDes()
    {
        yield return new WaitForSeconds(0.68f);
        OnDes();
    }
    public void OnDes()
    {
        // The despawn happens before the callback runs, so the callback sees this object already
        // back in the pool.
        PoolManager.Despawn(gameObject);
        callBack();
    }
}
