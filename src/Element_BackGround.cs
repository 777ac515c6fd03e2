/*
 * Background piece. Init gathers the sprite renderers under the Wall_L, Wall_R, Decorated and
 * Floor children, and ChangeColor paints them from hex strings.
 */
using UnityEngine;

/// <summary>
/// 背景
/// </summary>
public class Element_BackGround : ElementBase
{
    public SpriteRenderer[] leftWall;
    public SpriteRenderer[] rightWall;
    public SpriteRenderer[] bgBefore;
    public SpriteRenderer[] floor;
    public override void Init()
    {
        base.Init();
        leftWall = transform.Find("Wall_L").GetComponentsInChildren<SpriteRenderer>();
        rightWall = transform.Find("Wall_R").GetComponentsInChildren<SpriteRenderer>();
        // Decorated and Floor are optional children; when one is absent, its array keeps whatever
        // value it already had.
        Transform decorated=transform.Find("Decorated");
        if (decorated != null)
        {
            bgBefore = decorated.GetComponentsInChildren<SpriteRenderer>();
        }
        Transform floors = transform.Find("Floor");
        if (floors != null)
        {
            floor = floors.GetComponentsInChildren<SpriteRenderer>();
        }
    }
    /// <summary>
    /// Needs at least three colours: index 0 tints the left walls, index 1 the right walls, and
    /// index 2 both the decoration and the floor.
    /// </summary>
    public override void ChangeColor(params string[] colors)
    {
        Color left = GameTool.HexToColor(colors[0]);
        Color right = GameTool.HexToColor(colors[1]);
        Color bg = GameTool.HexToColor(colors[2]);

        for (int i = 0; i < leftWall.Length; i++)
        {
            leftWall[i].color = left;
        }
        for (int i = 0; i < rightWall.Length; i++)
        {
            rightWall[i].color = right;
        }
        for (int i = 0; i < bgBefore.Length; i++)
        {
            bgBefore[i].color = bg;
        }
        for (int i = 0; i < floor.Length; i++)
        {
            floor[i].color = bg;
        }
    }
}
