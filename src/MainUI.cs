/*
 * Shows the level map as a vertical list of rows in LoopListView2, with each row holding as many
 * level cells as the ItemPrefab template's mItemList. InitView sizes the list from the level data,
 * hooks the drag and snap callbacks, and creates the list. Open shows the panel, scrolls to the
 * row holding the current level and toggles the box-reward button. When a drag ends, the snap
 * target is chosen from the velocity and the nearest row's position. Update keeps a separate
 * scrollbar image in step with the content offset.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 主场景ui
/// </summary>
public class MainUI : UIBase
{
    Button btnBox;

    RectTransform Content;
    LoopListView2 mLoopListView;
    GroupItem ItemTemp;
    Image picScrollbar;

    int contentY;

    int pageTotal;
    int curPageIndex;
    /// <summary>
    /// InitView overwrites this initial value with the level count.
    /// </summary>
    int mListItemTotalCount = 1000;

    /// <summary>
    /// Static, so it is shared by every instance. InitView sets it, and Open and OnGetItemByIndex
    /// depend on that having run first.
    /// </summary>
    static int mItemCountPerRow;


    protected override void InitView()
    {
        base.InitView();

        btnBox = GameTool.SetBtnFunc(GetChildElement<Button>("Box"), OnBtnBoxClick);
        Content = GetChildElement<RectTransform>("Content");
        ItemTemp = GetChildElement<GroupItem>("ItemPrefab");
        picScrollbar = GetChildElement<Image>("picScrollbar");

        mItemCountPerRow = ItemTemp.mItemList.Count;
        mListItemTotalCount = DataModuleManger.LevelDataModule.dicData.Count;
        // Ceiling division. For example, 10 levels with 4 cells per row give 10 / 4 = 2 with
        // remainder 2, so pageTotal is 3 and contentY is 450.
        pageTotal = mListItemTotalCount / mItemCountPerRow;
        if (mListItemTotalCount % mItemCountPerRow > 0)
        {
            pageTotal += 1;
        }
        contentY = pageTotal * 150;

        mLoopListView = GetChildElement<LoopListView2>("Scroll View");
        mLoopListView.mOnBeginDragAction = OnBeginDrag;
        mLoopListView.mOnDragingAction = OnDraging;
        mLoopListView.mOnEndDragAction = OnEndDrag;
        mLoopListView.mOnSnapNearestChanged = OnSnapNearestChanged;
        // Called last, after pageTotal and the callbacks are set, because the list is created with
        // pageTotal rows.
        mLoopListView.InitListView(pageTotal, OnGetItemByIndex);
    }

    public void Open()
    {
        Show(true, 0);
        mLoopListView.RefreshAllShownItem();
        curPageIndex = 0;
        btnBox.gameObject.SetActive(SingleBase<PlayerInfo>.getInstance.IsShowBoxReward);
        SetScrollbar();
        // Level ids are 1-based and rows are 0-based. With 4 per row, level 8 gives 8 / 4 = 2 with
        // remainder 0, so the row is 1 (levels 5 to 8). Level 9 gives row 2. An id of 0 would give
        // -1, which the clamp below raises to 0.
        int index = SingleBase<PlayerInfo>.getInstance.CurrLevelId / mItemCountPerRow;
        if (SingleBase<PlayerInfo>.getInstance.CurrLevelId % mItemCountPerRow == 0)
        {
            index--;
        }
        if (index < 0)
        {
            index = 0;
        }
        mLoopListView.MovePanelToItemIndex(index, 0);
    }

    protected override void OnActive()
    {
        base.OnActive();
        EventManager.Add("OnBoxReward", OnBoxReward);
    }

    protected override void OnDisActive()
    {
        base.OnDisActive();
        EventManager.Remove("OnBoxReward", OnBoxReward);
    }

    void OnBoxReward(object v)
    {
        btnBox.gameObject.SetActive(false);
    }

    void OnBtnBoxClick()
    {
        SingleBase<UIManager>.getInstance.Open<Box>();
    }

    void OnBeginDrag()
    {

    }
    void OnDraging()
    {

    }

    protected override void Update()
    {
        base.Update();
        SetScrollbar();
    }

    private void SetScrollbar()
    {
        // Maps the content's y offset to a rate and then to the handle's y. For example, with
        // contentY 450 and offset 160, the rate is 160 / 320 = 0.5 and the handle y is -37.
        float scrollRate = Content.anchoredPosition.y / (contentY - 130);
        Vector2 v = picScrollbar.rectTransform.anchoredPosition;
        v.y = scrollRate * -74;
        picScrollbar.rectTransform.anchoredPosition = v;
    }

    void OnEndDrag()
    {
        float scrollDeltaX = mLoopListView.ScrollRect.velocity.x;
        int index = mLoopListView.CurSnapNearestItemIndex;
        // If the nearest snap row is not currently shown, pending snap data is cleared and no
        // target is set.
        LoopListViewItem2 nearestItem = mLoopListView.GetShownItemByItemIndex(index);
        if (nearestItem == null)
        {
            mLoopListView.ClearSnapData();
            return;
        }

        // A release with speed under 50 simply snaps to the nearest row.
        if (Mathf.Abs(scrollDeltaX) < 50)
        {
            mLoopListView.SetSnapTargetItemIndex(index);
            return;
        }

        // The sign of the nearest row's left-top corner, together with the drag direction, decides
        // the row. Positive x with positive velocity goes to the previous row, and negative x with
        // negative velocity goes to the next. Mixed signs keep the nearest row, and x of exactly 0
        // falls through to velocity alone.
        Vector3 itemPos = mLoopListView.GetItemCornerPosInViewPort(
            nearestItem, ItemCornerEnum.LeftTop);

        if (itemPos.x > 0)
        {
            if (scrollDeltaX > 0)
            {
                mLoopListView.SetSnapTargetItemIndex(index - 1);
                return;
            }

            mLoopListView.SetSnapTargetItemIndex(index);
            return;
        }
        else if (itemPos.x < 0)
        {
            if (scrollDeltaX > 0)
            {
                mLoopListView.SetSnapTargetItemIndex(index);
                return;
            }

            mLoopListView.SetSnapTargetItemIndex(index + 1);
            return;
        }

        if (scrollDeltaX > 0)
        {
            mLoopListView.SetSnapTargetItemIndex(index - 1);
        }
        else
        {
            mLoopListView.SetSnapTargetItemIndex(index + 1);
        }
    }

    LoopListViewItem2 listViewItem;

    void OnSnapNearestChanged(LoopListView2 listView, LoopListViewItem2 item)
    {
        // Keeps the latest row reported by the snap callback.
        listViewItem = item;
    }

    /// <summary>
    /// Builds row index from the pool. It shows level ids index*n+1 through index*n+n and hides
    /// cells past the total. For example, with n=4, 10 levels and row 2, ids 9 and 10 are shown and
    /// the cells for 11 and 12 are hidden. The IsInitHandlerCalled flag makes GroupItem.Init run
    /// once per pooled item, not on every reuse.
    /// </summary>
    LoopListViewItem2 OnGetItemByIndex(LoopListView2 listView, int index)
    {
        if (index < 0) return null;
        curPageIndex = index;
        LoopListViewItem2 item = listView.NewListViewItem("ItemPrefab");
        GroupItem groupItem = item.GetComponent<GroupItem>();
        if (!item.IsInitHandlerCalled)
        {
            item.IsInitHandlerCalled = true;
            groupItem.Init();
        }
        for (int i = 0; i < mItemCountPerRow; i++)
        {
            int itemIndex = index * mItemCountPerRow + i + 1;
            if (itemIndex > mListItemTotalCount)
            {
                groupItem.mItemList[i].gameObject.SetActive(false);
            }
            else
            {
                groupItem.mItemList[i].gameObject.SetActive(true);
                LevelItemData data = DataModuleManger.LevelDataModule.GetDataById(itemIndex);
                groupItem.mItemList[i].RefreshItem(data);
            }
        }
        return item;
    }

    public void Close()
    {
        Show(false, 0);
    }

}
