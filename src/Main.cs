/*
 * Runs the main menu screen. A bottom bar of three tabs switches between the level map, the
 * endless mode panel and the shop window, and a header shows the player's gold with buttons for
 * settings and the new-player guide. Open reads its arguments as the bottom tab, an optional shop
 * tag and an optional start flag, then routes them through OnMainBottomStateChange. Every tab
 * click reaches that same method through UIManager. The gold label is drawn on open and again
 * whenever ITEM_NUM_CHANGE fires, and that event is subscribed only while the view is active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Main : UIBase
{
    /// <summary>
    /// Parallel to bottomStates: slot i is bound to the child "Button{i+1}" with bottomStates[i],
    /// so Button1 is Shop, Button2 is Main and Button3 is Endless. Reordering one array without the
    /// other mismatches the tabs.
    /// </summary>
    BottomItem[] bottomItems = new BottomItem[3];
    BottomState[] bottomStates = new BottomState[]
    {
        BottomState.Shop,
        BottomState.Main,
        BottomState.Endless
    };

    Button btnSetting;
    Button btnAddGold;
    Text lblGold;
    MainUI main;
    EndlessUI endless;

    GameObject groupGuide;
    Button btnGuide;

    Image picStartMask;
    Button picLoadingMask;

    Animator animator;


    protected override void InitView()
    {
        base.InitView();
        animator = GetComponent<Animator>();
        picStartMask = GetChildElement<Image>("picStartMask");
        btnSetting = GameTool.SetBtnFunc(GetChildElement<Button>("Setting"), OnBtnSettingClick);
        btnAddGold = GameTool.SetBtnFunc(GetChildElement<Button>("btnAdd"), OnBtnAddGoldClick);
        main = GetChildElement<MainUI>("Map");
        endless = GetChildElement<EndlessUI>("Endless");
        lblGold = GetChildElement<Text>("lblGold");

        for (int i = 0; i < bottomItems.Length; i++)
        {
            BottomItem item = new BottomItem();
            item.Init(GetChildElement<Transform>("Button" + (i + 1)), bottomStates[i]);
            // Every tab is first drawn as if Main were selected, and Open applies the real state
            // afterwards.
            item.SetState(BottomState.Main);
            bottomItems[i] = item;
        }

        groupGuide = GetChildElement<Transform>("picGuideMask").gameObject;
        btnGuide = GameTool.SetBtnFunc(GetChildElement<Button>("btnGuide"), OnBtnGuideClick);

        picLoadingMask = GameTool.SetBtnFunc(GetChildElement<Button>("picLoadingMask"), OnBtnLoadingMaskClick);
    }

    protected override void OnActive()
    {
        base.OnActive();
        EventManager.Add("ITEM_NUM_CHANGE", ITEM_NUM_CHANGE);
    }

    protected override void OnDisActive()
    {
        base.OnDisActive();
        EventManager.Remove("ITEM_NUM_CHANGE", ITEM_NUM_CHANGE);
    }

    protected override void Open(params object[] values)
    {
        base.Open(values);
        // values[2] is an optional start flag. When it is true, the loading mask stays up and the
        // open animation waits for the mask click. When it is false, the animation plays at once.
        // With fewer than three values, the mask keeps whatever state it had and no animation is
        // started here.
        if (values.Length >= 3)
        {
            bool isStart = (bool)values[2];
            picLoadingMask.gameObject.SetActive(isStart);
            if (!isStart)
            {
                animator.Play("MainOpen");
            }
        }
        picStartMask.gameObject.SetActive(false);
        groupGuide.SetActive(GameManager.Instance.IsNewUserGuide);
        // values[0] is cast with no length check, so every Open call must pass at least the bottom
        // tab.
        BottomState bottomState = (BottomState)values[0];
        if (values.Length >= 2)
        {
            TagState tagState = (TagState)values[1];
            OnMainBottomStateChange(bottomState, tagState);
        }
        else
        {
            OnMainBottomStateChange(bottomState, TagState.Tag1);
        }

        // Calling the event handler with Gold reuses it to draw the current balance on open.
        ITEM_NUM_CHANGE(ItemType.Gold);
    }

    void OnBtnSettingClick()
    {
        SingleBase<UIManager>.getInstance.Open<Setting>();
    }

    void OnBtnAddGoldClick()
    {
        // The add-gold button opens the shop on Tag2, which Shop renders as the coin box.
        OnMainBottomStateChange(BottomState.Shop, TagState.Tag2);
    }

    void OnBtnGuideClick()
    {
        // The guide always starts level 1 before switching the game into play.
        SingleBase<PlayerInfo>.getInstance.SelectLevelId = 1;
        GameManager.Instance.ChangeState(GameState.Gameing);
    }

    private void OnBtnLoadingMaskClick()
    {
        animator.Play("MainOpen");
        picLoadingMask.gameObject.SetActive(false);
    }

    IEnumerator YieldPlayOpen()
    {
        yield return new WaitForSeconds(0.2f);
        animator.Play("MainOpen");
    }

    void ITEM_NUM_CHANGE(object v)
    {
        // The event payload is an ItemType, and only Gold updates the label.
        ItemType itemType = (ItemType)v;
        if (itemType == ItemType.Gold)
        {
            lblGold.text = GameTool.GoldToString(SingleBase<PlayerInfo>.getInstance.GetItemNum(ItemType.Gold, 0));
        }
    }

    /// <summary>
    /// Marks the matching tab as selected and then shows exactly one destination. The level type
    /// stored on GameManager follows the panel chosen. tagState matters only for Shop, where it is
    /// passed to the shop window.
    /// </summary>
    public void OnMainBottomStateChange(BottomState bottomState, TagState tagState = TagState.Tag1)
    {
        for (int i = 0; i < bottomItems.Length; i++)
        {
            bottomItems[i].SetState(bottomState);
        }
        switch (bottomState)
        {
            case BottomState.Endless:
                main.Close();
                endless.Open();
                GameManager.Instance.LevelType = LevelType.EndLess;
                break;
            case BottomState.Main:
                endless.Close();
                main.Open();
                GameManager.Instance.LevelType = LevelType.Normal;
                break;
            case BottomState.Shop:
                main.Close();
                endless.Close();
                SingleBase<UIManager>.getInstance.Open<Shop>(tagState);
                break;
        }
    }

    public void ShowStartMask()
    {
        picStartMask.gameObject.SetActive(true);
    }

    /// <summary>
    /// One bottom tab. Its button sits under GroupNormal, so it can be clicked only while that
    /// group is active, which means while the tab is not selected.
    /// </summary>
    private class BottomItem
    {
        public Transform tra;
        public BottomState bottomState;
        public Button btn;
        public GameObject groupNormal;
        public GameObject groupSelect;

        public void Init(Transform tra, BottomState bottomState)
        {
            this.tra = tra;
            this.bottomState = bottomState;
            this.groupNormal = GameTool.FindObj<Transform>(tra, "GroupNormal").gameObject;
            this.groupSelect = GameTool.FindObj<Transform>(tra, "GroupSelect").gameObject;
            // The nested item holds no reference to its Main, so the click resolves the view
            // through UIManager. It passes only this tab's state, so the shop tag falls back to
            // its Tag1 default.
            this.btn = GameTool.SetBtnFunc(GameTool.FindObj<Button>(groupNormal.transform, "picBg"), () =>
            {
                SingleBase<UIManager>.getInstance.GetView<Main>().OnMainBottomStateChange(bottomState);
            });
        }

        public void SetState(BottomState state)
        {
            // Exactly one of the two groups is active at a time.
            groupNormal.SetActive(state != bottomState);
            groupSelect.SetActive(state == bottomState);
        }
    }
}
