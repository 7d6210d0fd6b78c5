/// <summary>
/// Only None is defined, which is also its default.
/// </summary>
public enum FruitType
{
    None
}
