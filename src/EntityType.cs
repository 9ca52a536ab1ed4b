/// <summary>
/// Lists the kinds of game entities, with Invalid as the default zero value.
/// </summary>
public enum EntityType {
    Invalid,
    BlockPlaceholder,
    Block,
    Digit,
    Point,
    TutorialHand,
    Coin
}
