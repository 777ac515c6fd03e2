/*
 * Static settings read by other game code: resource folder paths, image names, ad pacing, reward
 * and cost values, and result gold tables.
 */
using System.Collections.Generic;

/// <summary>
/// 游戏一些配置
/// </summary>
public static class GameConfig
{
    public const string UIViewPath = "Prefab/UI/View/"; 
    public const string UIItemPath = "Prefab/UI/View/Item/"; 
    public const string GameObjPath = "Prefab/Game/";  
    public const string UIImagePath = "Texture/UI/"; 
    public const string ImagePath = "Texture/"; 
    public const string SoundPath = "Sound/"; 
    public const string EffectPath = "Prefab/Effect/"; 
    public const string MapPath = "Rush_map/"; 
    public const string ActorPath = "Prefab/Game/Actor/"; 
    public const string BuffDataTemp = "BuffDataTemp"; 

    public const string GoldImage = "U_Z_zhujiemian019";
    public const string DiamondImage = "U_zhujiemian_019";

    public const int CloseTweenGroupIndex = 999;

    //插屏广告跳转界面
    public static bool IsInsertVideoOpen = true;
    //每隔3关弹一次，第一次打开小于3关是1关结束
    public static int InsertOpenNum = 1;
    /// <summary>
    /// Each entry pairs a two-element {low, high} array with a value. Dictionary compares array
    /// keys by reference, so callers must enumerate the entries rather than index with a new array.
    /// </summary>
    public static Dictionary<int[],int> DicInsertVideoConfig = new Dictionary<int[], int>()
    {
        {new []{0,3},5},
        {new []{3,10},3},
        {new []{10,int.MaxValue},2}
    };
    
    //商店物品标价钱
    public const double ShopGoldValue = 200;

    public const double BoxRewardGoldValue = 100;
    
    //宝箱奖励领取翻倍
    public static int[] BoxRewardMultiple = new[] {2, 5};
    
    //宝箱出现概率
    public static Dictionary<int, float> DicBoxShowProbability = new Dictionary<int, float>()
    {
        { 6, 0.1f },
        { 9, 0.15f },
        { int.MaxValue, 1f }
    };
    
    //游戏结算收益
    public static int GameResultRewardGoldIndex = 0;
    /// <summary>
    /// There are twenty entries, so any index from 20 up falls outside the list.
    /// </summary>
    public static List<int> ListGameResultRewardGold = new List<int>()
    {
        100,
        200,
        150,
        400,
        600,
        700,
        150,
        100,
        500,
        200,
        100,
        150,
        400,
        200,
        600,
        150,
        350,
        200,
        700,
        200,
    };

    public const int ShortageOfGold = 1056;
    public const int NoVideo = 1057;
    public const int BoxRewardVideoTotal = 2;
    /// <summary>
    /// BoxRewardDataTemp.GetRewardType pays this gold amount when a skin reward is missing or
    /// already unlocked.
    /// </summary>
    public const int SkinDefaultGoldValue = 1000;

    //游戏重试需要金币
    public static List<double> ListRestartGoldCost = new List<double>()
    {
        200,
        500,
        1000,
    };
}
