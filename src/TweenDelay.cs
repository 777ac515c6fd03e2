/*
 * Switches one UITweener's delay between the value it had at InitTween and that value plus an
 * offset. InitTween must run first; before it, both switch methods do nothing.
 */
using UnityEngine;

/// <summary>
/// 
/// 每個UiTweener元件 將回傳預設的Delay值
/// TweenDelay將取得該值並ADD
/// 
/// (記得要在OnFinished 事件 填寫 Tween.DelayChange.RecoveryDelay)
/// (記得要在OnFinished 事件 填寫 Tween.DelayChange.ChangeDelay)
/// 
/// </summary>
public class TweenDelay : MonoBehaviour
{
    float currDelay;
    float changeDelay;
    UITweener myTween;

    public void InitTween( UITweener tween , float cDelay)
    {
        myTween = tween;
        currDelay = myTween.delay;
        changeDelay = myTween.delay + cDelay;
        // Example: delay 0.5 with cDelay -1 gives -0.5, which is raised to 0.
        if ( changeDelay < 0 )
        {
            changeDelay = 0;
        }
    }
    public void ChangeDelay()
    {
        if ( myTween != null)
        {
            myTween.delay = changeDelay;
        }
    }
    public void RecoveryDelay()
    {
        if (myTween != null)
        {
            myTween.delay = currDelay;
        }
    }
}
