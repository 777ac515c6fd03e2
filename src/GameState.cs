public enum GameState
{
    Ready,
    Gameing,
    End
}

/// <summary>
/// 场景，值为场景序号（0 为启动场景）
/// </summary>
public enum SceneType
{
    Main = 1
}
