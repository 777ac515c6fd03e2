/*
 * Abstract runtime state of one level: the map pieces spawned for it, the cannons collected from
 * them, the gold gathered and the color group. Subclasses fill listMap and listCannon through
 * LoadMap and advance the level in OnUpdate. Player death and restart are passed from here to
 * every loaded MapItem.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class LevelDataBase
{
    public static int cannonIndex;  //炮台顺序索引
    protected float mapMaxPosY;

    public List<MapItem> listMap = new List<MapItem>();
    public List<Element_Cannon_Base> listCannon = new List<Element_Cannon_Base>();
    protected Element_Cannon_Base currCannon;

    protected double triggerGoldCount;
    public double TriggerGoldCount => triggerGoldCount;

    public ColorGroupDataItem colorGroupDataItem;

    protected abstract void LoadMap(int index);
    public abstract void OnUpdate();

    public virtual void OnPlayerDie()
    {
        for (int i = 0; i < listMap.Count; i++)
        {
            listMap[i].OnPlayerDie();
        }
    }

    public virtual void OnPlayerRestart()
    {
        for (int i = 0; i < listMap.Count; i++)
        {
            listMap[i].OnPlayerRestart();
        }
    }
    public virtual void OnTriggerGold(double gold)
    {
        // Running total for the level; NormalLevelData.Init resets it to 0.
        triggerGoldCount += gold;
    }
    public virtual void ClearMap()
    {
        for (int i = 0; i < listMap.Count; i++)
        {
            PoolManager.Despawn(listMap[i].gameObject);
        }
        listMap.Clear();
        listCannon.Clear();
    }
}
