/*
 * Finish marker that needs only the base trigger setup and ignores recolouring.
 */
using UnityEngine;

/// <summary>
/// 终点
/// </summary>
public class Element_EndTrigger : ElementBase
{
    public override void Init()
    {
        base.Init();
    }
    public override void ChangeColor(params string[] colors)
    {
    }
}
