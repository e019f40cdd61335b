/*
 * Home screen controller. It shows a banner ad and starts leaderboard sign-in. It shows the last
 * and best single-player scores and a badge counting newly unlocked balls, then posts both stored
 * best scores to the leaderboard.
 */
using GameManager.Controller;
using UnityEngine;
using GameManager.DB;
using GameManager.Ads;
using UnityEngine.UI;

public class HomController : IGameController
{

    public Text LastScore;
    public Text HightScore;
    public GameObject NewBall;

    private GameObject PrefabNotifile;

    public override void Start()
	{
        base.Start();
		GoogleAdmobBanner.Instance ().ShowbannerNormal ();

		Authenticate ();

		LastScore.text = "LAST: " + DataBaseLocal.GetInt (BallManager.KEY_LAST_SCORE);
		HightScore.text = "BEST: " + DataBaseLocal.GetInt ("user_hight_score");
		// Calling Instance here creates the BallManager if no earlier scene did; the badge is
		// hidden when the count is 0.
		int NumberNewBall = BallManager.Instance ().BallNewUnlock.Count;
		if (NumberNewBall == 0) {
			NewBall.SetActive (false);
		} else {
			NewBall.SetActive (true);
			NewBall.GetComponentInChildren<Text> ().text = NumberNewBall.ToString ();
		}
            
		LeaderboardAndroid.Instance.PostHeightScore (DataBaseLocal.GetInt ("user_hight_score"));
		LeaderboardAndroid.Instance.PostHeightClassic (DataBaseLocal.GetInt (ChallengesController.KEY_HIGHT_SCORE_CLASSIC));

	}

	void Update ()
	{
        

	}

	public void ShowTop ()
	{
		LeaderboardAndroid.Instance.ShowLeaderboardUI ();
	}

	public void Authenticate ()
	{
		LeaderboardAndroid.Instance.AutoAuthenticate ();
	}

	public void QuitAppAction ()
	{
		// The quit popup is created only once per controller; later calls do nothing.
		if (PrefabNotifile == null) {
			PrefabNotifile = Instantiate (Resources.Load<GameObject> ("Prefabs/PopupNotifile"));
		}
	}
}
