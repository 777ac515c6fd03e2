/*
 * Runs a reward popup where the player spends keys to open up to nine boxes, each giving a
 * weighted random reward that cannot repeat. Open loads the key count and reward pool and resets
 * the boxes; BoxItem clicks ask the ThreeKey view for a reward through RandomBoxReward, which
 * spends a key and refreshes the buttons. When keys run out, watched videos grant three more, up
 * to GameConfig.BoxRewardVideoTotal videos. Close charges the keys, grants every drawn reward and
 * then invokes the callback passed to Open.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;

public class ThreeKey : UIBase
{
    /// <summary>
    /// Box and key slots match the children BoxItem1..BoxItem9 and Pickey1..Pickey3 found in
    /// InitView.
    /// </summary>
    private BoxItem[] BoxItemArray = new BoxItem[9];
    private KeyItem[] KeyItemArray = new KeyItem[3];
    private SequenceFrame picRewardIcon;
    private Button btnVideo;
    private Button btnNoThanks;
    private GameObject groupKeyItem;
    private Button btnClose;
    private Image picCloseMask;
    private Text lblRewardNum;
    protected override void InitView()
    {
        base.InitView();
        for (int i = 0; i < BoxItemArray.Length; i++)
        {
            BoxItemArray[i] = new BoxItem(GetChildElement<Transform>("BoxItem" + (i+1)));
        }
        for (int i = 0; i < KeyItemArray.Length; i++)
        {
            KeyItemArray[i] = new KeyItem(GetChildElement<Transform>("Pickey" + (i+1)));
        }
        picRewardIcon = GetChildElement<SequenceFrame>("PicReward");
        picRewardIcon.enabled = false;
        btnVideo = GameTool.SetBtnFunc(GetChildElement<Button>("ButtonKeyAD"), OnBtnVideoClick);
        btnNoThanks = GameTool.SetBtnFunc(GetChildElement<Button>("NoThanks"), OnBtnNoThanksClick);
        groupKeyItem = GetChildElement<Transform>("GroupKey").gameObject;
        btnClose = GameTool.SetBtnFunc(GetChildElement<Button>("TextClose"), OnBtnCloseClick);
        picCloseMask = GetChildElement<Image>("picCloseMask");
        lblRewardNum = GetChildElement<Text>("lblRewardNum");
    }
    /// <summary>
    /// Videos watched during this opening; reset on Open and compared with the video cap.
    /// </summary>
    private int videoNum;
    /// <summary>
    /// Keys left to spend in this popup; starts from the player's key item count and changes by -1
    /// per box and +3 per video.
    /// </summary>
    private double keyNum;
    public double KeyNum
    {
        get
        {
            return keyNum;
        }
    }
    private System.Action callBack;
    private BoxRewardDataItem dataItem;
    protected override void Open(params object[] values)
    {
        base.Open(values);
        SDKManager.LogEvent("Show3key");
        picCloseMask.gameObject.SetActive(false);
        // values[0] must be an Action; it is stored and invoked at the end of Close.
        callBack = (System.Action)values[0];
        videoNum = 0;
        keyNum = SingleBase<PlayerInfo>.getInstance.GetItemNum(ItemType.Key);
        listReward.Clear();
        dataItem = DataModuleManger.GetDataModule<BoxRewardDataModule>().GetItemData;
        listRewardTemp.Clear();
        // Works on a separate list so removing drawn rewards leaves the data module's list intact.
        listRewardTemp.AddRange(dataItem.listRewardTemp);
        for (int i = 0; i < BoxItemArray.Length; i++)
        {
            BoxItemArray[i].IsOpen = false;
        }
        RefreshBestReward();
        Refresh();
    }

    private void Refresh()
    {
        RefreshKey();
        // With keys left, only the key row shows and the three buttons stay hidden.
        bool haveKey = keyNum > 0;
        groupKeyItem.SetActive(haveKey);

        btnVideo.gameObject.SetActive(!haveKey && SDKManager.IsEnabledAd(ADTrigger.keyOpen));
        btnClose.gameObject.SetActive(!haveKey);
        btnNoThanks.gameObject.SetActive(!haveKey);
        // Out of keys: while videos remain under the cap, offer a video (if the ad is enabled) and
        // No Thanks; after that, offer only Close.
        if (!haveKey)
        {
            bool isCanOpen = videoNum < GameConfig.BoxRewardVideoTotal;
            btnVideo.gameObject.SetActive(isCanOpen && SDKManager.IsEnabledAd(ADTrigger.keyOpen));
            btnNoThanks.gameObject.SetActive(isCanOpen);
            btnClose.gameObject.SetActive(!isCanOpen);
        }
    }
    /// <summary>
    /// Shows the pool's best reward: a four-frame coin animation and amount for gold, or the
    /// actor's icon frames and localized name for a skin.
    /// </summary>
    private void RefreshBestReward()
    {
        int rewardID = DataModuleManger.GetDataModule<BoxRewardDataModule>().GetItemData.DataTemp.BestRewardId;
        BoxRewardDataTemp dataTemp = DataModuleManger.GetDataModule<BoxRewardDataModule>().GetTempData(rewardID);
        int actorID;
        ItemType itemType = dataTemp.GetRewardType(out actorID);
        Sprite[] spriteArray = null;
        switch (itemType)
        {
            case ItemType.Gold:
                spriteArray = new Sprite[4];
                spriteArray[0] = ResourcesManager.GetSprite("Jinbi_01");
                spriteArray[1] = ResourcesManager.GetSprite("Jinbi_02");
                spriteArray[2] = ResourcesManager.GetSprite("Jinbi_03");
                spriteArray[3] = ResourcesManager.GetSprite("Jinbi_04");
                picRewardIcon.animSpeed = 4;
                lblRewardNum.text = GameTool.GoldToString(dataTemp.Num);
                break;
            case ItemType.Skin:
                ActorDataItem dataItem = DataModuleManger.GetDataModule<ActorDataModule>().GetData(actorID);
                spriteArray = new Sprite[dataItem.ListIcon.Count];
                for (int i = 0; i < dataItem.ListIcon.Count; i++)
                {
                    spriteArray[i] = ResourcesManager.GetSprite(dataItem.ListIcon[i]);
                }
                picRewardIcon.animSpeed = 10;
                lblRewardNum.text = GameTool.ToLanguage(dataItem.DataTemp.Name);
                break;
        }
        picRewardIcon.SpriteArray = spriteArray;
        picRewardIcon.enabled = true;
    }
    /// <summary>
    /// Hides all three key icons, then shows the first keyNum of them; e.g. keyNum 2 lights slots 0
    /// and 1. keyNum must not exceed three.
    /// </summary>
    private void RefreshKey()
    {
        for (int i = 0; i < KeyItemArray.Length; i++)
        {
            KeyItemArray[i].SetActive(false);
        }
        for (int i = 0; i < keyNum; i++)
        {
            KeyItemArray[i].SetActive(true);
        }
    }
    protected override void Close(float time)
    {
        picCloseMask.gameObject.SetActive(true);
        base.Close(time);
        // Calls Cost on the key item with keyNum, the count left after boxes and videos, before
        // the drawn rewards are granted.
        SingleBase<PlayerInfo>.getInstance.Cost(ItemType.Key, keyNum,true);
        for (int i = 0; i < listReward.Count; i++)
        {
            int actorID;
            // Gold rewards grant their Num; skin rewards grant the actor ID read from the
            // template.
            ItemType itemType = listReward[i].GetRewardType(out actorID);
            switch (itemType)
            {
                case ItemType.Gold:
                    SingleBase<PlayerInfo>.getInstance.SendReward(itemType, listReward[i].Num,false);
                    break;
                case ItemType.Skin:
                    SingleBase<PlayerInfo>.getInstance.SendReward(itemType, actorID,false);
                    break;
            }
            listReward[i].RewardItemID = -1;
        }
        // Runs after all rewards are granted; a null callback from Open would throw here.
        callBack.Invoke();
    }
    private void OnBtnCloseClick()
    {
        SingleBase<UIManager>.getInstance.Close<ThreeKey>();
    }
    private void OnBtnNoThanksClick()
    {
        // Sends videoNum + 1 as the value; with no videos watched it sends "1".
        SDKManager.LogEvent("click3keynovideo", (videoNum + 1).ToString());
        SingleBase<UIManager>.getInstance.Close<ThreeKey>();
    }
    private void OnBtnVideoClick()
    {
        // DoReward runs only if the ad reports success.
        SDKManager.ShowVideo(ADTrigger.keyOpen, DoReward);
    }
    private void DoReward()
    {
        // Each completed video adds three keys and counts toward the cap checked in Refresh.
        videoNum++;
        keyNum += 3;
        Refresh();
    }

    private List<BoxRewardDataTemp> listRewardTemp = new List<BoxRewardDataTemp>();
    /// <summary>
    /// Maps each reward's inclusive weight range [start, end] to that reward; rebuilt on every
    /// draw.
    /// </summary>
    private Dictionary<int[], BoxRewardDataTemp> dicWeightTable = new Dictionary<int[], BoxRewardDataTemp>();
    /// <summary>
    /// 按概率获取一种奖励
    /// </summary>
    private List<BoxRewardDataTemp> listReward = new List<BoxRewardDataTemp>();
    /// <summary>
    /// Weighted draw without repeats; returns null when no keys are left.
    /// </summary>
    public BoxRewardDataTemp RandomBoxReward()
    {
        if (keyNum <= 0)
        {
            return null;
        }
        dicWeightTable.Clear();

        int tempWeight = 0;
        for (int i = 0; i < listRewardTemp.Count; i++)
        {
            // Ranges are consecutive: weights 5, 3 and 2 give [1,5], [6,8] and [9,10].
            dicWeightTable[new int[] { tempWeight + 1, tempWeight + listRewardTemp[i].Weight }] = listRewardTemp[i];
            tempWeight += listRewardTemp[i].Weight;
        }
        // Integer Range excludes the upper bound, so this yields 1..total, and a roll of 7 picks
        // the second reward. With an empty pool the total is 0, nothing matches and null is
        // returned.
        int randomNum = UnityEngine.Random.Range(1, tempWeight + 1);
        foreach (KeyValuePair<int[], BoxRewardDataTemp> kv in dicWeightTable)
        {
            if (randomNum >= kv.Key[0] && randomNum <= kv.Key[1])
            {
                // The drawn reward leaves the pool so later boxes cannot repeat it, and it is
                // queued for Close to grant.
                listRewardTemp.Remove(kv.Value);
                listReward.Add(kv.Value);
                keyNum--;
                RefreshKey();
                Refresh();
                SDKManager.LogEvent("click3key", listReward.Count.ToString());
                return kv.Value;
            }
        }
        return null;
    }

}
/// <summary>
/// Wraps one box's closed and open faces, its button and its animator; the open face shows the
/// reward icon and label.
/// </summary>
public class BoxItem
{
    private bool isOpen;
    public bool IsOpen
    {
        get
        {
            return isOpen;
        }
        // Closing also forgets the reward so a reopened popup starts blank.
        set
        {
            isOpen = value;
            if (!isOpen)
            {
                dataTemp = null;
            }
            SetState(isOpen);
        }
    }
    public Transform transform;
    public SequenceFrame picIcon;
    public Text lblNum;
    public Button btnClick;
    private GameObject normal;
    private GameObject open;

    private BoxRewardDataTemp dataTemp;
    private Animator animator;
    public BoxItem(Transform transform)
    {
        this.transform = transform;
        isOpen = false;
        picIcon = GameTool.FindObj<SequenceFrame>(transform, "Open/Image");
        picIcon.enabled = false;
        btnClick = GameTool.SetBtnFunc(GameTool.FindObj<Button>(transform, "Normal"), OnBtnClick);
        lblNum = GameTool.FindObj<Text>(transform, "Open/Text");
        normal = GameTool.FindObj<Transform>(transform, "Normal").gameObject;
        open = GameTool.FindObj<Transform>(transform, "Open").gameObject;
        animator = transform.GetComponent<Animator>();
    }
    /// <summary>
    /// Opening delays the visual refresh by 0.8 s; OnBtnClick sets IsOpen before it assigns
    /// dataTemp, so an immediate refresh would find no reward to show.
    /// </summary>
    private void SetState(bool isOpen)
    {
        if (isOpen)
        {
            TaskManager.CreateTask(YieldRefresh());
        }
        else
        {
            Refresh();
        }
    }
    private System.Collections.IEnumerator YieldRefresh()
    {
        yield return new WaitForSeconds(0.8f);
        Refresh();
    }
    /// <summary>
    /// Toggles the faces, then for an open box with a reward shows either gold frames and amount or
    /// skin frames and name, as in the ThreeKey best-reward view.
    /// </summary>
    private void Refresh()
    {
        open.SetActive(isOpen);
        normal.SetActive(!isOpen);
        if (isOpen&&dataTemp!=null)
        {
            int actorID;
            ItemType itemType = dataTemp.GetRewardType(out actorID);
            Sprite[] spriteArray = null;
            switch (itemType)
            {
                case ItemType.Gold:
                    spriteArray = new Sprite[4];
                    spriteArray[0] = ResourcesManager.GetSprite("Jinbi_01");
                    spriteArray[1] = ResourcesManager.GetSprite("Jinbi_02");
                    spriteArray[2] = ResourcesManager.GetSprite("Jinbi_03");
                    spriteArray[3] = ResourcesManager.GetSprite("Jinbi_04");
                    lblNum.text = GameTool.GoldToString(dataTemp.Num);
                    picIcon.animSpeed = 4;
                    break;
                case ItemType.Skin:
                    ActorDataItem dataItem = DataModuleManger.GetDataModule<ActorDataModule>().GetData(actorID);
                    spriteArray = new Sprite[dataItem.ListIcon.Count];
                    for (int i = 0; i < dataItem.ListIcon.Count; i++)
                    {
                        spriteArray[i] = ResourcesManager.GetSprite(dataItem.ListIcon[i]);
                    }
                    lblNum.text = GameTool.ToLanguage(dataItem.DataTemp.Name);
                    picIcon.animSpeed = 10;
                    break;
            }
            picIcon.SpriteArray = spriteArray;
            picIcon.enabled = true;
        }
    }
    /// <summary>
    /// Ignores clicks on an open box or when ThreeKey has no keys; otherwise plays OpenKeyBox,
    /// marks the box open and draws its reward.
    /// </summary>
    public void OnBtnClick()
    {
        if (IsOpen)
        {
            return;
        }
        if (SingleBase<UIManager>.getInstance.GetView<ThreeKey>().KeyNum <= 0)
        {
            return;
        }
        animator.Play("OpenKeyBox");
        IsOpen = true;
        dataTemp = SingleBase<UIManager>.getInstance.GetView<ThreeKey>().RandomBoxReward();
    }
}
/// <summary>
/// Shows or hides the used-key image PickeyUse under one key slot.
/// </summary>
public class KeyItem
{
    public Transform transform;
    public Image picKeyIcon;
    public KeyItem(Transform transform)
    {
        this.transform = transform;
        picKeyIcon = GameTool.FindObj<Image>(transform, "PickeyUse");
    }
    public void SetActive(bool isActive)
    {
        picKeyIcon.gameObject.SetActive(isActive);
    }
}
