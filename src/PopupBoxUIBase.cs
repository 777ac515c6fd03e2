/// <summary>
/// 弹窗界面基类
/// </summary>
public class PopupBoxUIBase : UIBase
{
    protected PopupBoxType _popupBoxType;

    /// <summary>
    /// Calls Show(true), then keeps the data's type for subclasses to read.
    /// </summary>
    public virtual void Open(PopupBoxData data)
    {
        Show(true);
        _popupBoxType = data.PopupBoxType;
    }
}
