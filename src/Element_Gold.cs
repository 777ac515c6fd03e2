/*
 * Coin piece. On contact it credits the current level with one coin, scaled by the actor's Gold
 * attribute. It then hides itself, raises the OnTriggerGold event and plays a sound.
 */
using UnityEngine;

/// <summary>
/// 金币
/// </summary>
public class Element_Gold : ElementBase
{
    public SpriteRenderer[] goldArray;
    public override void Init()
    {
        base.Init();
        goldArray = GetComponentsInChildren<SpriteRenderer>();
    }
    /// <summary>
    /// Unlike the base, a coin keeps its trigger on when the player dies.
    /// </summary>
    public override void OnPlayerDie()
    {
        SetCollider(true);
    }
    public override void OnPlayerRestart()
    {
        SetCollider(true);
    }
    public void OnTriggerGold()
    {
        // An attribute of 0.25 gives 1 × 1.25 = 1.25 coins; without the attribute the count stays
        // 1.
        double count = 1;
        if (SingleBase<PlayerInfo>.getInstance.CurrActor.DicAttribute.ContainsKey(AttributeType.Gold))
        {
            count = 1 * (1 + SingleBase<PlayerInfo>.getInstance.CurrActor.DicAttribute[AttributeType.Gold]);
        }
        SingletonMono<MapControl>.Instance.GetCurrLevelData.OnTriggerGold(count);
        SetActive(false);
        EventManager.Call("OnTriggerGold");
        SingleBase<SoundManager>.getInstance.PlaySound(SoundName.TriggerGold);
    }
    public override void ChangeColor(params string[] colors)
    {
        Color color = GameTool.HexToColor(colors[0]);
        for (int i = 0; i < goldArray.Length; i++)
        {
            goldArray[i].color = color;
        }
    }
}
