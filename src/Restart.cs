/*
 * Revive prompt with a five-second countdown. The player can revive by watching an ad, or with
 * gold priced from GameConfig.ListRestartGoldCost and indexed by PlayerInfo.RestartCount. A
 * TaskManager task runs YieldClose to tick the timer. A timeout or the close button closes with
 * CloseComplete, which moves the game to End. A revive closes with CloseRestart, which calls
 * PlayerInfo.Restart instead. SetTimeState switches among three title objects for the counting,
 * revived and timed-out states.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Restart : UIBase
{
    Animator animator;
    /// <summary>
    /// 关闭按钮
    /// </summary>
    Button btnClose;
    /// <summary>
    /// 复活按钮
    /// </summary>
    Button btnRestart;
    /// <summary>
    /// 金币按钮
    /// </summary>
    Button btnGold;

    /// <summary>
    /// 事件时间
    /// </summary>
    Text lblTime;
    Text lblGold;
    Image picCloseMask;
    Image picProgress;

    GameObject objRestart;
    GameObject objTimeOver;
    GameObject objTiming;

    Animator aniRestart;
    Animator aniTimeOver;
    Animator aniTiming;

    /// <summary>
    /// Handle for the countdown task. Every exit path sets it back to null, and the button paths
    /// stop it first.
    /// </summary>
    TaskManager.TaskState task;

    float closeTime;

    int restartIndex;

    /// <summary>
    /// Set true only when a revive is granted, and reset to false on every Open.
    /// </summary>
    bool isRestart;

    protected override void InitView()
    {
        base.InitView();
        animator = transform.GetComponent<Animator>();
        btnClose = GameTool.SetBtnFunc(GetChildElement<Button>("BtnClose"), OnBtnCloseClick);
        btnRestart = GameTool.SetBtnFunc(GetChildElement<Button>("BtnAD"), OnBtnRestartClick);
        btnGold = GameTool.SetBtnFunc(GetChildElement<Button>("BtnGold"), OnBtnGoldClick);
        lblTime = GetChildElement<Text>("TextNum");
        lblGold = GameTool.FindObj<Text>(btnGold.transform, "Text (1)");
        picCloseMask = GetChildElement<Image>("picClosMask");
        picProgress = GetChildElement<Image>("PicProcess");

        objRestart = GetChildElement<Transform>("PicTitleLive").gameObject;
        objTimeOver = GetChildElement<Transform>("PicTitleDie").gameObject;
        objTiming = GetChildElement<Transform>("PicTitle").gameObject;

        aniRestart = objRestart.GetComponent<Animator>();
        aniTimeOver = objTimeOver.GetComponent<Animator>();
        aniTiming = objTiming.GetComponent<Animator>();
    }

    protected override void Open(params object[] values)
    {
        base.Open(values);
        picCloseMask.gameObject.SetActive(false);
        animator.Play("RestartOpen");
        closeTime = 5;
        restartIndex = SingleBase<PlayerInfo>.getInstance.RestartCount;
        // Counts beyond the price list reuse the last price. For example, with 3 prices and
        // RestartCount 5, the index is clamped to 2.
        if (restartIndex >= GameConfig.ListRestartGoldCost.Count)
        {
            restartIndex = GameConfig.ListRestartGoldCost.Count - 1;
        }
        lblGold.text = GameTool.GoldToString(GameConfig.ListRestartGoldCost[restartIndex]);
        isRestart = false;
        // closeTime is reset to 5 before the task starts, so each opening counts the full time
        // again.
        task = TaskManager.CreateTask(YieldClose(), true);
        SetTimeState(1);
        // The ad revive button is shown only when the SDK reports that trigger as enabled.
        btnRestart.gameObject.SetActive(SDKManager.IsEnabledAd(ADTrigger.ReStartGame));
        
    }

    /// <summary>
    /// 1.计时中
    /// 2.复活
    /// 3.时间结束
    /// </summary>
    /// <param name="state"></param>
    void SetTimeState(int state)
    {
        switch (state)
        {
            case 1:
                objTiming.SetActive(true);
                objTimeOver.SetActive(false);
                objRestart.SetActive(false);
                aniTiming.Play("waitdie");
                break;
            case 2:
                objTiming.SetActive(false);
                objTimeOver.SetActive(false);
                objRestart.SetActive(true);
                aniRestart.Play("Nodie");
                break;
            case 3:
                objTiming.SetActive(false);
                objTimeOver.SetActive(true);
                objRestart.SetActive(false);
                aniTimeOver.Play("DIE");
                break;
        }
    }

    IEnumerator YieldClose()
    {
        // Each frame plays the tick sound and subtracts deltaTime. The label shows truncated whole
        // seconds and the fill grows from 0 to 1. For example, at closeTime 3.7 the label reads
        // "3" and the fill is 1.3 / 5 = 0.26.
        while (closeTime > 0)
        {
            yield return null;
            SingleBase<SoundManager>.getInstance.PlaySound(SoundName.RestartTime);
            closeTime -= Time.deltaTime;
            lblTime.text = ((int)closeTime).ToString();
            picProgress.fillAmount = (5 - closeTime) / 5f;
        }
        // Running out of time shows the timed-out title and closes with CloseComplete, which ends
        // the game.
        SetTimeState(3);
        task = null;
        SingleBase<UIManager>.getInstance.Close<Restart>(CloseComplete);
    }

    void OnBtnCloseClick()
    {
        SetTimeState(3);
        // Stops the countdown so YieldClose cannot also close the view and call CloseComplete a
        // second time.
        task.Stop();
        task = null;
        SingleBase<UIManager>.getInstance.Close<Restart>(CloseComplete);
    }

    void OnBtnRestartClick()
    {
        // The revive runs only if the video SDK invokes OnRestart.
        SDKManager.ShowVideo(ADTrigger.ReStartGame, OnRestart);
    }

    void OnBtnGoldClick()
    {
        // The gold balance must exceed the current price. Otherwise a shortage tip is shown and
        // the prompt stays open.
        if (SingleBase<PlayerInfo>.getInstance.GetItemNum(ItemType.Gold, 0) > GameConfig.ListRestartGoldCost[restartIndex])
        {

            if (GameManager.Instance.LevelType == LevelType.Normal)
            {
                // Normal levels log the current level's ID. Endless runs log a separate event with
                // no ID.
                SDKManager.LogEvent("ReStartGold", MapControl.Instance.NormalLevelData.LevelData.DataTemp.ID.ToString(), true, MapControl.Instance.NormalLevelData.LevelData.DataTemp.ID);
            }
            else if (GameManager.Instance.LevelType == LevelType.EndLess)
            {
                SDKManager.LogEvent("Endless_ReStart", "", false, -1);
            }

            // The price is passed to Cost negated, and the revive then follows the same path as
            // the ad reward.
            SingleBase<PlayerInfo>.getInstance.Cost(ItemType.Gold, -GameConfig.ListRestartGoldCost[restartIndex]);
            OnRestart();
        }
        else
        {
            PopupBoxManager.ShowTip(GameTool.ToLanguage(GameConfig.ShortageOfGold));
        }
    }

    void OnRestart()
    {
        // Shows the revived title, stops the countdown and closes with CloseRestart, so
        // PlayerInfo.Restart runs instead of the End state change.
        SetTimeState(2);
        isRestart = true;
        task.Stop();
        task = null;
        SingleBase<UIManager>.getInstance.Close<Restart>(CloseRestart);
    }

    protected override void Close(float time)
    {
        picCloseMask.gameObject.SetActive(true);
        animator.Play("RestartClose");
        // The incoming time is ignored. The mask is shown, the close animation plays, and the base
        // close always gets a 0.5 delay.
        base.Close(0.5f);
    }

    void CloseComplete()
    {
        GameManager.Instance.ChangeState(GameState.End);
    }

    void CloseRestart()
    {
        SingleBase<PlayerInfo>.getInstance.Restart();
    }
}
