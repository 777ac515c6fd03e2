/// <summary>
/// 确认/取消弹窗
/// </summary>
public class PopupBoxYesOrNoUI : PopupBoxUIBase
{
}
