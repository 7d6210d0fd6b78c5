using UnityEngine;

public class PlayGamesScript : MonoBehaviour
{
    public static void AddScoreToLeaderboard(string leaderboardId, long score)
    {
        // Score goes first, board id second; the result is discarded.
        Social.ReportScore(score, leaderboardId, success => { });
    }

    public static void ShowLeaderboardsUI()
    {
        Social.ShowLeaderboardUI();
    }
}
