/*
 * Collects the UITweener components found under a transform when constructed, then resets, plays,
 * plays forward or disables those whose triggerType matches. When the group is nonzero, matching
 * is also narrowed by triggerGroup. Each constructor gathers the list and immediately applies one
 * action. DoClear empties the list and returns null.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UITween
/// </summary>
public class TweenElement
{
    /// <summary>
    /// Filled once per constructor and never refreshed; each loop skips entries that now compare
    /// equal to null, such as destroyed components.
    /// </summary>
    private List<UITweener> listTween = new List<UITweener>();//類型容器
    /// <summary>
    /// 父親的控制方式  不播放   從 父親類型 進行 重置
    /// </summary>
    public TweenElement(Transform mMain, TweentriggerType mType , bool isReset , int mGroup = 0)
    {      
        listTween.AddRange(mMain.GetComponentsInChildren<UITweener>());//拿取子物件的類型       
        // This overload only rewinds matching tweens to their start and does not play them.
        ResetTween(mType, mGroup);
    }
    public void ResetTween(TweentriggerType mType, int mGroup = 0)
    {
        // A group of 0 skips the group check, so a tween in group 3 still matches; with mGroup 3,
        // only tweens in group 3 match.
        for (int i = 0; i < listTween.Count; i++)
        {
            if (mGroup != 0)
            {
                if (listTween[i] != null && listTween[i].triggerType == mType && listTween[i].triggerGroup == mGroup)//判定觸發類型 reset-demo
                {
                    listTween[i].ResetToBeginning(false);
                }
            }
            else
            {
                if (listTween[i] != null && listTween[i].triggerType == mType)//判定觸發類型 reset-demo
                {
                    listTween[i].ResetToBeginning(false);
                }
            }           
        }
    }

    public TweenElement(Transform mMain, TweentriggerType mType, int mGroup = 0)
    {
        listTween.AddRange(mMain.GetComponentsInChildren<UITweener>());//拿取子物件的類型
        // Matching tweens are rewound and played as soon as the element is built.
        PlayAsType(mType, mGroup);
    }
    public TweenElement(Transform mMain, TweentriggerType mType, TweenElementInitType mInitType, int mGroup = 0)
    {
        listTween.AddRange(mMain.GetComponentsInChildren<UITweener>());//拿取子物件的類型
        // Any other init type leaves the gathered tweens untouched.
        switch (mInitType)
        {          
            case TweenElementInitType.Stop:
                StopTween(mType, mGroup);
                break;
            case TweenElementInitType.PlayForward:
                PlayForwardAsType(mType, mGroup);
                break;
        }
    }
    /// <summary>
    /// 重置 並且 播放物件
    /// </summary>
    public void PlayAsType(TweentriggerType mType, int mGroup = 0)
    {      
        for (int i = 0; i < listTween.Count; i++)
        {
            if (mGroup != 0)
            {
                if (listTween[i] != null && listTween[i].triggerType == mType && listTween[i].triggerGroup == mGroup)//判定觸發類型 reset-demo
                {
                    // Rewinding before Play(true) makes each play start from the beginning rather
                    // than from wherever the tween currently stands.
                    listTween[i].ResetToBeginning(false);
                    listTween[i].Play(true);
                }
            }
            else
            {
                if (listTween[i] != null && listTween[i].triggerType == mType)//判定觸發類型 reset-demo
                {
                    listTween[i].ResetToBeginning(false);
                    listTween[i].Play(true);
                }
            }
        }

    }
    /// <summary>
    /// 先設定起始 並且 PlayForward
    /// </summary>
    public void PlayForwardAsType(TweentriggerType mType, int mGroup = 0)
    {
        for (int i = 0; i < listTween.Count; i++)
        {
            if (mGroup != 0)
            {
                if (listTween[i] != null && listTween[i].triggerType == mType && listTween[i].triggerGroup == mGroup)
                {
                    // Unlike PlayAsType, no ResetToBeginning call comes before this, so the start
                    // state is not forced first.
                    listTween[i].PlayForward();
                }
            }
            else
            {
                if (listTween[i] != null && listTween[i].triggerType == mType)
                {
                    listTween[i].PlayForward();
                }
            }
        }
    }
    public void StopTween(TweentriggerType mType, int mGroup = 0)
    {
        for (int i = 0; i < listTween.Count; i++)
        {
            if (mGroup != 0)
            {
                if (listTween[i] != null && listTween[i].triggerType == mType && listTween[i].triggerGroup == mGroup)
                {
                    // Disabling the component stops the tween without rewinding it.
                    listTween[i].enabled = false;
                }
            }
            else
            {
                if (listTween[i] != null && listTween[i].triggerType == mType)
                {
                    listTween[i].enabled = false;//將tween效果暫停
                }
            }
        }
    }
    /// <summary>
    /// Disables every remaining tween whatever its type or group.
    /// </summary>
    public void StopTweenAll()
    {
        for (int i = 0; i < listTween.Count; i++)
        {
            if (listTween[i] != null)
                listTween[i].enabled = false;
        }
    }
    public TweenElement DoClear()
    {
        for (int i = 0; i < listTween.Count; i++)
        {
            if (listTween != null)
                listTween[i] = null;
        }
        // Only references are dropped; the tween components themselves stay on their objects.
        listTween.Clear();
        // Returning null lets a caller write element = element.DoClear() and drop its own
        // reference in the same step.
        return null;
    }

    public TweenElement DoClear(TweentriggerType mType, int mGroup = 0)
    {
        // Matching tweens are rewound and played before the list is emptied, so they keep running
        // after this element lets go of them.
        PlayAsType(mType, mGroup);//播放物件
        for (int i = 0; i < listTween.Count; i++)
        {
            if (listTween != null)
                listTween[i] = null;
        }
        listTween.Clear();
        return null;
    }
}
