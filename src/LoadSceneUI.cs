/*
 * Animates a loading bar. A coroutine started by OnReset moves the shown progress toward the
 * target set by SetProgress at two units per second and draws it as the bar's width. When the
 * target has reached Proportion and the bar has caught up, it invokes the completion callback
 * given to Init. The loop stops only through OnReset or Close.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class LoadSceneUI : UIBase
{
    Image picSlider;
    Text lblSlider;
    
    TaskManager.TaskState loadTask;
    Vector2 sliderSize = new Vector2(0, 3);

    float nowProgress;

    float allProgress;

    float Proportion;

    System.Action onCompleteEvent = null;
  
    protected override void InitView()
    {
        base.InitView();
        picSlider = GetChildElement<Image>("picSlider");
        lblSlider = GetChildElement<Text>("lblSlider");
    }


    public void Init(float Proportion, System.Action onCompleteEvent = null, bool isReset = false)
    {
        if (isReset)
        {
            // Reset runs before the new values are stored, because OnReset zeroes Proportion and
            // clears the callback.
            OnReset();
        }

        this.Proportion = Proportion;

        this.onCompleteEvent = onCompleteEvent;
    }

    public void OnReset()
    {
        onCompleteEvent = null;
        nowProgress = 0;
        allProgress = 0;
        Proportion = 0;
        if (loadTask != null)
        {
            loadTask.Stop();
        }
        loadTask = TaskManager.CreateTask(YieldLoad());
    }

    public void SetProgress(float p)
    {
        allProgress = p;
    }

    IEnumerator YieldLoad()
    {
        yield return null;

        while (true)
        {
            nowProgress += Time.deltaTime * 2;

            if (nowProgress > allProgress)
            {
                nowProgress = allProgress;
            }

            RefreshProgress(nowProgress);
            // The check repeats each frame, so the callback is invoked again on every later frame
            // while both conditions hold.
            if (allProgress >= Proportion && nowProgress >= allProgress)
            {
                nowProgress = Proportion;
                if (onCompleteEvent != null)
                {
                    onCompleteEvent.Invoke();
                }
            }

            yield return null;
        }
    }

    void RefreshProgress(float p)
    {
        float allLength = 99f;
        // Width is p times 99, with the height kept at 3: p = 0.5 gives 49.5 by 3.
        sliderSize.x = p * allLength;
        picSlider.rectTransform.sizeDelta = sliderSize;
    }

    protected override void Close(float time)
    {
        base.Close(time);
        onCompleteEvent = null;
        if (loadTask != null)
        {
            loadTask.Stop();
        }
    }
}
