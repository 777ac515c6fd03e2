/*
 * Level-select button: RefreshItem shows the locked or unlocked look for one level and, if the
 * level is in the module's new-unlock dictionary, plays a one-time unlock animation. A click
 * stores the chosen level id, shows the main view's start mask and switches the game to the
 * Gameing state half a second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainItem : UIBase
{
    private Transform GroupUnlock;  //解锁
    private Transform GroupLock;    //未解锁
    private Text lblLevel;   //关卡等级
    private Button btnClick;

    private Animator animator;
    private Image picDian, picBg1, picLock1;

    private LevelItemData levelItemData; 
    /// <summary>
    /// Child elements are found by their exact hierarchy names, and the picBG button is wired to
    /// OnBtnClick.
    /// </summary>
    protected override void InitView()
    {
        base.InitView();
        GroupUnlock = GetChildElement<Transform>("GroupUnlock");
        GroupLock = GetChildElement<Transform>("GroupLock");
        lblLevel = GetChildElement<Text>("lblLevel");
        btnClick = GameTool.SetBtnFunc(GetChildElement<Button>("picBG"), OnBtnClick);

        animator = GetComponent<Animator>();
        picDian = GetChildElement<Image>("picDian");
        picBg1 = GetChildElement<Image>("picBg (1)");
        picLock1 = GetChildElement<Image>("picLock (1)");
    }

    /// <summary>
    /// 刷新关卡选择组件
    /// </summary>
    /// <param name="levelItemData"></param>
    public void RefreshItem(LevelItemData levelItemData)
    {
        this.levelItemData = levelItemData;
        lblLevel.text = levelItemData.DataTemp.ID.ToString();
        // Both Unlock and Locking use the unlocked group; only Lock shows the lock group.
        GroupUnlock.gameObject.SetActive(levelItemData.LevelState == LevelState.Unlock|| levelItemData.LevelState == LevelState.Locking);
        GroupLock.gameObject.SetActive(levelItemData.LevelState == LevelState.Lock);


        if (DataModuleManger.LevelDataModule.dicNewUnlock.ContainsKey(levelItemData.DataTemp.ID))
        {
            SetActive(picBg1.gameObject, true);
            SetActive(picLock1.gameObject, true);
            SetActive(picDian.gameObject, true);
            animator.Play("LevelUnlock");
            // The id stays in dicNewUnlock until YieldCloseTween removes it, so a refresh during
            // those 0.93 s plays the animation again.
            TaskManager.CreateTask(YieldCloseTween(levelItemData.DataTemp.ID), true);
        }
        else
        {
            SetActive(picBg1.gameObject, false);
            SetActive(picLock1.gameObject, false);
            SetActive(picDian.gameObject, false);
        }
    }
    IEnumerator YieldCloseTween(int levelId)
    {
        yield return new WaitForSeconds(0.93f);
        // Only the background and lock overlays are hidden here; picDian keeps its state until the
        // next RefreshItem.
        SetActive(picBg1.gameObject,false);
        SetActive(picLock1.gameObject,false);
        DataModuleManger.LevelDataModule.dicNewUnlock.Remove(levelId);
    }

    private void SetActive(GameObject obj,bool isActive)
    {
        obj.SetActive(isActive);
    }
    private void OnBtnClick()
    {
        // The SelectLevelId setter also persists the id.
        SingleBase<PlayerInfo>.getInstance.SelectLevelId = levelItemData.DataTemp.ID;
        SingleBase<UIManager>.getInstance.GetView<Main>().ShowStartMask();

        TaskManager.CreateTask(YieldGameing(), true);
    }

    IEnumerator YieldGameing()
    {
        yield return new WaitForSeconds(0.5f);
        SingletonMono<GameManager>.Instance.ChangeState(GameState.Gameing);
    }
}
