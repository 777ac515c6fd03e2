/*
 * One shop card for an actor. RefreshItem fills it from an ActorDataItem and shows at most one
 * action, chosen by unlock, equip and currency state: the equipped marker, the equip button, a
 * gold buy button or a video button. Selection is shared through EventManager: a card raises
 * OnSelectShopItem with its ID, and every active card marks itself selected only when that ID
 * matches its own. Buying calls Unlock, which plays the lock tip's frame animation and, when it
 * ends, refreshes the card and selects it; an OnActorEquip event refreshes every active card.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopGroupItem : UIBase
{
    Text lblName;
    Text lblDes;
    Image picIcon;
    GameObject objEquipTip;
    GameObject objLockTip;
    Button btnEquip;
    Button btnVideo;

    Button btnGold;
    Text lblGold;
    GameObject objSelect;
    Button btnSelect;

    SequenceFrame sequenceFrame;
    SequenceFrame unlockTween;

    GameObject btnEquiped;

    Text lblVideoNum;
    protected override void InitView()
    {
        base.InitView();

        lblName = GetChildElement<Text>("Title");
        lblDes = GetChildElement<Text>("Des");
        picIcon = GetChildElement<Image>("Role");
        objEquipTip = GetChildElement<Transform>("Equip").gameObject;
        objSelect = GetChildElement<Transform>("Chosse").gameObject;
        objLockTip = GetChildElement<Transform>("Lock").gameObject;

        btnEquip = GameTool.SetBtnFunc(GetChildElement<Button>("btnEquip"), OnBtnEquipClick);
        btnVideo = GameTool.SetBtnFunc(GetChildElement<Button>("btnVideo"), OnBtnVideoClick);
        btnGold = GameTool.SetBtnFunc(GetChildElement<Button>("btnGold"), OnBtnGoldClick);
        btnSelect = GameTool.SetBtnFunc(GetChildElement<Button>("btnSelect"), OnBtnSelectClick);

        lblGold = GameTool.FindObj<Text>(btnGold.transform, "Text");

        btnEquiped = GetChildElement<Transform>("btnEquiped").gameObject;

        sequenceFrame = picIcon.GetComponent<SequenceFrame>();

        unlockTween = objLockTip.GetComponent<SequenceFrame>();

        lblVideoNum = GetChildElement<Text>("lblVideoNum");
    }

    ActorDataItem actorData;
    bool isSelect;

    public void RefreshItem(ActorDataItem actorData, bool isNormalSelect = false)
    {
        // Turns the unlock animation off; Unlock re-enables it, and its completion handler calls
        // this method, which switches it off again.
        unlockTween.enabled = false;

        this.actorData = actorData;

        lblName.text = GameTool.ToLanguage(actorData.DataTemp.Name);
        lblDes.text = GameTool.ToLanguage(actorData.DataTemp.Des);
        lblGold.text = actorData.DataTemp.CurrencyCost;

        // The first icon is the still sprite, and the full ListIcon list becomes the frame
        // sequence below, so ListIcon must hold at least one entry.
        picIcon.sprite = ResourcesManager.GetSprite(actorData.ListIcon[0]);

        objEquipTip.SetActive(actorData.IsEquip);
        objLockTip.SetActive(!actorData.IsUnlock);

        var spArray = new Sprite[actorData.ListIcon.Count];
        for (int i = 0; i < actorData.ListIcon.Count; i++)
        {
            spArray[i] = ResourcesManager.GetSprite(actorData.ListIcon[i]);
        }
        sequenceFrame.SpriteArray = spArray;

        // This only ever sets the selection; a false argument leaves the current state as it is.
        if (isNormalSelect)
        {
            IsSelect = true;
        }

        btnEquiped.gameObject.SetActive(actorData.IsUnlock && actorData.IsEquip);
        btnEquip.gameObject.SetActive(actorData.IsUnlock && !actorData.IsEquip);

        btnGold.gameObject.SetActive(!actorData.IsUnlock && actorData.CurrencyType == CurrencyType.Gold);
        btnVideo.gameObject.SetActive(!actorData.IsUnlock && actorData.CurrencyType == CurrencyType.Video && SDKManager.IsEnabledAd(ADTrigger.GetActor));

        if (!actorData.IsUnlock && actorData.CurrencyType == CurrencyType.Video)
        {
            // Shows videos watched against the count needed, for example "2/3" when CurrencyCost
            // is 3.
            lblVideoNum.text = $"{actorData.VideoNum}/{actorData.DataTemp.CurrencyCost}";
        }
    }

    protected override void OnActive()
    {
        base.OnActive();
        EventManager.Add("OnActorEquip", OnActorEquip);
        EventManager.Add("OnSelectShopItem", OnSelectChange);
    }

    protected override void OnDisActive()
    {
        base.OnDisActive();
        EventManager.Remove("OnActorEquip", OnActorEquip);
        EventManager.Remove("OnSelectShopItem", OnSelectChange);
    }

    private void OnBtnEquipClick()
    {
        if (actorData.IsUnlock && !actorData.IsEquip)
        {
            DataModuleManger.ActorDataModule.Equip(actorData.DataTemp.ID);

            // Equipping also broadcasts this card as the selection.
            OnBtnSelectClick();
        }
    }

    private void OnBtnVideoClick()
    {
        if (!actorData.IsUnlock && actorData.CurrencyType == CurrencyType.Video)
        {
            SDKManager.ShowVideo(ADTrigger.GetActor, VideoCallBack);
        }
    }

    private void VideoCallBack()
    {
        actorData.VideoNum++;
        lblVideoNum.text = $"{actorData.VideoNum}/{actorData.DataTemp.CurrencyCost}";

        // For video items, CurrencyCost is text holding the number of videos needed; the actor
        // unlocks on the video that brings the count up to it.
        if(actorData.VideoNum >= int.Parse(actorData.DataTemp.CurrencyCost))
        {
            Unlock();
        }
    }

    private void OnBtnGoldClick()
    {
        if (!actorData.IsUnlock && actorData.CurrencyType == CurrencyType.Gold)
        {
            // For gold items, the same text is read as a price; the unlock happens only when the
            // gold held covers it, and otherwise a shortage tip appears.
            var cost = GameTool.ToDouble(actorData.DataTemp.CurrencyCost);

            if (PlayerInfo.getInstance.GetItemNum(ItemType.Gold) >= cost)
            {
                Unlock();
                PlayerInfo.getInstance.Cost(ItemType.Gold, -cost);
            }
            else
            {
                PopupBoxManager.ShowTip(GameConfig.ShortageOfGold.ToLanguage());
            }
        }
    }

    public bool IsSelect
    {
        get => isSelect;
        private set
        {
            isSelect = value;
            objSelect.SetActive(isSelect);
        }
    }

    private void OnSelectChange(object v)
    {
        // The payload must be a boxed int actor ID; each card compares it with its own, so only
        // matching cards stay selected.
        IsSelect = (int)v == actorData.DataTemp.ID;
    }

    private void OnBtnSelectClick()
    {
        EventManager.Call("OnSelectShopItem", actorData.DataTemp.ID);
    }

    private void Unlock()
    {
        btnEquip.gameObject.SetActive(false);
        btnGold.gameObject.SetActive(false);
        // The buy buttons are hidden at once, before the unlock animation starts.
        btnVideo.gameObject.SetActive(false);

        DataModuleManger.ActorDataModule.Unlock(actorData.DataTemp.ID);

        // When the animation ends, the card is redrawn and selected.
        unlockTween.onComplete = () => { 
            RefreshItem(actorData);
            OnBtnSelectClick();
        };
        unlockTween.enabled = true;
    }

    private void OnActorEquip(object v)
    {
        RefreshItem(actorData);
    }
}
