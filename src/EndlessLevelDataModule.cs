/*
 * Builds endless-mode data when constructed. It first wraps every group row, indexed by ID, then
 * wraps every item row. Each item resolves its comma-separated GroupID list against the groups
 * already loaded, so the order of the two loops matters. Items are kept both in a dictionary by ID
 * and in listItemData in row order.
 */
using System.Collections.Generic;
using LocalModels.Bean;
using UnityEngine;
/// <summary>
/// 无尽关卡
/// </summary>
public class EndlessLevelDataModule:DataModuleBase
{
    private Dictionary<int, EndlessLevelGroupData> dicGroupData = new Dictionary<int, EndlessLevelGroupData>();
    private Dictionary<int, EndlessLevelItemData> dicItemData = new Dictionary<int, EndlessLevelItemData>();
    public List<EndlessLevelItemData> listItemData=new List<EndlessLevelItemData>();

    public EndlessLevelDataModule()
    {
        var listGroup = DataModuleManger.localModelManager.GetEndLessLevel_GroupModelInstance().GetAllElements();
        
        for (int i = 0; i < listGroup.Count; i++)
        {
            var item=new EndlessLevelGroupData(listGroup[i]);
            dicGroupData[item.DataTemp.ID] = item;
        }
        
        // This must follow the group loop, because the EndlessLevelItemData constructor looks up
        // groups in dicGroupData.
        var listItem = DataModuleManger.localModelManager.GetEndLessLevel_ItemModelInstance().GetAllElements();
        for (int i = 0; i < listItem.Count; i++)
        {
            var itemData=new EndlessLevelItemData(listItem[i],this);
            dicItemData[itemData.DataTemp.ID] = itemData;
            // If two rows share an ID, the dictionary keeps the last one while listItemData keeps
            // both.
            listItemData.Add(itemData);
        }
    }

    public EndlessLevelItemData GetItemData(int id)
    {
        if (dicItemData.ContainsKey(id))
        {
            return dicItemData[id];
        }

        return null;
    }
    
    public EndlessLevelGroupData GetGroupData(int id)
    {
        if (dicGroupData.ContainsKey(id))
        {
            return dicGroupData[id];
        }

        return null;
    }
}

public class EndlessLevelItemData : DataItemBase
{
    private EndLessLevel_Item dataTemp;
    public EndLessLevel_Item DataTemp=> dataTemp;
    public List<EndlessLevelGroupData> listGroup=new List<EndlessLevelGroupData>();

    public EndlessLevelItemData(EndLessLevel_Item dataTemp, EndlessLevelDataModule dataModule)
    {
        this.dataTemp = dataTemp;
        GetGroupData(dataModule);
    }

    private void GetGroupData(EndlessLevelDataModule dataModule)
    {
        // Empty entries are skipped, so "1,,3" resolves groups 1 and 3.
        var temp = dataTemp.GroupID.Split(',');
        foreach (var t in temp)
        {
            if (!string.IsNullOrEmpty(t))
            {
                var id = int.Parse(t);
                // An id with no matching group adds null, so listGroup entries can be null.
                listGroup.Add(dataModule.GetGroupData(id));
            }
        }
    }
}

public class EndlessLevelGroupData : DataItemBase
{
    private EndLessLevel_Group dataTemp;
    public EndLessLevel_Group DataTemp=> dataTemp;

    public List<string> listMap=new List<string>();

    public EndlessLevelGroupData(EndLessLevel_Group dataTemp)
    {
        this.dataTemp = dataTemp;
        GetMap();
    }

    private void GetMap()
    {
        // Map ids stay as strings with empty entries dropped, e.g. "a,,b" gives [a, b].
        var temp = dataTemp.MapID.Split(',');
        foreach (var maps in temp)
        {
            if (!string.IsNullOrEmpty(maps))
            {
                listMap.Add(maps);
            }
        }
    }
}
