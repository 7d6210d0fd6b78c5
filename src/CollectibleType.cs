/// <summary>
/// Levels names collectible pieces from these values via ToString.
/// </summary>
public enum CollectibleType
{
    Coin,
    Key,
    Fruit,
    Clock
}
