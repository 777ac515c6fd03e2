/// <summary>
/// Shows and closes popup dialogs through UIManager. Each public Show call first opens the shared
/// PopupBoxRoot view, then loads the Yes, YesOrNo or tip view as a child of that root on first use
/// and reuses it afterwards. Close hides the view for the given type and then closes the root as
/// well.
/// </summary>
public class PopupBoxManager : SingleBase<PopupBoxManager>
{
    private PopupBoxRoot _popupBoxRoot;

    private PopupBoxYesUI _popupBoxYesUi;

    private PopupBoxYesOrNoUI _popupBoxYesOrNoUi;

    private PopupBoxTipUI _popupBoxTips;

    /// <summary>
    /// The root is obtained through UIManager.Open on first read, and Open returns the already
    /// registered root if one exists.
    /// </summary>
    private PopupBoxRoot PopupBoxRoot
    {
        get
        {
            if (_popupBoxRoot == null)
            {
                _popupBoxRoot = SingleBase<UIManager>.getInstance.Open<PopupBoxRoot>();
            }
            return _popupBoxRoot;
        }
    }

    public static void Show(PopupBoxData data)
    {
        // Opening the root first gives it the top sorting order, and shows it again if an earlier
        // Close hid it, before the child view is opened.
        SingleBase<UIManager>.getInstance.Open<PopupBoxRoot>();
        getInstance.ShowPopupBox(data);
    }

    public static void ShowTip(string text)
    {
        SingleBase<UIManager>.getInstance.Open<PopupBoxRoot>();
        getInstance.ShowTips(text);
    }

    public static void Close(PopupBoxType type)
    {
        // Reading PopupBoxRoot here opens the root through UIManager if it has not been loaded
        // yet.
        if (getInstance.PopupBoxRoot == null)
        {
            return;
        }
        getInstance.ClosePopupBox(type);
        SingleBase<UIManager>.getInstance.Close<PopupBoxRoot>();
    }

    private void ShowTips(string text)
    {
        if (_popupBoxTips == null)
        {
            _popupBoxTips = SingleBase<UIManager>.getInstance.LoadView<PopupBoxTipUI>(PopupBoxRoot.transform);
        }
        _popupBoxTips.Open(text);
    }

    /// <summary>
    /// Types other than Yes and YesOrNo match no case, and nothing is shown.
    /// </summary>
    private void ShowPopupBox(PopupBoxData data)
    {
        switch (data.PopupBoxType)
        {
        case PopupBoxType.Yes:
            if (_popupBoxYesUi == null)
            {
                _popupBoxYesUi = SingleBase<UIManager>.getInstance.LoadView<PopupBoxYesUI>(PopupBoxRoot.transform);
            }
            _popupBoxYesUi.Open(data);
            break;
        case PopupBoxType.YesOrNo:
            if (_popupBoxYesOrNoUi == null)
            {
                _popupBoxYesOrNoUi = SingleBase<UIManager>.getInstance.LoadView<PopupBoxYesOrNoUI>(PopupBoxRoot.transform);
            }
            _popupBoxYesOrNoUi.Open(data);
            break;
        }
    }

    private void ClosePopupBox(PopupBoxType type)
    {
        switch (type)
        {
        case PopupBoxType.Yes:
            // Closing goes through UIManager only once the view has been loaded; UIManager finds
            // it by type name because LoadView registered it.
            if (_popupBoxYesUi != null)
            {
                SingleBase<UIManager>.getInstance.Close<PopupBoxYesUI>();
            }
            break;
        case PopupBoxType.YesOrNo:
            if (_popupBoxYesOrNoUi != null)
            {
                SingleBase<UIManager>.getInstance.Close<PopupBoxYesOrNoUI>();
            }
            break;
        }
    }
}
