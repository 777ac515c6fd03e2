/*
 * Moving cannon. Besides the base barrel tint from colours[0], it paints the track sprites under
 * its gan child with colours[1], so it needs at least two colours.
 */
using UnityEngine;

/// <summary>
/// 移动炮
/// </summary>
public class Element_Cannon_Move :Element_Cannon_Base
{
    public SpriteRenderer[] trackArray;
    public override void Init()
    {
        base.Init();
        trackArray = transform.Find("gan").GetComponentsInChildren<SpriteRenderer>();
    }
    public override void ChangeColor(params string[] colors)
    {
        base.ChangeColor(colors);
        Color color = GameTool.HexToColor(colors[1]);
        for (int i = 0; i < trackArray.Length; i++)
        {
            trackArray[i].color = color;
        }
    }
}
