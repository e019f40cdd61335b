/*
 * Checks game rules both directly and through play: which balls unlock for given inputs and when
 * the end screen is signalled, how often an interstitial ad shows, and when a score counts as a
 * new record.
 */
using System.Linq;
using GameManager.Controller;
using UnityEngine;
using Xunit;

public class RuleTests : GameTest
{
    /// <summary>
    /// Receives ShowEndGame notifications and counts them, so the test can see when the end screen
    /// was requested.
    /// </summary>
    private class EndGameProbe : MonoBehaviour
    {
        public int Count;

        void ShowEndGame()
        {
            Count++;
        }
    }

    [Fact]
    public void EachUnlockRuleUnlocksAtItsThresholdOnce()
    {
        Start();
        Play("wait 1");
        BallManager balls = BallManager.Instance();
        var probe = new GameObject("Probe").AddComponent<EndGameProbe>();
        NotificationCenter.DefaultCenter().AddObserver(probe, "ShowEndGame");

        // No ball unlocks here, so the end screen is signalled at once.
        balls.CheckUnlockBall(4, 2, 2);
        Assert.Equal(1, probe.Count);
        Assert.Empty(balls.ALlBallNewUnlock);

        // Balls 1, 3 and 5 unlock together, the end screen is not signalled yet, and the new ids
        // are saved as #1#3#5.
        balls.CheckUnlockBall(5, 3, 3);
        Assert.Equal(1, probe.Count);
        Assert.Equal(new[] { 1, 3, 5 }, balls.ALlBallNewUnlock.Select(b => b.id));
        Assert.Equal(new[] { 1, 3, 5 }, balls.BallNewUnlock);
        Assert.Equal("#1#3#5", PlayerPrefs.GetString(BallManager.KEY_NEW_BALL_ID));
        Assert.True(balls.GetUnlockBall(1) && balls.GetUnlockBall(3) && balls.GetUnlockBall(5));
        Assert.False(balls.GetUnlockBall(2));

        // The same inputs again unlock nothing new, keep the three saved ids and now signal the
        // end screen.
        balls.CheckUnlockBall(5, 3, 3);
        Assert.Empty(balls.ALlBallNewUnlock);
        Assert.Equal(3, balls.BallNewUnlock.Count);
        Assert.Equal(2, probe.Count);
    }

    [Fact]
    public void InterstitialShowsOnEveryThirdPlay()
    {
        // Starting from 5 plays, the first game makes 6 and shows the ad; the second makes 7 and
        // does not.
        PlayerPrefs.SetInt(BallManager.KEY_PLAY_COUNT, 5);
        PlayerPrefs.SetString("unlock_ball_3", "unlock");
        Start();
        Play("wait 1", "scene Level", "wait 0.5", "tap", "wait 0.2");
        Assert.Contains("interstitial", Output(() => Play("hit Ball Rim2", "wait 1.1")));
        Play("tap", "wait 0.5", "tap", "wait 0.2");
        Assert.DoesNotContain("interstitial", Output(() => Play("hit Ball Rim2", "wait 1.1")));
        Assert.Equal(7, PlayerPrefs.GetInt(BallManager.KEY_PLAY_COUNT));
    }

    [Fact]
    public void NewRecordIsAPositiveScoreAtOrAboveTheBest()
    {
        Start();
        Play("wait 1", "scene Level", "wait 0.1");
        var end = Find("EndGame").GetComponent<EndGameController>();
        Assert.Equal(IGameController.Mode.SIGNERPLAYER, IGameController.GameMode);
        // A zero score is never a record, even when it equals the best; a score equal to the best
        // is a record, and one below it is not.
        foreach (var (last, best, record) in new[] { (0, 0, false), (3, 3, true), (2, 5, false) })
        {
            PlayerPrefs.SetInt(BallManager.KEY_LAST_SCORE, last);
            PlayerPrefs.SetInt("user_hight_score", best);
            end.UpdateScore();
            Assert.Equal(record, end.NewRecord.activeSelf);
            Assert.Equal(last.ToString(), end.Score.text);
        }
    }
}
