// Stand-in for the leaderboard and sign-in service: keeps the best score posted to each board.
using UnityEngine;

public class LeaderboardAndroid
{
    private static LeaderboardAndroid _instance;
    private int _bestScore;
    private int _bestClassic;

    public static LeaderboardAndroid Instance
    {
        get { return _instance ?? (_instance = new LeaderboardAndroid()); }
    }

    public void AutoAuthenticate()
    {
        Debug.Log("Leaderboard: signed in");
    }

    public void PostHeightScore(int score)
    {
        if (score > _bestScore) _bestScore = score;
    }

    public void PostHeightClassic(int score)
    {
        if (score > _bestClassic) _bestClassic = score;
    }

    public void ShowLeaderboardUI()
    {
        Debug.Log("Leaderboard: best " + _bestScore + ", classic " + _bestClassic);
    }
}
