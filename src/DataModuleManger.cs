/*
 * A singleton registry holding one data module per name string. RegisterDataModule must run first,
 * because it creates localModelManager, which every module constructor reads. GetDataModule looks
 * modules up by typeof(T).ToString(), so a module is found only when its GetName returns exactly
 * that string. The static properties cache the first non-null lookup for the four most used
 * modules.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 数据管理器
/// </summary>
public class DataModuleManger:SingleBase<DataModuleManger>
{
    public static LocalModels.LocalModelManager localModelManager;
    private Dictionary<string, DataModuleBase> dmDic = new Dictionary<string, DataModuleBase>();

    private static LevelDataModule levelDataModule;

    private static ColorGroupDataModule colorGroupDataModule;

    private static ActorDataModule actorDataModule;

    private static EndlessLevelDataModule endlessLevelDataModule;

    

    public void RegisterDataModule()
    {
        // This must be created before the modules below, since their constructors load their rows
        // from it.
        localModelManager=new LocalModels.LocalModelManager();
        Register(new LanguageDataModule());
        Register(new LevelDataModule());
        Register(new ColorGroupDataModule());
        Register(new ActorDataModule());
        Register(new EndlessLevelDataModule());
        Register(new BoxRewardDataModule());
    }
    
    private void Register(DataModuleBase dataModule)
    {
        // Registering a name that is already present calls OnUnregister on the old module first.
        // OnRegister on the new module runs only after it is stored.
        if (dmDic.ContainsKey(dataModule.GetName()) && dmDic[dataModule.GetName()] != null )
        {
            dmDic[dataModule.GetName()].OnUnregister();
        }
        dmDic[dataModule.GetName()] = dataModule;

        dataModule.OnRegister();
    }
    
    public void Unregister(DataModuleBase dm)
    {
        if (dmDic.ContainsKey(dm.GetName()))
        {
            if (dmDic[dm.GetName()] != null)
            {
                dmDic[dm.GetName()].OnUnregister();
            }
            // Removal is by name, so whichever module is stored under dm's name is dropped, even
            // if it is not dm itself.
            dmDic.Remove(dm.GetName());
        }
    }
    
    public void ClearAll()
    {
        foreach (var childPair in dmDic)
        {
            if(childPair.Value!=null) childPair.Value.OnUnregister();
        }
        dmDic.Clear();
    }
    
    /// <summary>
    /// 获取数据管理器
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public static T GetDataModule<T>() where T : DataModuleBase
    {
        // ToString on a Type gives the namespace-qualified name, and that must equal the key that
        // Register stored from GetName.
        var typeName = typeof(T).ToString();
        if (getInstance.dmDic.ContainsKey(typeName))
        {
            return getInstance.dmDic[typeName] as T;
        }
        return null;
    }

    public static LevelDataModule LevelDataModule
    {
        get
        {
            // The cache is filled on the first non-null result; neither Unregister nor ClearAll
            // resets it.
            if (levelDataModule==null)
            {
                levelDataModule = GetDataModule<LevelDataModule>();
            }

            return levelDataModule;
        }
    }

    public static ColorGroupDataModule ColorGroupDataModule
    {
        get
        {
            if (colorGroupDataModule==null)
            {
                colorGroupDataModule = GetDataModule<ColorGroupDataModule>();
            }
            return colorGroupDataModule;
        }
    }

    public static ActorDataModule ActorDataModule
    {
        get
        {
            if (actorDataModule==null)
            {
                actorDataModule = GetDataModule<ActorDataModule>();
            }

            return actorDataModule;
        }
    }

    public static EndlessLevelDataModule EndlessLevelDataModule
    {
        get
        {
            if (endlessLevelDataModule==null)
            {
                endlessLevelDataModule = GetDataModule<EndlessLevelDataModule>();
            }

            return endlessLevelDataModule;
        }
    }
}
