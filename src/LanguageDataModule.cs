/*
 * Loads every language text row and language config row when constructed, into two dictionaries
 * keyed by row id. GetItemDataById returns null for an unknown id, and GetListConfigData returns
 * the configs. Each config casts its EnumIndex to LanguageType once, in its constructor.
 */
using System.Collections.Generic;
using System.Linq;
using LocalModels.Bean;
using UnityEngine;
/// <summary>
/// 语言数据模块
/// </summary>
public class LanguageDataModule:DataModuleBase
{
    private Dictionary<int,LanguageDataItem> dicDataItem=new Dictionary<int, LanguageDataItem>();
    private Dictionary<int,LanguageDataConfig> dicDataConfig=new Dictionary<int, LanguageDataConfig>();

    public LanguageDataModule()
    {
        var listItem = DataModuleManger.localModelManager.GetLanguage_ItemModelInstance().GetAllElements();
        for (int i = 0; i < listItem.Count; i++)
        {
            var item=new LanguageDataItem(listItem[i]);
            // Text items are keyed by the lowercase id field, while configs below use ID. A
            // repeated key keeps the last row.
            dicDataItem[listItem[i].id] = item;
        }
        
        var listConfig= DataModuleManger.localModelManager.GetLanguage_ConfigModelInstance().GetAllElements();
        for (int i = 0; i < listConfig.Count; i++)
        {
            var config=new LanguageDataConfig(listConfig[i]);
            dicDataConfig[listConfig[i].ID] = config;
        }
    }

    public LanguageDataItem GetItemDataById(int id)
    {
        if (dicDataItem.ContainsKey(id))
        {
            return dicDataItem[id];
        }

        return null;
    }

    public List<LanguageDataConfig> GetListConfigData()
    {
        // Each call builds a new list. Its order is Dictionary enumeration order, which the type
        // does not guarantee.
        return dicDataConfig.Values.ToList();
    }
}

public class LanguageDataItem:DataItemBase
{
    private Language_Item dataTemp;
    public Language_Item DataTemp=>dataTemp;

    public LanguageDataItem(Language_Item temp)
    {
        dataTemp = temp;
    }
}

public class LanguageDataConfig:DataItemBase
{
    private Language_Config dataTemp;
    public Language_Config DataTemp => dataTemp;

    private LanguageType languageType;

    public LanguageDataConfig(Language_Config temp)
    {
        dataTemp = temp;
        // The cast does not check range, so an EnumIndex without a matching LanguageType member
        // gives an unnamed enum value.
        languageType = (LanguageType) dataTemp.EnumIndex;
    }

    public LanguageType LanguageType => languageType;
}
