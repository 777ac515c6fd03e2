// Stand-in for the looping list view plugin's LoopListView2, LoopListViewItem2 and ItemCornerEnum, as
// MainUI uses them: a horizontal paging list, one item (page) per viewport width. Leaves out vertical
// lists, item sizes and padding, elastic bounce, inertia, animated snapping (a snap settles at once)
// and every member the game does not call.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public enum ItemCornerEnum
{
    LeftBottom,
    LeftTop,
    RightTop,
    RightBottom
}

/// <summary>One item template: a GameObject of the view that carries a LoopListViewItem2.</summary>
[Serializable]
public class ItemPrefabConfData
{
    public GameObject mItemPrefab;
}

public class LoopListViewItem2 : MonoBehaviour
{
    public bool IsInitHandlerCalled { get; set; }
    public int ItemIndex { get; set; }
    public string ItemPrefabName { get; set; }
}

/// <summary>
/// Sits beside a ScrollRect whose content holds the items. The page width is the sizeDelta.x of this
/// object's RectTransform; page i lies at i * width in the content, and the content's
/// anchoredPosition.x is minus the scrolled distance. Templates are the mItemPrefab objects of
/// mItemPrefabDataList, named by their GameObject name; InitListView deactivates them.
/// </summary>
public class LoopListView2 : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public List<ItemPrefabConfData> mItemPrefabDataList = new List<ItemPrefabConfData>();

    public Action mOnBeginDragAction;
    public Action mOnDragingAction;
    public Action mOnEndDragAction;
    public Action<LoopListView2, LoopListViewItem2> mOnSnapNearestChanged;

    Func<LoopListView2, int, LoopListViewItem2> onGetItemByIndex;
    int itemCount;
    float scrolled;
    int nearest = -1;
    List<LoopListViewItem2> shown = new List<LoopListViewItem2>();
    List<LoopListViewItem2> pool = new List<LoopListViewItem2>();

    public ScrollRect ScrollRect => GetComponent<ScrollRect>();

    public int CurSnapNearestItemIndex => nearest;

    RectTransform Viewport => (RectTransform)transform;

    public void InitListView(int itemTotalCount, Func<LoopListView2, int, LoopListViewItem2> onGetItemByIndex)
    {
        itemCount = itemTotalCount;
        this.onGetItemByIndex = onGetItemByIndex;
        foreach (ItemPrefabConfData data in mItemPrefabDataList)
        {
            data.mItemPrefab.SetActive(false);
        }
        MoveTo(0f);
    }

    /// <summary>A released item of that template, or a new copy of it under the content; active.</summary>
    public LoopListViewItem2 NewListViewItem(string itemPrefabName)
    {
        LoopListViewItem2 item = pool.Find(x => x.ItemPrefabName == itemPrefabName);
        if (item != null)
        {
            pool.Remove(item);
        }
        else
        {
            GameObject template = mItemPrefabDataList.Find(x => x.mItemPrefab.name == itemPrefabName).mItemPrefab;
            GameObject go = Instantiate(template);
            go.transform.SetParent(ScrollRect.content, false);
            item = go.GetComponent<LoopListViewItem2>();
            item.ItemPrefabName = itemPrefabName;
        }
        item.gameObject.SetActive(true);
        return item;
    }

    /// <summary>Releases the shown items and asks for them again.</summary>
    public void RefreshAllShownItem()
    {
        foreach (LoopListViewItem2 item in shown)
        {
            Release(item);
        }
        shown.Clear();
        MoveTo(scrolled);
    }

    public void MovePanelToItemIndex(int itemIndex, float offset)
    {
        MoveTo(ClampIndex(itemIndex) * Viewport.sizeDelta.x - offset);
    }

    public LoopListViewItem2 GetShownItemByItemIndex(int itemIndex)
    {
        return shown.Find(x => x.ItemIndex == itemIndex);
    }

    /// <summary>Nothing to clear: a snap settles at once, so none is ever pending.</summary>
    public void ClearSnapData()
    {
    }

    /// <summary>Settles on that page, clamped to the pages there are, and stops the scroll.</summary>
    public void SetSnapTargetItemIndex(int itemIndex)
    {
        ScrollRect.velocity = Vector2.zero;
        MovePanelToItemIndex(itemIndex, 0f);
    }

    /// <summary>The corner of a shown item in viewport coordinates: x from the viewport's left edge, y down from its top.</summary>
    public Vector3 GetItemCornerPosInViewPort(LoopListViewItem2 item, ItemCornerEnum corner)
    {
        Vector2 size = Viewport.sizeDelta;
        float x = item.ItemIndex * size.x - scrolled;
        if (corner == ItemCornerEnum.RightTop || corner == ItemCornerEnum.RightBottom)
        {
            x += size.x;
        }
        float y = corner == ItemCornerEnum.LeftBottom || corner == ItemCornerEnum.RightBottom ? -size.y : 0f;
        return new Vector3(x, y, 0f);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        mOnBeginDragAction?.Invoke();
    }

    /// <summary>Moves the content by the pointer's delta.x; the scroll velocity is that delta per frame time.</summary>
    public void OnDrag(PointerEventData eventData)
    {
        MoveTo(scrolled - eventData.delta.x);
        ScrollRect.velocity = new Vector2(eventData.delta.x / Time.unscaledDeltaTime, 0f);
        mOnDragingAction?.Invoke();
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        mOnEndDragAction?.Invoke();
    }

    int ClampIndex(int index)
    {
        return Math.Max(0, Math.Min(itemCount - 1, index));
    }

    void Release(LoopListViewItem2 item)
    {
        item.gameObject.SetActive(false);
        pool.Add(item);
    }

    /// <summary>Scrolls to that distance, shows the pages in view (one at rest, two while between) and updates the nearest page.</summary>
    void MoveTo(float distance)
    {
        scrolled = distance;
        RectTransform content = ScrollRect.content;
        content.anchoredPosition = new Vector2(-distance, content.anchoredPosition.y);
        if (itemCount <= 0)
        {
            return;
        }
        float width = Viewport.sizeDelta.x;
        int first = ClampIndex((int)Math.Floor(distance / width + 0.001f));
        int last = ClampIndex((int)Math.Ceiling((distance + width) / width - 0.001f) - 1);
        for (int i = shown.Count - 1; i >= 0; i--)
        {
            if (shown[i].ItemIndex < first || shown[i].ItemIndex > last)
            {
                Release(shown[i]);
                shown.RemoveAt(i);
            }
        }
        for (int i = first; i <= last; i++)
        {
            if (GetShownItemByItemIndex(i) != null)
            {
                continue;
            }
            LoopListViewItem2 item = onGetItemByIndex(this, i);
            if (item == null)
            {
                continue;
            }
            item.ItemIndex = i;
            item.transform.localPosition = new Vector3(i * width, 0f, 0f);
            shown.Add(item);
        }
        int near = ClampIndex((int)Math.Round(distance / width));
        if (near != nearest)
        {
            nearest = near;
            mOnSnapNearestChanged?.Invoke(this, GetShownItemByItemIndex(near));
        }
    }
}
