/// <summary>
/// Enumerations naming level element kinds, tag states, currency kinds and item kinds.
/// </summary>
public enum ElementType {
    BackGround,
    Wall,
    Cannon,
    Gold,
    Ice,
    EndTrigger,
    KeyItem
}
public enum TagState{
    Tag1,
    Tag2
}
public enum CurrencyType{
    Gold,
    Video
}
public enum ItemType{
    Gold,
    Diamond,
    GameTotal,
    Skin,
    Key
}
