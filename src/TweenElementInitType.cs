/// <summary>
/// Tween start modes numbered from 1 (Stop 1 through PlayForward 4), so a default 0 names no
/// member, plus tween trigger kinds.
/// </summary>
public enum TweenElementInitType {
    Stop = 1,
    Play,
    Reset,
    PlayForward
}
public enum TweentriggerType {
    NON,
    _selected,
    _unSelect,
    _onClick,
    _onOpen,
    _onRefresh
}
