/*
 * Owns the level data for the current run. StartLevel(id) builds a normal level from the level
 * module and StartLevel() builds an endless one; each clears the existing level first, so at most
 * one is alive. Update ticks the live one every frame, and GetCurrLevelData picks it by
 * GameManager's LevelType.
 */
using UnityEngine;

public class MapControl : SingletonMono<MapControl>
{
    [Header("关卡长度")]
    public float MapLength = 2.8f;

    private NormalLevelData normalLevelData;
    public NormalLevelData NormalLevelData => normalLevelData;

    private EndlessLevelData endlessLevelData;
    public EndlessLevelData EndlessLevelData => endlessLevelData;

    public LevelDataBase GetCurrLevelData
    {
        get
        {
            switch (SingletonMono<GameManager>.Instance.LevelType)
            {
                case LevelType.Normal:
                    return NormalLevelData;

                case LevelType.EndLess:
                    return EndlessLevelData;
            }
            // Other level types yield null.
            return null;
        }
    }

    private void ClearLevelData()
    {
        if (normalLevelData != null)
        {
            normalLevelData.ClearMap();
            normalLevelData = null;
        }
        if (endlessLevelData != null)
        {
            endlessLevelData.ClearMap();
            endlessLevelData = null;
        }
    }

    public void StartLevel(int id)
    {
        ClearLevelData();
        LevelItemData levelItemData = DataModuleManger.LevelDataModule.GetDataById(id);
        normalLevelData = new NormalLevelData(levelItemData);
    }

    public void StartLevel()
    {
        ClearLevelData();
        endlessLevelData = new EndlessLevelData();
    }

    protected override void Update()
    {
        if (normalLevelData != null)
        {
            normalLevelData.OnUpdate();
        }
        if (endlessLevelData != null)
        {
            endlessLevelData.OnUpdate();
        }
    }


    /// <summary>
    /// Only clears the level data; the player is not touched here.
    /// </summary>
    public void EndLevel()
    {
        ClearLevelData();
    }
}
