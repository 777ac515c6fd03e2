/*
 * Runtime data for a normal, finite level. The constructor logs level entry, resets counters,
 * picks the color group and decides which map piece, if any, carries the key. Pieces are spawned
 * from the pool in order and stacked MapLength apart. The first two load at once, and OnUpdate
 * adds one more whenever the player nears the top, until the last piece is loaded.
 */
using System.Collections.Generic;
using UnityEngine;

public class NormalLevelData:LevelDataBase
{

    #region 加载控制
    private int loadMaxIndex;   //加载的地图最大id
    #endregion

    #region 角色位置
    private float playerPosY;   //角色位置
    #endregion
    private LevelItemData levelData;
    public LevelItemData LevelData => levelData;
    private bool isComplete;
    public bool IsComplete { get => isComplete; set => isComplete = value; }

    //关卡进度
    private float levelProgress;
    /// <summary>
    /// Clamps the stored value to 0..1 on read, so a player below the start or past the end reports
    /// 0 or 1.
    /// </summary>
    public float LevelProgress
    {
        get
        {
            if (levelProgress > 1)
            {
                levelProgress = 1;
            }
            else if (levelProgress < 0)
            {
                levelProgress = 0;
            }
            return levelProgress;
        }
    }

    //终点位置
    private float endPointY;

    //钥匙地图位置
    private int keyMapIndex;

    /// <summary>
    /// Static save key that MapItem reads when it shows a key; Init switches it to KeyItem_ plus
    /// the level id.
    /// </summary>
    public static string KeyItem = "KeyItem";

    public NormalLevelData(LevelItemData levelItemData)
    {
        SDKManager.LogEvent("enterlevel", levelItemData.DataTemp.ID.ToString(),true,levelItemData.DataTemp.ID);
        Init(levelItemData);
    }

    public void Init(LevelItemData levelData)
    {
        cannonIndex = 0;
        isComplete = false;
        this.levelData = levelData;
        colorGroupDataItem = DataModuleManger.ColorGroupDataModule.GetData(LevelData.DataTemp.ColorGroup);
        levelProgress = 0;
        triggerGoldCount = 0;


        keyMapIndex = -1;
        //如果钥匙存在则取消
        if (SingleBase<PlayerInfo>.getInstance.GetItemNum(ItemType.Key) < 3 && levelData.IsHasKey)
        {
            KeyItem = "KeyItem_" + levelData.DataTemp.ID;
            if (PlayerPrefsTools.GetData(KeyItem, true))
            {
                keyMapIndex = levelData.KeyMapIndex + 1;
            }
        }

        StartLoadMap();
    }

    /// <summary>
    /// 开始加载地图
    /// </summary>
    private void StartLoadMap()
    {
        //计算终点坐标 （格子个数-1）*格子坐标+格子高度的一半
        endPointY = (LevelData.listMapId.Count - 1) * SingletonMono<MapControl>.Instance.MapLength + SingletonMono<MapControl>.Instance.MapLength * 0.5f - 1;

        listCannon.Clear();
        listMap.Clear();
        loadMaxIndex = 0;
        LoadMap(0);
        LoadMap(1);
    }

    protected override void LoadMap(int index)
    {
        MapItem mapItem = PoolManager.Spawn<MapItem>(LevelData.listMapId[index],"Rush_map/",Vector3.zero, SingletonMono<MapControl>.Instance.transform);
        bool isKey = index == keyMapIndex;
        GameTool.InitTrans(mapItem.transform);
        mapItem.Init(colorGroupDataItem,0,mapItem.mapId, isKey);
        listCannon.AddRange(mapItem.listCannon);
        float y = index * SingletonMono<MapControl>.Instance.MapLength;
        mapItem.transform.position = new Vector3(0, y, mapItem.transform.position.z);
        listMap.Add(mapItem);
        if (index > loadMaxIndex)
        {
            loadMaxIndex = index;
        }
        if (y > mapMaxPosY)
        {
            mapMaxPosY = y;
        }
    }

    public override void OnUpdate()
    {
        // Progress is player height divided by finish height; the next line stops further loading
        // once the last piece is in.
        levelProgress = SingletonMono<PlayerControl>.Instance.transform.position.y / endPointY;
        if (loadMaxIndex >= LevelData.listMapId.Count - 1) return;
        playerPosY = SingletonMono<PlayerControl>.Instance.transform.position.y;
        // Within 5 units of the highest loaded piece the next one spawns, at most one per frame:
        // with the top piece at y 5.6, the next piece loads once the player reaches y 0.6.
        if (mapMaxPosY - playerPosY <= 5)
        {
            LoadMap(loadMaxIndex + 1);
        }
 
    }
    
}
