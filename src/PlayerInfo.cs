/*
 * Singleton holding the player's persistent profile and per-run state. Init loads the level ids,
 * best endless score and equipped actor from PlayerPrefsTools and subscribes to actor equip
 * events; property setters write back to storage on every set. StartGame, OnDie, Restart and
 * EndGame bracket a run and forward to PlayerControl, and EndGame also rolls whether a reward box
 * appears. Items are stored as doubles under keys built from the item type, and Cost is the only
 * write path, raising ITEM_NUM_CHANGE.
 */
using UnityEngine;

public class PlayerInfo : SingleBase<PlayerInfo>
{
    private int currLevelId;

    /// <summary>
    /// 当前关卡
    /// </summary>
    public int CurrLevelId
    {
        get => currLevelId;
        // Each assignment persists immediately; Init sets the backing field directly, which skips
        // this save.
        set
        {
            currLevelId = value;
            PlayerPrefsTools.SetData("CurrLevel", currLevelId);
        }
    }

    private int selectLevelId;
    /// <summary>
    /// 选择关卡
    /// </summary>
    public int SelectLevelId
    {
        get => selectLevelId;
        set
        {
            selectLevelId = value;
            PlayerPrefsTools.SetData("SelectLevelId", selectLevelId);
        }
    }

    private bool isDie; //是否死了
    public bool IsDie => isDie; //是否死了

    private ActorDataItem currActor;    //当前角色
    public ActorDataItem CurrActor => currActor;    //当前角色

    private bool isShowBoxReward;   //是否显示宝箱奖励
    public bool IsShowBoxReward => isShowBoxReward;

    private float boxShowProbability;   //宝箱概率
    private int boxRewardMultiple = 1;     //宝箱产出倍数
    public int BoxRewardMultiple => boxRewardMultiple;

    private int gameCount;  //总通关次数
    public int GameCount => gameCount;

    private double endLessBestScore;    //无尽模式历史最高分数
    public double EndLessBestScore
    {
        get => endLessBestScore;
        set
        {
            endLessBestScore = value;
            PlayerPrefsTools.SetData("EndLessBestScore", endLessBestScore);
        }
    }

    private int restartCount;   //复活次数

    public int RestartCount => restartCount;   //复活次数

    public void Init()
    {
        // Defaults apply when nothing is stored: level 1, selected level 1, best score 0, actor 1.
        currLevelId = PlayerPrefsTools.GetData("CurrLevel", 1);
        selectLevelId = PlayerPrefsTools.GetData("SelectLevelId", 1);
        endLessBestScore = PlayerPrefsTools.GetData("EndLessBestScore", (double)0);
        int actorID = PlayerPrefsTools.GetData("CurrActorID", 1);
        currActor = DataModuleManger.ActorDataModule.GetData(actorID);

        // OnActorEquip expects the event argument to be a boxed int actor id.
        EventManager.Add("OnActorEquip", OnActorEquip);
    }


    /// <summary>
    /// 开始游戏
    /// </summary>
    public void StartGame()
    {
        restartCount = 0;
        isDie = false;
        SingletonMono<PlayerControl>.Instance.StartGame();
        // gameCount lives only in memory and drives the box chance in EndGame; the stored
        // GameTotal item is raised by 1.
        gameCount++;
        Cost(ItemType.GameTotal, 1);
    }
    public void OnDie()
    {
        // Guarded so repeated hits in one death run the effects once; Restart clears the flag.
        if (IsDie) return;
        isDie = true;
        SingleBase<SoundManager>.getInstance.PlaySound(SoundName.TriggerBox);
        SingletonMono<PlayerControl>.Instance.OnPlayerDie();   
        if (SingletonMono<GameManager>.Instance.LevelType == LevelType.Normal)
        {
            SDKManager.LogEvent("DieLevel", SingletonMono<MapControl>.Instance.NormalLevelData.LevelData.DataTemp.ID.ToString(),true, SingletonMono<MapControl>.Instance.NormalLevelData.LevelData.DataTemp.ID);
        }
        else
        {
            SDKManager.LogEvent("DieLevel", "", false, -1);
        }
    }

    public void Restart()
    {
        // Ignored unless dead, so restartCount counts only real revivals.
        if (IsDie)
        {
            isDie = false;
            restartCount++;
            SingletonMono<PlayerControl>.Instance.OnPlayerRestart();
        }
    }

    private void OnActorEquip(object v)
    {
        int id = (int)v;
        PlayerPrefsTools.SetData("CurrActorID", id);
        currActor = DataModuleManger.ActorDataModule.GetData(id);
        SingletonMono<PlayerControl>.Instance.OnLoadActor(currActor);
    }


    public void EndGame()
    {
        SingletonMono<PlayerControl>.Instance.EndGame();
        // While no box is pending, each ended run adds the value of the first entry, in the
        // dictionary's order, whose key is at least gameCount. The chance builds up until a box
        // shows or OnBoxReward resets it.
        if (!isShowBoxReward)
        {
            foreach (var item in GameConfig.DicBoxShowProbability)
            {
                if (gameCount <= item.Key)
                {
                    boxShowProbability += item.Value;
                    break;
                }
            }
            // Random.Range(1, 101) on ints returns 1 to 100, so a chance of 0.25 becomes 25 and
            // succeeds on rolls 1 to 25, a 25% roll; a chance of 1 or more always succeeds.
            if (UnityEngine.Random.Range(1, 101) <= (int)(boxShowProbability * 100))
            {
                isShowBoxReward = true;
                // The upper bound gets +1 because the int overload excludes its max: a range of
                // [1, 3] yields 1, 2 or 3.
                boxRewardMultiple = Random.Range(GameConfig.BoxRewardMultiple[0], GameConfig.BoxRewardMultiple[1] + 1);
            }
        }
    }

    /// <summary>
    /// 获得奖励
    /// </summary>
    public void OnBoxReward()
    {
        isShowBoxReward = false;
        boxShowProbability = 0;
        // Gold granted is the rolled multiple times BoxRewardGoldValue, e.g. a multiple of 3 with
        // a gold value of 100 gives 300.
        double reward = boxRewardMultiple;
        reward *= GameConfig.BoxRewardGoldValue;

        SendReward(ItemType.Gold, reward);
        EventManager.Call("OnBoxReward");
    }

    #region 道具

    /// <summary>
    /// 获得道具数量
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public double GetItemNum(ItemType type, double defValue = 0)
    {
        // Counts are stored per type under Item_ plus the enum name, e.g. Item_Gold, with defValue
        // passed as the default.
        return PlayerPrefsTools.GetData($"Item_{type.ToString()}", defValue);
    }
    /// <summary>
    /// 存储
    /// </summary>
    /// <param name="type"></param>
    /// <param name="value"></param>
    private void SetItemNum(ItemType type, double value)
    {
        PlayerPrefsTools.SetData($"Item_{type.ToString()}", value);
    }
    /// <summary>
    /// 消费
    /// </summary>
    /// <param name="type"></param>
    /// <param name="value"></param>
    /// <param name="isReset">是否重置为指定值</param>
    public void Cost(ItemType type, double value, bool isReset = false)
    {
        // With isReset the value replaces the count; otherwise it is added, so a negative value
        // spends. Listeners receive the type after the save.
        if (isReset)
        {
            SetItemNum(type, value);
        }
        else
        {
            double itemValue = GetItemNum(type);
            SetItemNum(type, itemValue + value);
        }
        EventManager.Call("ITEM_NUM_CHANGE", type);
    }

    /// <summary>
    /// 发送奖励
    /// </summary>
    /// <param name="type"></param>
    /// <param name="isShowBox">是否弹窗到奖励界面</param>
    public void SendReward(ItemType type, double value, bool isShowBox = false)
    {
        Cost(type, value);

        // For skins the value is the actor id: it is added to the Skin count and also unlocks that
        // actor.
        if (type == ItemType.Skin)
        {
            DataModuleManger.ActorDataModule.Unlock((int)value);
        }
        if (isShowBox)
        {
            // Popups exist only for Gold and Skin; Diamond and GameTotal show nothing.
            switch (type)
            {
                case ItemType.Gold:
                    PopupBoxManager.Show(new PopupBoxData()
                    {
                        icon = GetItemIcon(type),
                        info = GameTool.ToLanguage(1037).Replace("XXX", GameTool.GoldToString(value)),
                        title = GameTool.ToLanguage(1038),
                        btnYesText = GameTool.ToLanguage(1042),
                        PopupBoxType = PopupBoxType.Yes,
                        num = 0
                    });
                    break;
                case ItemType.Diamond:
                    break;
                case ItemType.Skin:
                    ActorDataItem actorData = DataModuleManger.ActorDataModule.GetData((int)value);
                    PopupBoxManager.Show(new PopupBoxData()
                    {
                        icon = GetItemIcon(type, actorData.DataTemp.ImageName),
                        info = GameTool.ToLanguage(1041),
                        title = GameTool.ToLanguage(1040),
                        btnYesText = GameTool.ToLanguage(1042),
                        PopupBoxType = PopupBoxType.Yes,
                        num = 0
                    });
                    break;
                case ItemType.GameTotal:
                    break;
            }
        }

    }

    /// <summary>
    /// 获得物品图标
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public Sprite GetItemIcon(ItemType type, string name = "")
    {
        switch (type)
        {
            case ItemType.Diamond:
                return ResourcesManager.GetSprite("U_zhujiemian_019", true);
            case ItemType.Gold:
                return ResourcesManager.GetSprite("U_Z_zhujiemian019", true);
            case ItemType.Skin:
                return ResourcesManager.GetSprite(name, true);
        }
        // Types without a case return null.
        return null;
    }

    #endregion

    public void SaveData()
    {
    }
}
