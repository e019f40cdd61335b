/*
 * Fills the end-game popup with the last score for the current mode and shows the record marker
 * and its animation when that score is a record.
 */
using GameManager.Controller;
using GameManager.DB;
using UnityEngine;
using UnityEngine.UI;

public class EndGameController : MonoBehaviour
{
    public Text Score;
    public GameObject NewRecord;
    public GameObject AnimationRC;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void UpdateScore()
    {
        if (IGameController.GameMode == IGameController.Mode.SIGNERPLAYER)
        {
            int lastScore = DataBaseLocal.GetInt(BallManager.KEY_LAST_SCORE);
            Score.text = lastScore.ToString();
            // Uses >=, so a score equal to the stored best counts as a record, while a score of 0
            // never does. For any other mode neither branch runs and the popup is left unchanged.
            bool isRecord = lastScore > 0 && lastScore >= DataBaseLocal.GetInt("user_hight_score");
            NewRecord.SetActive(isRecord);
            AnimationRC.SetActive(isRecord);
        }
        else if (IGameController.GameMode == IGameController.Mode.CLASSIC)
        {
            int lastClassic = DataBaseLocal.GetInt(ChallengesController.KEY_LAST_SCORE_CLASSIC);
            Score.text = lastClassic.ToString();
            bool isRecord = lastClassic > 0 && lastClassic >= DataBaseLocal.GetInt(ChallengesController.KEY_HIGHT_SCORE_CLASSIC);
            NewRecord.SetActive(isRecord);
            AnimationRC.SetActive(isRecord);
        }
    }
}
