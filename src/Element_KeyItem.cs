/*
 * Key pickup. On contact it hides, grants one key item, stores false under the save key and logs a
 * PickKey event with the current normal level's id.
 */
using UnityEngine;

public class Element_KeyItem : ElementBase
{
    public SpriteRenderer keySprite;
    string key;
    public override void Init()
    {
        base.Init();
        keySprite = transform.Find("KeyItem").GetComponent<SpriteRenderer>();
    }

    /// <summary>
    /// SetSaveKey has to run before OnTrigger, because OnTrigger writes under this key.
    /// </summary>
    public void SetSaveKey(string key)
    {
        this.key = key;
    }
    public void OnTrigger()
    {
        SetActive(false);
        SingleBase<PlayerInfo>.getInstance.SendReward(ItemType.Key, 1);
        PlayerPrefsTools.SetData(key, false);
        SDKManager.LogEvent("PickKey", SingletonMono<MapControl>.Instance.NormalLevelData.LevelData.DataTemp.ID.ToString());
    }
    public override void ChangeColor(params string[] colors)
    {
        Color color = GameTool.HexToColor(colors[0]);
        keySprite.color = color;
    }
}
