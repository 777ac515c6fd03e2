/*
 * Wall piece that collects all its child sprites on Init and tints them with the first colour; the
 * player's trigger handler treats contact with it as death.
 */
using UnityEngine;

/// <summary>
/// 墙体
/// </summary>
public class Element_Wall : ElementBase
{
    public SpriteRenderer[] wallArray;
    public override void Init()
    {
        base.Init();
        wallArray = GetComponentsInChildren<SpriteRenderer>();
    }

    public override void ChangeColor(params string[] colors)
    {
        Color color = GameTool.HexToColor(colors[0]);
        for (int i = 0; i < wallArray.Length; i++)
        {
            wallArray[i].color = color;
        }
    }
}
