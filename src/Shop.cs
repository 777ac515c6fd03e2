/*
 * Shop window with two tabs. Tag1 shows GroupInfo, a list built from ActorDataModule. Tag2 shows
 * CoinBox, which grants GameConfig.ShopGoldValue gold after an ad. Open takes the tag from
 * values[0] and routes it through OnShopTagStateChange, the same method each tab button reaches
 * through UIManager. Its isOpen flag decides whether that tab's entry animation plays. curTag
 * picks the matching close animation, and closing through the close button reopens Main on its
 * Main tab.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Shop : UIBase
{
    Button btnClose;
    TagItem[] tagItems = new TagItem[2];
    TagState[] tagStates = new TagState[]
    {
        TagState.Tag1,
        TagState.Tag2
    };

    GroupInfo groupInfo;
    CoinBox coinBox;

    TagState curTag;

    Animator animator;
    Image picCloseMask;

    protected override void InitView()
    {
        base.InitView();
        // Tabs are drawn with Tag1 selected until Open applies the requested tag.
        curTag = TagState.Tag1;
        for (int i = 0; i < tagItems.Length; i++)
        {
            tagItems[i] = new TagItem();
            tagItems[i].Init(GetChildElement<Transform>("Tag" + (i + 1)), tagStates[i]);
            tagItems[i].SetTagState(curTag);
        }
        groupInfo = new GroupInfo(GetChildElement<Transform>("GroupInfo"));
        coinBox = new CoinBox(GetChildElement<Transform>("CoinBOX"));
        btnClose = GameTool.SetBtnFunc(GetChildElement<Button>("Close"), OnBtnCloseClick);
        animator = GetComponent<Animator>();
        picCloseMask = GetChildElement<Image>("picCloseMask");
    }

    protected override void Open(params object[] values)
    {
        base.Open(values);
        SDKManager.LogEvent("entermission");
        picCloseMask.gameObject.SetActive(false);
        // values[0] is cast unchecked, so callers must pass a TagState. Main forwards the tag it
        // was given.
        TagState s = (TagState)values[0];
        OnShopTagStateChange(s, true);
    }

    void OnBtnCloseClick()
    {
        SingleBase<UIManager>.getInstance.Close<Shop>(CloseComplete);
    }

    public void OnShopTagStateChange(TagState t, bool isOpen)
    {
        curTag = t;
        for (int i = 0; i < tagItems.Length; i++)
        {
            tagItems[i].SetTagState(t);
        }
        // Exactly one of the two panels is visible.
        groupInfo.SetActive(t == TagState.Tag1);
        coinBox.SetActive(t == TagState.Tag2);
        if (t == TagState.Tag1)
        {
            if (isOpen)
            {
                animator.Play("ShopOpen");
            }
            groupInfo.OnRefresh();
        }
        else
        {
            if (isOpen)
            {
                animator.Play("ShopCoinOpen");
            }
            // Logged every time the coin tab is shown, including when switching tabs.
            SDKManager.LogEvent("EnterShopGold");
            coinBox.OnRefresh();
        }
    }

    protected override void Close(float time)
    {
        picCloseMask.gameObject.SetActive(true);
        // Uses curTag so the close animation matches the panel currently shown.
        if (curTag == TagState.Tag1)
        {
            animator.Play("ShopClose");
            base.Close(0.5f);
        }
        else
        {
            animator.Play("ShopCoinClose");
            base.Close(0.5f);
        }
    }
    
    void CloseComplete()
    {
        // Passed only from the close button, so that path always returns to Main's map tab.
        SingleBase<UIManager>.getInstance.Open<Main>(BottomState.Main);
    }

    private class GroupInfo
    {
        Transform transform;
        Transform content;

        List<ShopGroupItem> listItem = new List<ShopGroupItem>();

        public GroupInfo(Transform transform)
        {
            this.transform = transform;
            Init();
        }

        void Init()
        {
            content = transform.Find("Scroll View/Viewport/Content");
        }

        public void SetActive(bool isActive)
        {
            transform.gameObject.SetActive(isActive);
        }

        /// <summary>
        /// Reuses pooled rows by index. It hides them all, re-enables one per data entry, and
        /// instantiates more when the data outgrows the pool. For example, with 3 pooled rows and 5
        /// actors, 3 rows are reused and 2 are created. The true second argument goes only to a
        /// newly created row at index 0.
        /// </summary>
        public void OnRefresh()
        {
            for (int i = 0; i < listItem.Count; i++)
            {
                listItem[i].gameObject.SetActive(false);
            }
            List<ActorDataItem> dataList = DataModuleManger.ActorDataModule.listData;
            for (int i = 0; i < dataList.Count; i++)
            {
                if (i >= listItem.Count)
                {
                    ShopGroupItem item =
                    ResourcesManager.Instantiate<ShopGroupItem>("ShopGroupItem", "Prefab/UI/View/Item/", content);
                    GameTool.InitTrans(item.transform);
                    item.RefreshItem(dataList[i], i == 0);
                    listItem.Add(item);
                }
                else
                {
                    listItem[i].gameObject.SetActive(true);
                    listItem[i].RefreshItem(dataList[i]);
                }
            }
        }
    }

    private class CoinBox
    {
        Transform transform;
        Text lblGold;
        Button btnFree;
        public CoinBox(Transform transform)
        {
            this.transform = transform;
            Init();
        }

        void Init()
        {
            lblGold = GameTool.FindObj<Text>(transform, "CoinInfo");
            btnFree = GameTool.SetBtnFunc(GameTool.FindObj<Button>(transform,"BtnFree"), OnBtnFreeClick);
            // The free button's visibility is decided once at creation, not on each refresh.
            btnFree.gameObject.SetActive(SDKManager.IsEnabledAd(ADTrigger.GetShopGold));
        }

        public void OnRefresh()
        {
            lblGold.text = GameTool.GoldToString(GameConfig.ShopGoldValue);
        }

        void OnBtnFreeClick()
        {
            SDKManager.ShowVideo(ADTrigger.GetShopGold, DoReward);
        }

        void DoReward()
        {
            // Grants the same ShopGoldValue that OnRefresh displays, and only once the video SDK
            // calls back.
            SingleBase<PlayerInfo>.getInstance.SendReward(ItemType.Gold, GameConfig.ShopGoldValue);
        }

        public void SetActive(bool isActive)
        {
            transform.gameObject.SetActive(isActive);
        }
    }

    private class TagItem
    {
        public Button btnTag;
        public GameObject groupSelect;
        public GameObject groupNormal;
        public TagState tagState;
        public Transform transform;

        public void Init(Transform transform, TagState tagState)
        {
            this.transform = transform;
            this.tagState = tagState;
            groupSelect = GameTool.FindObj<Transform>(transform, "Select").gameObject;
            groupNormal = GameTool.FindObj<Transform>(transform, "Normal").gameObject;
            btnTag = GameTool.SetBtnFunc(transform.GetComponent<Button>(), OnBtnTagClick);
        }

        public void SetTagState(TagState tagState)
        {
            // Exactly one of Select and Normal is active, depending on whether this tab matches.
            groupSelect.SetActive(this.tagState == tagState);
            groupNormal.SetActive(this.tagState != tagState);
        }

        void OnBtnTagClick()
        {
            // Passes false, so switching tabs does not replay the entry animation.
            SingleBase<UIManager>.getInstance.GetView<Shop>().OnShopTagStateChange(tagState, false);
        }
    }
}
