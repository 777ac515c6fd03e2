/*
 * Game state machine. Setting GameState through ChangeState runs the handler for Ready, Gameing or
 * End, then broadcasts OnGameStateChange with the new state. Ready opens the main UI. Gameing
 * starts a normal or endless level and the battle UI. End counts games towards interstitial
 * videos, shows the result screens, and records completion, failure or a new endless best score.
 */
using System;
using UnityEngine;

public class GameManager : SingletonMono<GameManager>
{
    private GameState _gameState;
    public GameState GameState
    {
        get => _gameState;
        private set
        {
            _gameState = value;
            // Every assignment refreshes, including setting the same state again, which reruns
            // that state's handler.
            RefreshGameState();
        }
    }
    private LevelType levelType;
    public LevelType LevelType { get => levelType;set => levelType=value; }

    public bool IsNewUserGuide
    {
        get => PlayerPrefsTools.GetData("NewUserGuide", true);
        set => PlayerPrefsTools.SetData("NewUserGuide", value);
    }

    public bool isLoading;
    public int GuideIndex;
    public void ChangeState(GameState state)
    {
        GameState = state;
    }

    private void RefreshGameState()
    {
        switch (GameState)
        {
            case GameState.Ready:
                OnGameReady();
                break;
            case GameState.Gameing:
                OnGameing();
                break;
            case GameState.End:
                OnGameEnd();
                break;
        }
        EventManager.Call("OnGameStateChange", _gameState);
    }
    void OnGameReady()
    {
        // isLoading is passed once and then cleared, so only the first Ready after it is set sees
        // it.
        SingleBase<UIManager>.getInstance.Open<Main>(BottomState.Main, 0, isLoading);
        isLoading = false;
    }
    void OnGameing()
    {
        SingleBase<UIManager>.getInstance.Close<Main>();
        switch (LevelType)
        {
            case LevelType.Normal:
                // Normal levels start from the selected level id, while endless levels start with
                // no id.
                SingletonMono<MapControl>.Instance.StartLevel(SingleBase<PlayerInfo>.getInstance.SelectLevelId);
                break;
            case LevelType.EndLess:
                SDKManager.LogEvent("enterEndless");
                SingletonMono<MapControl>.Instance.StartLevel();
                break;
            default:
                break;
        }
        SingleBase<PlayerInfo>.getInstance.StartGame();
        SingleBase<UIManager>.getInstance.Open<BattleUI>();
        FixedFollowCamera.instance.ResetPosition();
        SDKManager.LogEvent("EnterBattle");
    }
    private void OnGameEnd()
    {
        // The counter is raised before the check, so the video can show on the very game that
        // reaches the threshold.
        insertVideoGameNum++;
        ShowInsertVideo();
        SingleBase<UIManager>.getInstance.Close<BattleUI>();
        var data = SingletonMono<MapControl>.Instance.GetCurrLevelData;
        switch (this.LevelType)
        {
            case LevelType.Normal:
                // With at least 3 keys and a completed level, the ThreeKey screen opens first and
                // the result screen opens only from its callback. In every other case the result
                // screen opens directly.
                if (SingleBase<PlayerInfo>.getInstance.GetItemNum(ItemType.Key) >= 3)
                {
                    if ((data as NormalLevelData).IsComplete)
                    {
                        Action b = () =>
                        { 
                            SingleBase<UIManager>.getInstance.Open<GameResult>(data);
                        };
                        SingleBase<UIManager>.getInstance.Open<ThreeKey>(b);
                    }
                    else
                    {
                        SingleBase<UIManager>.getInstance.Open<GameResult>(data);
                    }
                }
                else
                {
                    SingleBase<UIManager>.getInstance.Open<GameResult>(data);
                }
                break;
            case LevelType.EndLess:
                SingleBase<UIManager>.getInstance.Open<GameResult>(data);
                break;
        }
        switch (this.LevelType)
        {
            case LevelType.Normal:
            {
                NormalLevelData normalLevelData = (data as NormalLevelData);
                if (normalLevelData.IsComplete)
                {
                    SDKManager.LogEvent("completeLevel", normalLevelData.LevelData.DataTemp.ID.ToString(),true, normalLevelData.LevelData.DataTemp.ID);
                    DataModuleManger.LevelDataModule.LevelComplete();
                }
                else
                {
                    SDKManager.LogEvent("faildLevel", normalLevelData.LevelData.DataTemp.ID.ToString(), true, normalLevelData.LevelData.DataTemp.ID);
                    SingleBase<SoundManager>.getInstance.PlaySound(SoundName.GameEnd);
                }
                break;
            }
            case LevelType.EndLess:
                EndlessLevelData endlessLevelData = data as EndlessLevelData;
                // Only a strictly higher score replaces the best, so a tie keeps the old value.
                if (endlessLevelData.Score> SingleBase<PlayerInfo>.getInstance.EndLessBestScore)
                {
                    SingleBase<PlayerInfo>.getInstance.EndLessBestScore = endlessLevelData.Score;
                }
                SingleBase<SoundManager>.getInstance.PlaySound(SoundName.GameEnd);
                SDKManager.LogEvent("endLessFail");
                break;
            default:
                break;
        }

    }
    int insertVideoGameNum;
    /// <summary>
    /// Shows an interstitial when videos are enabled, the current level is at least InsertOpenNum,
    /// and the game counter reaches the interval for the matching level range. Showing the video
    /// resets the counter.
    /// </summary>
    public void ShowInsertVideo()
    {
        if (GameConfig.IsInsertVideoOpen)
        {
            var currLevel = SingleBase<PlayerInfo>.getInstance.CurrLevelId;
            if (currLevel >= GameConfig.InsertOpenNum)
            {
                int num = 0;
                foreach (var item in GameConfig.DicInsertVideoConfig)
                {
                    // Ranges exclude their lower bound and include their upper one. If a range of
                    // 10 to 20 maps to 3, level 15 waits 3 games while level 10 does not match it.
                    // When several ranges match, the last one iterated wins.
                    if (currLevel>item.Key[0]&& currLevel <= item.Key[1])
                    {
                        num = item.Value;
                    }
                }
                // If no range matches, num stays 0, so any game count shows the video.
                if (insertVideoGameNum>= num)
                {
                    insertVideoGameNum = 0;
                    SDKManager.ShowInsertVideo();
                }
            }
        }
    }
}
