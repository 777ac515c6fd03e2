/*
 * Shared enumerations for reward, level, ad-trigger, attribute, bottom-tab, cannon and sound
 * kinds. Other code uses them as common vocabulary.
 */
using UnityEngine;

public enum RewardType{
    Gold,
    Skin
}
public enum LevelType{
    Normal,
    EndLess
}
public enum ADTrigger{
    InsertVideo,
    GameResult,
    ReStartGame,
    GetActor,
    GetShopGold,
    BoxReward,
    keyOpen
}
public enum AttributeType{
    Score,
    Gold
}
public enum LevelState{
    Lock,
    Locking,
    Unlock
}
public enum BottomState{
    Shop,
    Main,
    Endless
}
public enum CannonType
    {
        Fixed,
        Rotation,
        Moblile,
        FixedAuto
}
/// <summary>
/// Members get implicit values from 0 in declaration order, so inserting one shifts every later
/// value.
/// </summary>
public enum SoundName 
{
    BGM1,
    BGM2,
    ButtonClick,
    EnterCannon,
    GameEnd,
    Launch,
    RestartTime,
    TriggerBox,
    TriggerGold
}
