/*
 * Loads three box-reward tables into lookup dictionaries keyed by ID and keeps the item rows in an
 * ordered list. The reward and template tables must be loaded before the item rows, because each
 * BoxRewardDataItem resolves its comma-separated RewardId list through GetTempData while it is
 * being constructed. The current box is chosen by a stored index, BoxRewardIndex, that is clamped
 * to the last item whenever it is read.
 */
using System.Collections.Generic;
using LocalModels.Bean;
using UnityEngine;

/// <summary>
/// 宝箱产出道具数据管理类
/// </summary>
public class BoxRewardDataModule:DataModuleBase
{
    #region 字段
    private Dictionary<int, BoxRewardDataItem> dicData = new Dictionary<int, BoxRewardDataItem>();
    private Dictionary<int, BoxRewardDataTemp> dicDataTemp = new Dictionary<int, BoxRewardDataTemp>();
    private Dictionary<int, BoxRewardDataReward> dicDataReward = new Dictionary<int, BoxRewardDataReward>();
    #endregion
    /// <summary>
    /// Table order defines the positions used by BoxRewardIndex.
    /// </summary>
    private List<BoxRewardDataItem> listData = new List<BoxRewardDataItem>();
    /// <summary>
    /// 拉去数据
    /// </summary>
    public BoxRewardDataModule()
    {
        var listReward = DataModuleManger.localModelManager.GetBoxReward_RewardModelInstance().GetAllElements();
        for (int i = 0; i < listReward.Count; i++)
        {
            var item = new BoxRewardDataReward(listReward[i]);
            dicDataReward[item.DataTemp.ID] = item;

        }
        // Templates must be filled before the item loop below, otherwise every GetTempData call
        // made from BoxRewardDataItem would return null.
        var listTemp = DataModuleManger.localModelManager.GetBoxReward_TempModelInstance().GetAllElements();
        for (int i = 0; i < listTemp.Count; i++)
        {
            var item = new BoxRewardDataTemp(listTemp[i]);
            dicDataTemp[item.DataTemp.ID] = item;
        }
        var listItem = DataModuleManger.localModelManager.GetBoxReward_ItemModelInstance().GetAllElements();
        for (int i = 0; i < listItem.Count; i++)
        {
            var item = new BoxRewardDataItem(listItem[i], this);
            dicData[item.DataTemp.ID] = item;
            listData.Add(item);
        }
    }

    public int BoxRewardIndex
    {
        get
        {
            // The stored index is clamped only on read: with 5 items a saved 7 returns 4, while
            // the setter stores any value unchanged.
            var index = PlayerPrefsTools.GetData("BoxRewardIndex", 0);
            if (index >= listData.Count)
            {
                index = listData.Count - 1;
            }
            return index;
        }
        set
        {
            PlayerPrefsTools.SetData("BoxRewardIndex", value);
        }
    }
    public BoxRewardDataItem GetItemData
    {
        get
        {
            // Indexes listData directly, so an empty item table (clamp gives -1) throws here.
            return listData[BoxRewardIndex];
        }
    }
    /// <summary>
    /// 获取模板数据
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public BoxRewardDataTemp GetTempData(int id)
    {
        // Returns null for an unknown ID; callers such as BoxRewardDataItem pass that null along.
        if (dicDataTemp.ContainsKey(id))
        {
            return dicDataTemp[id];
        }
        return null;
    }
    /// <summary>
    /// 获取资源数据
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public BoxRewardDataReward GetRewardData(int id)
    {
        if (dicDataReward.ContainsKey(id))
        {
            return dicDataReward[id];
        }
        return null;
    }
}
public class BoxRewardDataItem : DataItemBase
{

    #region 字段
    /// <summary>
    /// Templates in RewardId order; an ID with no template adds a null entry.
    /// </summary>
    public List<BoxRewardDataTemp> listRewardTemp = new List<BoxRewardDataTemp>();
    private BoxReward_Item dataTemp;
    public BoxReward_Item DataTemp
    {
        get
        {
            return dataTemp;
        }
    }

    #endregion
    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="dataTemp"></param>
    /// <param name="dataModule"></param>
    public BoxRewardDataItem(BoxReward_Item dataTemp, BoxRewardDataModule dataModule)
    {
        this.dataTemp = dataTemp;
        // RewardId is a comma list such as "2,5,"; empty pieces are skipped and int.Parse throws
        // on non-numeric ones.
        var strs = dataTemp.RewardId.Split(',');
        for (int i = 0; i < strs.Length; i++)
        {
            if (!string.IsNullOrEmpty(strs[i]))
            {
                var id = int.Parse(strs[i]);
                var item = dataModule.GetTempData(id);
                listRewardTemp.Add(item);
            }
        }
    }
}
