/// <summary>
/// Levels gives every collectible Up.
/// </summary>
public enum Orientation
{
    Up,
    Right,
    Forward
}
