/*
 * Shows the end-of-level result for normal and endless levels. Open takes the finished level's
 * data as its first argument, ends the game in PlayerInfo and calls OnRefresh. OnRefresh picks the
 * title and info groups by level type, fills in gold, level, progress or score, and decides which
 * buttons appear. Every button pays out through DoReward, which isPaid limits to one payment, and
 * the leaving buttons close the panel with a callback that ends the level and switches game state.
 * Each close advances the index into the configured list of result reward amounts.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GameResult : UIBase
{
    Animator animator;

    GameObject groupNormalTitle;
    GameObject groupEndlessTitle;

    GameObject groupNormalComplete;
    GameObject groupNormalFail;
    GameObject groupEndlessInfo;
    GameObject groupNormalInfo;

    Image picCloseMask;
    Text lblLevel;
    Text lblLevelSlider;
    Text lblAddGold;
    Text lblRewardValue;
    Text lblScore;
    /// <summary>
    /// Nine progress pips, picSlider1 to picSlider9, which YieldShowProgress reveals one by one.
    /// </summary>
    Image[] levelSliderArray = new Image[9];

    Button btnBack;
    Button btnNext;
    Button btnReward;
    Button btnAgain;

    protected override void InitView()
    {
        base.InitView();

        groupNormalTitle = GetChildElement<Transform>("GroupNormalTitle").gameObject;
        groupEndlessTitle = GetChildElement<Transform>("GroupEndlessTitle").gameObject;

        groupNormalComplete = GetChildElement<Transform>("GroupNormalComplete").gameObject;
        groupNormalFail = GetChildElement<Transform>("GroupNormalFail").gameObject;
        groupEndlessInfo = GetChildElement<Transform>("GroupEndlessInfo").gameObject;
        groupNormalInfo = GetChildElement<Transform>("GroupNormalInfo").gameObject;

        picCloseMask = GetChildElement<Image>("picClosMask");

        lblLevel = GetChildElement<Text>("lblLevel");
        lblLevelSlider = GetChildElement<Text>("lblLevelProgress");
        lblAddGold = GetChildElement<Text>("lblAddGold");
        lblRewardValue = GetChildElement<Text>("lblRewardValue");
        lblScore = GetChildElement<Text>("lblScore");

        btnBack = GameTool.SetBtnFunc(GetChildElement<Button>("btnBack"), OnBtnBackClick);
        btnNext = GameTool.SetBtnFunc(GetChildElement<Button>("btnNext"), OnBtnNextClick);
        btnReward = GameTool.SetBtnFunc(GetChildElement<Button>("btnReward"), OnBtnRewardClick);
        btnAgain = GameTool.SetBtnFunc(GetChildElement<Button>("btnAgain"), OnBtnAgainClick);

        for (int i = 0; i < levelSliderArray.Length; i++)
        {
            levelSliderArray[i] = GetChildElement<Image>($"picSlider{i + 1}");
        }

        animator = GetComponent<Animator>();
    }
    LevelDataBase levelData;
    protected override void Open(params object[] values)
    {
        base.Open(values);

        PlayerInfo.getInstance.EndGame();

        // values[0] must be NormalLevelData in normal levels and EndlessLevelData in endless ones,
        // matching the casts in OnRefresh and the close callbacks.
        levelData = (LevelDataBase)values[0];
        // Cleared on each opening so that this result is paid exactly once.
        isPaid = false;

        animator.Play("Open");

        btnReward.gameObject.SetActive(SDKManager.IsEnabledAd(ADTrigger.GameResult));

        OnRefresh();
    }

    void OnRefresh()
    {
        // Any level type other than Normal gets the endless title and info groups.
        var isNormal = GameManager.Instance.LevelType == LevelType.Normal;

        groupNormalTitle.SetActive(isNormal);
        groupEndlessTitle.SetActive(!isNormal);

        groupNormalInfo.SetActive(isNormal);
        groupEndlessInfo.SetActive(!isNormal);

        // Wraps the index back to the first entry once it runs past the list: with three amounts,
        // index 3 becomes 0. Close increments it, so successive results cycle through the list.
        if (GameConfig.GameResultRewardGoldIndex >= GameConfig.ListGameResultRewardGold.Count)
        {
            GameConfig.GameResultRewardGoldIndex = 0;
        }

        RewardGold = GameConfig.ListGameResultRewardGold[GameConfig.GameResultRewardGoldIndex];

        lblRewardValue.text = "+" + RewardGold.GoldToString();
        lblAddGold.text = "+" + levelData.TriggerGoldCount.GoldToString();

        switch (GameManager.Instance.LevelType)
        {
            case LevelType.Normal:
                var tdata = levelData as NormalLevelData;
                groupNormalComplete.SetActive(tdata.IsComplete);
                groupNormalFail.SetActive(!tdata.IsComplete);
                lblLevel.text = tdata.LevelData.DataTemp.ID.ToString();


                // p is progress as a whole percentage. The pip count is the tens rounded up, less
                // one, with a floor of zero: p = 37 gives 3, rounded up to 4, so 3 pips; p = 0
                // gives 0 pips and p = 100 gives 9, one for each slider image.
                int p = (int)(tdata.LevelProgress * 100);
                int pipCount = (p / 10);
                if (p % 10 > 0) {
                    pipCount++;
                }
                pipCount--;
                if (pipCount < 0) pipCount = 0;

                // All pips are hidden first, so the coroutine reveals them from empty on every
                // opening.
                for (int i = 0; i < levelSliderArray.Length; i++)
                {
                    levelSliderArray[i].gameObject.SetActive(false);
                }

                TaskManager.CreateTask(YieldShowProgress(pipCount));

                lblLevelSlider.text = p.ToString();

                // Next appears only when the level is complete and a level record exists for ID +
                // 1.
                if (DataModuleManger.LevelDataModule.GetDataById(tdata.LevelData.DataTemp.ID + 1) == null)
                {
                    btnNext.gameObject.SetActive(false);
                }
                else
                {
                    btnNext.gameObject.SetActive(tdata.IsComplete);
                }
                btnAgain.gameObject.SetActive(!tdata.IsComplete);
                break;

            case LevelType.EndLess:
                var edata = levelData as EndlessLevelData;
                btnNext.gameObject.SetActive(false);
                btnAgain.gameObject.SetActive(true);
                lblScore.text = edata.Score.ToString();
                break;
        }
    }

    IEnumerator YieldShowProgress(int count)
    {
        var index = 0;

        // Waits 0.5 seconds, then reveals one pip every 0.15 seconds; the index check keeps counts
        // above nine from going past the image array.
        yield return new WaitForSeconds(0.5f);

        while (index < count)
        {
            yield return new WaitForSeconds(0.15f);
            if (index < levelSliderArray.Length)
            {
                levelSliderArray[index].gameObject.SetActive(true);
            }
            index++;
        }
    }

    void OnBtnBackClick()
    {
        // Collected gold is paid on leaving, unless the video already paid it; false leaves out
        // the ad bonus.
        DoReward(false);
        UIManager.getInstance.Close<GameResult>(BackClose);
    }

    void OnBtnNextClick()
    {
        DoReward(false);
        UIManager.getInstance.Close<GameResult>(NextClose);
    }

    void OnBtnRewardClick()
    {
        // The bonus is paid only from the video callback, which adds RewardGold to the level gold;
        // isPaid then stops a later button's DoReward(false) from paying again.
        SDKManager.ShowVideo(ADTrigger.GameResult, () =>
        {
            DoReward(true);
        });
    }

    void OnBtnAgainClick()
    {
        DoReward(false);
        UIManager.getInstance.Close<GameResult>(AgainClose);
    }
    double RewardGold;
    bool isPaid;
    void DoReward(bool isReward)
    {
        if (isPaid)
        {
            return;
        }
        isPaid = true;
        // Example: 120 level gold and a RewardGold of 50 send 170 gold after the video, or 120
        // without it.
        var gold = levelData.TriggerGoldCount;

        if (isReward)
        {
            btnReward.gameObject.SetActive(false);
            gold += RewardGold;
        }

        PlayerInfo.getInstance.SendReward(ItemType.Gold, gold);
    }

    protected override void Close(float time)
    {
        animator.Play("Close");
        // Advances the reward-amount index for the next result, and OnRefresh wraps it. base.Close
        // gets 0.5 seconds whatever time was passed in.
        GameConfig.GameResultRewardGoldIndex++;
        base.Close(0.5f);
    }

    void NextClose()
    {
        System.Action action = () => {

            MapControl.Instance.EndLevel();

            if (GameManager.Instance.LevelType == LevelType.Normal)
            {
                var tdata = levelData as NormalLevelData;
                SDKManager.LogEvent("EnterNext", tdata.LevelData.DataTemp.ID.ToString(), true, tdata.LevelData.DataTemp.ID);

                // Moves the selection to the next level ID; if no record exists for that ID, the
                // game returns to Ready instead of starting a level.
                PlayerInfo.getInstance.SelectLevelId++;

                if (DataModuleManger.LevelDataModule.GetDataById(PlayerInfo.getInstance.SelectLevelId) == null)
                {
                    GameManager.Instance.ChangeState(GameState.Ready);
                    return;
                }
                GameManager.Instance.ChangeState(GameState.Gameing);
            }
            else
            {
                GameManager.Instance.ChangeState(GameState.Ready);
            }
        };
        CheckBoxReward(action);
    }

    void AgainClose()
    {
        // Ends the level and enters Gameing again for either level type; only normal levels log
        // the retry event.
        System.Action action = () => {

            MapControl.Instance.EndLevel();

            if (GameManager.Instance.LevelType == LevelType.Normal)
            {
                var tdata = levelData as NormalLevelData;
                SDKManager.LogEvent("FaildRetry", tdata.LevelData.DataTemp.ID.ToString(), true, tdata.LevelData.DataTemp.ID);
            }
            GameManager.Instance.ChangeState(GameState.Gameing);
        };
        CheckBoxReward(action);
    }

    void BackClose()
    {
        System.Action action = () => {

            // Logs whether the player left after completing or after failing the level, before the
            // level is ended and the game returns to Ready.
            if (GameManager.Instance.LevelType == LevelType.Normal)
            {
                var tdata = levelData as NormalLevelData;

                if (tdata.IsComplete)
                {
                    SDKManager.LogEvent("BackMain", tdata.LevelData.DataTemp.ID.ToString(), true, tdata.LevelData.DataTemp.ID);
                }
                else
                {
                    SDKManager.LogEvent("FaildBackMain", tdata.LevelData.DataTemp.ID.ToString(), true, tdata.LevelData.DataTemp.ID);
                }

            }

            MapControl.Instance.EndLevel();
            GameManager.Instance.ChangeState(GameState.Ready);
        };
        CheckBoxReward(action);
    }

    void CheckBoxReward(System.Action action)
    {
        // Runs the action at once, with no further check.
        action();
    }
}
