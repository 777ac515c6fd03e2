/*
 * Ice crystal that hides on contact and spawns a pooled particle burst at its own position, tinted
 * with the colour that ChangeColor last stored.
 */
using UnityEngine;

/// <summary>
/// 冰晶
/// </summary>
public class Element_Ice : ElementBase
{
    public SpriteRenderer[] iceArray;
    Color color;
    public override void Init()
    {
        base.Init();
        iceArray = GetComponentsInChildren<SpriteRenderer>();
    }

    public void OnTriggerIce()
    {
        SetActive(false);
        var tempEffect=PoolManager.Spawn<ParticleSystem>("EffectTriggerIce","Prefab/Effect/", base.transform.position, null);
        // The burst takes the colour field set by ChangeColor, so it matches the crystal's tint.
        tempEffect.startColor = color;
    }
    public override void ChangeColor(params string[] colors)
    {
        color =GameTool.HexToColor(colors[0]);
        for (int i = 0; i < iceArray.Length; i++)
        {
            iceArray[i].color = color;
        }
    }
}
