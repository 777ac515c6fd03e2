/*
 * Builds one ColorGroupDataItem per color group row when constructed, keyed by row ID. GetData
 * returns null for an unknown id.
 */
using System.Collections.Generic;
using LocalModels.Bean;
using UnityEngine;

public class ColorGroupDataModule : DataModuleBase
{
    public Dictionary<int, ColorGroupDataItem> dicData = new Dictionary<int, ColorGroupDataItem>();

    public ColorGroupDataModule()
    {
        var listData = DataModuleManger.localModelManager.GetColorGroup_ItemModelInstance().GetAllElements();
        for (int i = 0; i < listData.Count; i++)
        {
            var itemData=new ColorGroupDataItem(listData[i]);
            // If two rows share an ID, the later row replaces the earlier one.
            dicData[itemData.DataTemp.ID] = itemData;
        }
    }
    
    public ColorGroupDataItem GetData(int id)
    {
        if (dicData.ContainsKey(id))
        {
            return dicData[id];
        }

        return null;
    }
}

public class ColorGroupDataItem:DataItemBase
{
    private ColorGroup_Item dataTemp;
    public ColorGroup_Item DataTemp=>dataTemp;

    public ColorGroupDataItem(ColorGroup_Item dataTemp)
    {
        this.dataTemp = dataTemp;
    }
}
