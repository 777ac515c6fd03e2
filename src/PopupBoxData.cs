/*
 * PopupBoxType says whether a popup offers a yes button alone or yes and no; PopupBoxData carries
 * everything one popup shows.
 */
using System;
using UnityEngine;

public enum PopupBoxType
{
    Yes,
    YesOrNo
}

/// <summary>
/// 弹窗数据
/// </summary>
public class PopupBoxData
{
    public PopupBoxType PopupBoxType;
    public Sprite icon;
    public string iconName;
    public bool isRawIcon;
    public Texture rawIcon;
    public string title;
    public string info;
    public string btnYesText;
    public double num;
    public Action btnYesEvent;
}
