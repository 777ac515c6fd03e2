/*
 * Builds one ActorDataItem per Actor_Item row, indexed by ID in a dictionary and kept in table
 * order in a list. Each item loads its unlock flag, equip flag and video count through
 * PlayerPrefsTools under per-ID keys, and its setters write changes back the same way. Each item
 * also parses the row's attribute and image strings. ActorDataModule.Unlock and Equip delegate to
 * the items, and Equip also fires the "OnActorEquip" event.
 */
using LocalModels.Bean;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 角色解锁管理类
/// </summary>
public class ActorDataModule : DataModuleBase
{
    /// <summary>
    /// Lookup by Actor_Item ID; a repeated ID keeps only the last item here, while listData still
    /// holds both.
    /// </summary>
    private Dictionary<int, ActorDataItem> dicData = new Dictionary<int, ActorDataItem>();
    public List<ActorDataItem> listData = new List<ActorDataItem>();
    public ActorDataModule()
    {
        var listModel = DataModuleManger.localModelManager.GetActor_ItemModelInstance().GetAllElements();
        for (int i = 0; i < listModel.Count; i++)
        {
            var item = new ActorDataItem(listModel[i]);
            dicData[item.DataTemp.ID] = item;
            listData.Add(item);
        }
    }

    /// <summary>
    /// Returns null for an unknown ID rather than throwing.
    /// </summary>
    public ActorDataItem GetData(int id)
    {
        if (dicData.ContainsKey(id))
        {
            return dicData[id];
        }
        return null;
    }

    /// <summary>
    /// The ID must exist, since GetData's null result is dereferenced; returns the item on its
    /// first unlock and null if it was already unlocked.
    /// </summary>
    public ActorDataItem Unlock(int id)
    {
        return this.GetData(id).Unlock();
    }
    /// <summary>
    /// The matching ID is equipped whether or not it is unlocked; every other unlocked item is
    /// unequipped, and locked ones are left as stored.
    /// </summary>
    public void Equip(int id)
    {
        foreach (var item in dicData)
        {
            if (item.Key == id)
            {
                item.Value.Equip(true);
            }
            else
            {
                if (item.Value.IsUnlock)
                {
                    item.Value.Equip(false);
                }
            }
        }
        EventManager.Call("OnActorEquip", id);
    }
}

public class ActorDataItem : DataItemBase
{
    #region 属性
    /// <summary>
    /// Backing count read from the "VideoNum"+ID key in the constructor; assigning VideoNum stores
    /// it again.
    /// </summary>
    int videoNum;
    public int VideoNum
    {
        get
        {
            return videoNum;
        }
        set
        {
            videoNum = value;
            PlayerPrefsTools.SetData("VideoNum" + DataTemp.ID, videoNum);

        }
    }
    private Actor_Item dataTemp;
    public Actor_Item DataTemp
    {
        get
        {
            return dataTemp;
        }
    }
    /// <summary>
    /// Prefixes joined with the row ID, so ID 3 uses "IsUnlock_key_3" and "IsEquip_key_3".
    /// </summary>
    string unlockKey = "IsUnlock_key_";
    string equipKey = "IsEquip_key_";
    bool isEquip;
    public bool IsEquip
    {
        get
        {
            return isEquip;
        }
        private set
        {
            isEquip = value;
            PlayerPrefsTools.SetData(equipKey + this.DataTemp.ID, value);
        }
    }
    bool isUnlock;
    public bool IsUnlock
    {
        get
        {
            return isUnlock;
        }
        private set
        {
            isUnlock = value;
            PlayerPrefsTools.SetData(unlockKey + this.DataTemp.ID, value);
        }
    } 
    public Dictionary<AttributeType, float> DicAttribute = new Dictionary<AttributeType, float>();
    public List<string> ListIcon = new List<string>();
    CurrencyType currencyType;
    public CurrencyType CurrencyType
    {
        get
        {
            return currencyType;
        }
    }
    #endregion
    #region 构造函数
    public ActorDataItem(Actor_Item dataTemp)
    {
        this.dataTemp = dataTemp;
        isUnlock = PlayerPrefsTools.GetData(unlockKey + this.dataTemp.ID, false);
        isEquip = PlayerPrefsTools.GetData(equipKey + this.dataTemp.ID, false);
        videoNum = PlayerPrefsTools.GetData("VideoNum" + this.dataTemp.ID, 0);
        // Actor 1 is forced unlocked and equipped when its stored unlock flag is false; going
        // through the property setters also writes both flags back.
        if (dataTemp.ID == 1 && !IsUnlock)
        {
            IsUnlock = true;
            IsEquip = true;
        }
        this.currencyType = (CurrencyType)(dataTemp.CurrencyType);
        #region 属性初始化
        //属性値
        string[] atrStr = dataTemp.Attribute.Split(';');
        // Attribute text is "type,value" pairs split by ';'; "1,5;1,2.5" sums into DicAttribute[1]
        // = 7.5, and empty segments such as a trailing ';' are skipped.
        for (int j = 0; j < atrStr.Length; j++)
        {
            if (!string.IsNullOrEmpty(atrStr[j]))
            {
                string[] att = atrStr[j].Split(',');
                // int.Parse and float.Parse throw on a malformed pair, which aborts building the
                // whole module.
                AttributeType e = (AttributeType)int.Parse(att[0]);
                if (DicAttribute.ContainsKey(e))
                {
                    DicAttribute[e] += float.Parse(att[1]);
                }
                else
                {
                    DicAttribute[e] = float.Parse(att[1]);
                }
            }
        }
        //图片
        var str = dataTemp.ImageName.Split(',');
        // Image names are comma-separated; empty entries are dropped, so "a,,b," yields ["a","b"].
        for (int i = 0; i < str.Length; i++)
        {
            if (!string.IsNullOrEmpty(str[i]))
            {
                ListIcon.Add(str[i]);
            }
        }
        #endregion
    }
    #endregion
    #region 方法
    /// <summary>
    /// 解锁角色
    /// </summary>
    public ActorDataItem Unlock()
    {
        if (this.IsUnlock == false)
        {
            this.IsUnlock = true;
            SDKManager.LogEvent("skinunlock", DataTemp.ID.ToString(), false, -1);
            return this;
        }
        else
        {
            return null;
        }
    }
    /// <summary>
    /// 装备角色
    /// </summary>
    /// <param name="isEquip"></param>
    public void Equip(bool isEquip)
    {
        this.IsEquip = isEquip;
    }
    #endregion
}
