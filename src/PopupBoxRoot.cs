/// <summary>
/// 弹窗根界面：各弹窗挂在它下面
/// </summary>
public class PopupBoxRoot : UIBase
{
}
