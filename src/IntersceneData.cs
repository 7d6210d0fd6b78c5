/// <summary>
/// Values carried from one scene to the next.
/// </summary>
public static class IntersceneData
{
    public static int currentLevel;
    public static int gamesPlayed;
}
