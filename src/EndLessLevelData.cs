/*
 * Builds the endless level. Init resets the counters and picks a random colour group. It then
 * builds a playlist of map templates: a fixed opening map, followed by one random map from each
 * group of every endless item. Init then loads the first two maps. Each frame, OnUpdate loads the
 * next map when the player is within 5 units of the highest map, and despawns the oldest map once
 * the player is 5 units past it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 无尽模式数据
/// </summary>
public class EndlessLevelData : LevelDataBase
{
    float playerPosY;
    int loadMapIndex;
    EndlessLevelItemData endlessLevelData;
    double score;
    public double Score { get => score;
        set
        {
            score = value;
        }
    }
    List<MapData> listPreMap = new List<MapData>();
    /// <summary>
    /// 无尽地图信息
    /// </summary>
    private class MapData
    {
        public string mapID;
        public int groupId;
        public int levelId;
        public MapData(string mapID, int groupId, int levelId)
        {
            this.mapID = mapID;
            this.groupId = groupId;
            this.levelId = levelId;
        }
    }
    public EndlessLevelData()
    {
        Init();
    }
    /// <summary>
    /// 初始化地图数据
    /// </summary>
    public void Init()
    {
        cannonIndex = 0;
        Score = 0;
        playerPosY = 0;
        mapMaxPosY = 0;
        loadMapIndex = 0;
        triggerGoldCount = 0;
        // Random.Range with int bounds excludes the maximum, so with 4 colour groups this picks 1
        // to 4.
        int group = UnityEngine.Random.Range(1, DataModuleManger.ColorGroupDataModule.dicData.Count + 1);
        colorGroupDataItem = DataModuleManger.ColorGroupDataModule.GetData(group);
        listCannon.Clear();
        listMap.Clear();
        listPreMap.Clear();
        // The fixed opening map is entry 0 and carries -1 as both its group and item id.
        listPreMap.Add(new MapData("1_map1001", -1, -1));
        GetMapData();
        LoadMap(0);
        LoadMap(1);
    }
    /// <summary>
    /// 获取地图数据
    /// </summary>
    private void GetMapData()
    {
        EndlessLevelItemData temp;
        EndlessLevelGroupData groupData;
        for (int i = 0; i < DataModuleManger.EndlessLevelDataModule.listItemData.Count; i++)
        {
            temp = DataModuleManger.EndlessLevelDataModule.listItemData[i];
            for (int g = 0; g < temp.listGroup.Count; g++)
            {
                groupData = temp.listGroup[g];
                int maxRand = groupData.listMap.Count;
                int index = UnityEngine.Random.Range(0, maxRand);
                string mapName = groupData.listMap[index];
                listPreMap.Add(new MapData(mapName, groupData.DataTemp.ID, temp.DataTemp.ID));
            }
        }
    }
    protected override void LoadMap(int index)
    {
        loadMapIndex = index;
        // The index wraps around the playlist, so with 5 entries map 5 reuses entry 0 and map 6
        // reuses entry 1.
        var template = listPreMap[loadMapIndex % listPreMap.Count];
        var config = PoolManager.Spawn<MapItem>(template.mapID, "Rush_map/", Vector3.zero, SingletonMono<MapControl>.Instance.transform);
        GameTool.InitTrans(config.transform);
        config.Init(colorGroupDataItem, template.groupId, template.levelId,false);
        // Each map's cannons are appended in load order, and the shared cannonIndex walks them in
        // that order.
        listCannon.AddRange(config.listCannon);
        // Maps stack upward: with a MapLength of 20, map 2 sits at y = 40.
        float posY = index * SingletonMono<MapControl>.Instance.MapLength;
        config.transform.position = new Vector3(0, posY, config.transform.position.z);
        listMap.Add(config);        
        if (posY>mapMaxPosY)
        {
            mapMaxPosY = posY;
        }
    }
    public override void OnUpdate()
    {
        playerPosY = SingletonMono<PlayerControl>.Instance.transform.position.y;
        if (mapMaxPosY - playerPosY <= 5)
        {
            LoadMap(loadMapIndex + 1);
        }
        // At most one map is removed per frame, always the oldest at the front of listMap; map 0
        // at y = 0 goes once the player reaches y = 5.
        if (playerPosY - listMap[0].transform.position.y >= 5)
        {
            PoolManager.Despawn(listMap[0].gameObject);
            listMap.RemoveAt(0);
        }
    }
}
