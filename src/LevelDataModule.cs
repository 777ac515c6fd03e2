/*
 * Wraps each level row in a LevelItemData keyed by ID. Each level restores its saved state from
 * the PlayerPrefs key "LevelState_" plus its ID and builds its ordered map list. LevelComplete
 * marks the selected level Unlock and, when that is the furthest level, advances
 * PlayerInfo.CurrLevelId, sets the next level to Locking and records it in dicNewUnlock.
 */
using System.Collections.Generic;
using LocalModels.Bean;
using UnityEngine;
/// <summary>
/// 关卡数据管理
/// </summary>
public class LevelDataModule:DataModuleBase
{
    public Dictionary<int, LevelItemData> dicData = new Dictionary<int, LevelItemData>();

    public Dictionary<int, int> dicNewUnlock = new Dictionary<int, int>();

    public LevelDataModule()
    {
        var listData = DataModuleManger.localModelManager.GetLevel_ItemModelInstance().GetAllElements();
        for (int i = 0; i < listData.Count; i++)
        {
            var itemData=new LevelItemData(listData[i]);
            dicData[itemData.DataTemp.ID] = itemData;
        }
    }

    public LevelItemData GetDataById(int id)
    {
        if (dicData.ContainsKey(id))
        {
            return dicData[id];
        }
        return null;
    }

    public void LevelComplete()
    {
        var levelId = PlayerInfo.getInstance.SelectLevelId;
        // GetDataById returns null for an unknown id and this line dereferences the result, so
        // SelectLevelId must name an existing level.
        GetDataById(levelId).SetLevelState(LevelState.Unlock);
        // Only finishing the current furthest level advances progress. For example, completing 5
        // while CurrLevelId is 5 makes 6 current and sets level 6 to Locking; replaying 3 changes
        // nothing beyond level 3's state.
        if (levelId == PlayerInfo.getInstance.CurrLevelId)
        {
            var next = GetDataById(levelId + 1);
            if (next!=null)
            {
                PlayerInfo.getInstance.CurrLevelId += 1;
                next.SetLevelState(LevelState.Locking);
                // The stored value is 0.
                dicNewUnlock[next.DataTemp.ID] = 0;
            }
        }
    }
}

public class LevelItemData : DataItemBase
{
    private Level_Item dataTemp;
    public Level_Item DataTemp=>dataTemp;

    private LevelState levelState;
    public LevelState LevelState => levelState;

    public List<string> listMapId=new List<string>();

    private bool isHasKey;
    public bool IsHasKey => isHasKey;
    private int keyMapIndex;
    public int KeyMapIndex => keyMapIndex;

    public LevelItemData(Level_Item dataTemp)
    {
        this.dataTemp = dataTemp;
        // This defaults to 0 when nothing is saved, then casts to LevelState.
        levelState = (LevelState) PlayerPrefsTools.GetData("LevelState_"+dataTemp.ID,0);

        if (dataTemp.ID==1)
        {
            // Level 1 is moved from Lock to Locking on load and saved, so it never stays at Lock.
            if (levelState==LevelState.Lock)  SetLevelState(LevelState.Locking);
        }
        
        ReadMap();

        // IsKey must hold two integers, e.g. "1,2" gives IsHasKey true and KeyMapIndex 2; with
        // fewer fields, temps[1] throws.
        var temps = dataTemp.IsKey.Split(',');
        isHasKey = int.Parse(temps[0]) == 1;
        keyMapIndex = int.Parse(temps[1]);
    }

    private void ReadMap()
    {
        // Example: MapID "4|5" and StartAndEndMap "a,b;c" give [a, b, 1_map4, 1_map5, c].
        // StartAndEndMap must contain ';', or startAndEndMaps[1] throws.
        var temps = dataTemp.MapID.Split('|');
        
        foreach (var t in temps)
        {
            if (!string.IsNullOrEmpty(t))
            {
                // Middle maps get the "1_map" prefix; start and end maps below are used exactly as
                // written.
                listMapId.Add("1_map"+t);
            }
        }

        var startAndEndMaps = dataTemp.StartAndEndMap.Split(';');
        
        var startMaps = startAndEndMaps[0].Split(',');
        
        var endMaps = startAndEndMaps[1].Split(',');
        
        // Walking backwards while inserting at 0 keeps the start maps in their written order at
        // the front of the list.
        for (int i = startMaps.Length-1; i >= 0; i--)
        {
            var temp = startMaps[i];
            
            if (!string.IsNullOrEmpty(temp))
            {
                listMapId.Insert(0,temp);
            }
        }
        
        for (int i = 0; i < endMaps.Length; i++)
        {
            var temp = endMaps[i];
            
            if (!string.IsNullOrEmpty(temp))
            {
                listMapId.Add(temp);
            }
        }
    }

    public void SetLevelState(LevelState state)
    {
        levelState = state;
        // Each state change is written to PlayerPrefs immediately, so it survives restarts.
        PlayerPrefsTools.SetData("LevelState_"+dataTemp.ID,(int)state);
    }
    
}
