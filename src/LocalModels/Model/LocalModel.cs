/*
 * Loads a whole tab-separated table from Resources once and caches it; each concrete model class
 * below only fixes the row type. A throwaway bean supplies the file name, and its createBean makes
 * each row, whose Read consumes the tab-split cells. The list is built on the first GetAllElements
 * and that same instance is returned afterwards, so a change made by one caller is seen by all.
 */
using System.Collections.Generic;
using LocalModels.Bean;
using UnityEngine;

namespace LocalModels.Model
{
    /// <summary>
    /// 一张表的加载器。第一次 GetAllElements 时从 Resources/Data/&lt;data_file&gt; 读入（TAB 分隔，
    /// 第一行是表头），之后一直返回同一个列表。空行跳过。
    /// </summary>
    public class LocalModel<T> where T : LocalBean, new()
    {
        private List<T> listElement;

        public List<T> GetAllElements()
        {
            if (listElement == null)
            {
                listElement = new List<T>();
                T bean = new T();
                string text = Resources.Load<TextAsset>("Data/" + bean.GetFilename()).text;
                string[] lines = text.Split('\n');
                // Starts at 1 to skip the header; TrimEnd('\r') lets files with Windows line
                // endings parse, and a trailing newline leaves an empty last entry that is
                // skipped.
                for (int i = 1; i < lines.Length; i++)
                {
                    string line = lines[i].TrimEnd('\r');
                    if (string.IsNullOrEmpty(line)) continue;
                    T item = (T)bean.createBean();
                    if (item.Read(line.Split('\t')))
                    {
                        listElement.Add(item);
                    }
                }
            }
            return listElement;
        }
    }

    public class Actor_ItemModel : LocalModel<Actor_Item> { }
    public class Level_ItemModel : LocalModel<Level_Item> { }
    public class ColorGroup_ItemModel : LocalModel<ColorGroup_Item> { }
    public class EndLessLevel_ItemModel : LocalModel<EndLessLevel_Item> { }
    public class EndLessLevel_GroupModel : LocalModel<EndLessLevel_Group> { }
    public class BoxReward_ItemModel : LocalModel<BoxReward_Item> { }
    public class BoxReward_TempModel : LocalModel<BoxReward_Temp> { }
    public class BoxReward_RewardModel : LocalModel<BoxReward_Reward> { }
    public class Language_ItemModel : LocalModel<Language_Item> { }
    public class Language_ConfigModel : LocalModel<Language_Config> { }
}
