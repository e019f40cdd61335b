using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UnlockNewBallController : MonoBehaviour
{
    public Image ImgBall;
    public Text TxtInfo;

    private List<BallInfo> _balls = new List<BallInfo>();
    private bool _showEndGame;

    /// <summary>
    /// Shows each newly unlocked ball in turn; the end game follows the last one.
    /// </summary>
    public void UpdateBall(List<BallInfo> balls)
    {
        _balls = new List<BallInfo>(balls);
        _showEndGame = true;
        ShowNext();
    }

    public void LockInfo(BallInfo ball)
    {
        _balls.Clear();
        _showEndGame = false;
        string rule = "";
        if (ball.typeUnlock == BallManager.TYPE_HIGHT_SCORE)
        {
            rule = "Score " + ball.valueUnlock + " in one game";
        }
        else if (ball.typeUnlock == BallManager.TYPE_PLAY_COUNT)
        {
            rule = "Play " + ball.valueUnlock + " games";
        }
        else if (ball.typeUnlock == BallManager.TYPE_SWISH_SCORE)
        {
            rule = "Make " + ball.valueUnlock + " swishes";
        }
        ShowBall(ball, "LOCKED\n" + rule + " to unlock");
    }

    public void Close()
    {
        if (_balls.Count > 0)
        {
            ShowNext();
            return;
        }
        gameObject.SetActive(false);
        if (_showEndGame)
        {
            _showEndGame = false;
            NotificationCenter.DefaultCenter().PostNotification(this, "ShowEndGame");
        }
    }

    private void ShowNext()
    {
        BallInfo ball = _balls[0];
        _balls.RemoveAt(0);
        ShowBall(ball, "NEW BALL UNLOCKED!");
    }

    private void ShowBall(BallInfo ball, string info)
    {
        ImgBall.sprite = Resources.Load<Sprite>("Sprites/Balls/" + ball.spriteball);
        TxtInfo.text = info;
    }
}
