/*
 * A single-button dialog that queues incoming data so that only one dialog is displayed at a time.
 * Open enqueues the data and shows it at once only when nothing is showing. Show dequeues one
 * entry, fills the title, info, count, button text and icon, and wires the button. Close shows the
 * next queued entry instead of hiding.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupBoxYesUI : PopupBoxUIBase
{
    protected Image picIcon;

    protected Button btnYes;

    protected Text lblTitle;

    protected Text lblNum;

    protected Text lblInfo;

    protected Text lblBtnYesText;

    protected RawImage picRawIcon;

    private Queue<PopupBoxData> listQueue = new Queue<PopupBoxData>();

    /// <summary>
    /// Set by Show and cleared by Close; Open reads it to choose between showing now and waiting in
    /// the queue.
    /// </summary>
    private bool isShowing;

    protected override void InitView()
    {
        base.InitView();
        picIcon = GetChildElement<Image>("picIcon");
        btnYes = GetChildElement<Button>("btnYes");
        lblInfo = GetChildElement<Text>("lblInfo");
        lblNum = GetChildElement<Text>("lblNum");
        lblTitle = GetChildElement<Text>("lblTitle");
        lblBtnYesText = GetChildElement<Text>("lblBtnYesText");
        picRawIcon = GetChildElement<RawImage>("picRawIcon");
    }

    public override void Open(PopupBoxData data)
    {
        base.Open(data);
        listQueue.Enqueue(data);
        if (!isShowing)
        {
            Show();
        }
    }

    private void Show()
    {
        Show(true);
        isShowing = true;
        PopupBoxData popupBoxData = listQueue.Dequeue();
        _popupBoxType = PopupBoxType.Yes;
        lblInfo.text = popupBoxData.info;
        // The count line appears only for a positive num: num 3 displays "X3", and num 0 hides the
        // line.
        lblNum.gameObject.SetActive(popupBoxData.num > 0);
        if (popupBoxData.num > 0.0)
        {
            lblNum.text = "X" + popupBoxData.num;
        }
        lblTitle.text = popupBoxData.title;
        lblBtnYesText.text = popupBoxData.btnYesText;
        picIcon.gameObject.SetActive(!popupBoxData.isRawIcon);
        picRawIcon.gameObject.SetActive(popupBoxData.isRawIcon);
        // Icon order: a raw texture when isRawIcon is set, otherwise the sprite given directly,
        // otherwise a sprite loaded by iconName from the UI texture folder.
        if (popupBoxData.isRawIcon)
        {
            picRawIcon.texture = popupBoxData.rawIcon;
        }
        else if (popupBoxData.icon == null)
        {
            picIcon.sprite = ResourcesManager.GetSprite(popupBoxData.iconName);
        }
        else
        {
            picIcon.sprite = popupBoxData.icon;
        }
        // The handler captures this dialog's data, then closes through the manager, which also
        // closes the root; a queued dialog that Close showed opens the root again.
        GameTool.SetBtnFunc(btnYes, delegate
        {
            if (popupBoxData.btnYesEvent != null)
            {
                popupBoxData.btnYesEvent();
            }
            PopupBoxManager.Close(PopupBoxType.Yes);
            if (isShowing)
            {
                SingleBase<UIManager>.getInstance.Open<PopupBoxRoot>();
            }
        });
    }

    protected override void Close(float time)
    {
        // Cleared so that a later Open shows at once when nothing is queued. A queued dialog is
        // shown in place of closing.
        isShowing = false;
        if (listQueue.Count > 0)
        {
            Show();
            return;
        }
        base.Close(time);
    }
}
