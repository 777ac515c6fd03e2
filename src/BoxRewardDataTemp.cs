/*
 * Wraps box reward table rows. BoxRewardDataTemp splits its RewardInfo string into reward type,
 * id, count and weight. GetRewardType then decides at call time whether the reward pays out as
 * gold or as a skin. For a skin, it looks up the BoxRewardDataReward pool whose id is rewardId,
 * picks a random still-locked actor from it once, and keeps that pick in RewardItemID.
 * BoxRewardDataReward parses its comma-separated pool string on first use and caches the result.
 */
using System.Collections.Generic;
using LocalModels.Bean;
using UnityEngine;

public class BoxRewardDataTemp:DataItemBase
{
    private BoxReward_Temp dataTemp;
    public BoxReward_Temp DataTemp=>dataTemp;

    private RewardType rewardType;
    private int rewardId;
    public int RewardId => rewardId;
    private int num;
    public int Num => num;
    private int weight;
    public int Weight => weight;

    /// <summary>
    /// -1 means no skin has been picked yet; the first skin-type call to GetRewardType sets it.
    /// </summary>
    private int rewardItemID=-1;
    
    
    public BoxRewardDataTemp(BoxReward_Temp dataTemp)
    {
        this.dataTemp = dataTemp;
        // RewardInfo needs at least four comma-separated integers, e.g. "2,3,1,50" gives type 2,
        // id 3, num 1, weight 50. Fewer fields throw IndexOutOfRangeException, and non-numbers
        // throw FormatException.
        var temp = dataTemp.RewardInfo.Split(',');
        rewardType = (RewardType)int.Parse(temp[0]);
        rewardId = int.Parse((temp[1]));
        num = int.Parse((temp[2]));
        weight = int.Parse((temp[3]));
    }

    public int RewardItemID
    {
        get=>rewardItemID;
        set => rewardItemID = value;
    }

    public ItemType GetRewardType(out int itemId)
    {
        itemId = 0;
        switch (rewardType)
        {
            case RewardType.Gold:
                itemId = 0;
                return ItemType.Gold;
            case RewardType.Skin:
                // The pick happens only once. If every pool entry is missing or already unlocked,
                // RewardItemID stays -1 and the check below settles the result.
                if (RewardItemID == -1)
                {
                    var temp = DataModuleManger.GetDataModule<BoxRewardDataModule>().GetRewardData(rewardId).GetRewardId();
                    List<int> listNoUnlock=new List<int>();
                    for (int i = 0; i < temp.Count; i++)
                    {
                        var skinData = DataModuleManger.GetDataModule<ActorDataModule>().GetData(temp[i]);
                        if (skinData!=null&&!skinData.IsUnlock)
                        {
                           listNoUnlock.Add(temp[i]); 
                        }
                    }
                    if (listNoUnlock.Count>0)
                    {
                        // Unity's integer Random.Range excludes its upper bound, so the index
                        // always falls inside listNoUnlock.
                        int index = Random.Range(0, listNoUnlock.Count);
                        RewardItemID = listNoUnlock[index];
                    }
                }
                var actorDataItem = DataModuleManger.GetDataModule<ActorDataModule>().GetData(RewardItemID);
                // A missing or already unlocked skin pays SkinDefaultGoldValue gold instead. This
                // overwrites num, so Num reads differently after this call.
                if (actorDataItem==null||actorDataItem.IsUnlock)
                {
                    num = GameConfig.SkinDefaultGoldValue;
                    return ItemType.Gold;
                }
                else
                {
                    itemId = RewardItemID;   
                    return ItemType.Skin;
                }
        }

        // Any reward type other than Gold or Skin is reported as gold with itemId 0.
        return ItemType.Gold;
    }
}

public class BoxRewardDataReward:DataItemBase
{
    private BoxReward_Reward dataTemp;
    public BoxReward_Reward DataTemp=>dataTemp;

    public BoxRewardDataReward(BoxReward_Reward dataTemp)
    {
        this.dataTemp = dataTemp;
    }

    private List<int> listReward;

    /// <summary>
    /// The pool is parsed once, and empty entries are skipped, e.g. "5,,7," gives [5, 7]. Every
    /// call returns the same list instance, so changes a caller makes to it persist.
    /// </summary>
    public List<int> GetRewardId()
    {
        if (listReward==null)
        {
            listReward=new List<int>();
            var temp = dataTemp.RewardItemPool.Split(',');
            for (int i = 0; i < temp.Length; i++)
            {
                if (!string.IsNullOrEmpty(temp[i]))
                {
                    var id = int.Parse(temp[i]);
                    listReward.Add(id);
                }
            }
        }
        return listReward;
    }
}
