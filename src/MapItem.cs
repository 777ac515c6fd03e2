/*
 * A spawned map piece that prepares the elements listed on it. Init passes each element the group
 * and level ids, recolors it from the level's color group, collects its cannons sorted bottom to
 * top, and shows or hides the piece's key item. Death and restart notifications are forwarded to
 * every element.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapItem : MonoBase
{
    public int mapId;
    private int groupId;

    public int GroupId => groupId;

    private int levelId;

    public int LevelId => levelId;

    /// <summary>
    /// Init only reads this list; nothing in this class changes it.
    /// </summary>
    public List<ElementBase> listElement = new List<ElementBase>();
    public List<Element_Cannon_Base> listCannon = new List<Element_Cannon_Base>();

    private Element_KeyItem keyItem;
    public void Init(ColorGroupDataItem colorGroupData,int groupId = 0,int levelId = 0,bool isKey = false)
    {
        this.groupId = groupId;
        this.levelId = levelId;
        // Only the cannon list is rebuilt. keyItem keeps any earlier value when the piece has no
        // key element, and when there are several key elements the last one wins.
        listCannon.Clear();
        for (int i = 0; i < listElement.Count; i++)
        {
            listElement[i].Init(groupId, levelId);
            SetChangeColor(listElement[i], colorGroupData);
            if (listElement[i].ElementType == ElementType.Cannon)
            {
                listCannon.Add(listElement[i] as Element_Cannon_Base);
            }
            else if (listElement[i].ElementType == ElementType.KeyItem)
            {
                keyItem = listElement[i] as Element_KeyItem;
            }
        }
        if (keyItem != null)
        {
            // The key is hidden unless this piece was chosen as the key map; when shown, it gets
            // the per-level save key that NormalLevelData.Init stored in the static KeyItem.
            keyItem.gameObject.SetActive(isKey);
            if (isKey)
            {
                keyItem.SetSaveKey(NormalLevelData.KeyItem);
            }
        }

        // Sorted by world y at the moment Init runs, lowest first.
        listCannon.Sort(SortByCannon);
    }
    /// <summary>
    /// Ascending comparer on world y: for a at y 1 and b at y 2 it returns -1, so a comes first;
    /// equal heights return 0.
    /// </summary>
    private int SortByCannon(Element_Cannon_Base a, Element_Cannon_Base b)
    {
        if (a.transform.position.y > b.transform.position.y)
        {
            return 1;
        }
        else if (a.transform.position.y == b.transform.position.y)
        {
            return 0;
        }
        else
        {
            return -1;
        }

    }
    /// <summary>
    /// Each element type takes its own colors from the color group. The background gets three
    /// strings in the order left wall, right wall, background; a mobile cannon gets its cannon and
    /// track colors; key items reuse the gold color. EndTrigger and any unlisted type are left
    /// unchanged.
    /// </summary>
    private void SetChangeColor(ElementBase element, ColorGroupDataItem colorGroupData)
    {
        switch (element.ElementType)
        {
            case ElementType.BackGround:
                element.ChangeColor(new string[] { colorGroupData.DataTemp.LeftWallColor, colorGroupData.DataTemp.RightWallColor, colorGroupData.DataTemp.BgBeforeColor });
                break;
            case ElementType.Cannon:
                Element_Cannon_Base block = element as Element_Cannon_Base;
                switch (block.cannonType)
                {
                    case CannonType.Fixed:
                        block.ChangeColor(new string[] { colorGroupData.DataTemp.CannonFixed });
                        break;
                    case CannonType.FixedAuto:
                        block.ChangeColor(new string[] { colorGroupData.DataTemp.CannonAuto });
                        break;
                    case CannonType.Moblile:
                        block.ChangeColor(new string[] { colorGroupData.DataTemp.CannonMobile, colorGroupData.DataTemp.TrackColor });
                        break;
                    case CannonType.Rotation:
                        block.ChangeColor(new string[] { colorGroupData.DataTemp.CannonRotation });
                        break;
                }

                break;
            case ElementType.Gold:
                element.ChangeColor(new string[] { colorGroupData.DataTemp.GoldColor });
                break;
            case ElementType.Ice:
                element.ChangeColor(new string[] { colorGroupData.DataTemp.IceColor });
                break;
            case ElementType.Wall:
                element.ChangeColor(new string[] { colorGroupData.DataTemp.BoxColor });
                break;
            case ElementType.KeyItem:
                element.ChangeColor(new string[] { colorGroupData.DataTemp.GoldColor });
                break;
            case ElementType.EndTrigger:
                break;
        }
    }
    public void OnPlayerDie()
    {
        for (int i = 0; i < listElement.Count; i++)
        {
            listElement[i].OnPlayerDie();
        }
    }
    public void OnPlayerRestart()
    {
        for (int i = 0; i < listElement.Count; i++)
        {
            listElement[i].OnPlayerRestart();
        }
    }
}
