/*
 * Game-scene controller that shows the live score, saves a new best for the current mode on game
 * over, and handles pause and resume. It also reacts to ShowEndGame and SwitchPrefect
 * notifications. Once the end popup is shown, a tap reloads the mode's level; with no tap, about
 * 3.1 seconds later it returns to Home or Challenges. Taps over UI are ignored so that buttons do
 * not also trigger game actions. SetUpGameMode must run before play so highscore holds the right
 * mode's stored best.
 */
using GameManager.Controller;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FlappyDunkManager : IGameController
{
	[HideInInspector]
	public int
		curScore;
	private int
		highscore;

    public GUISkin skin;
    public float TimeSwishShow;
    public int CurrentSwish;
    public Vector2 losePromptWH;
    public int PlayedNumber;
    private bool StartTimeOut;

    private float TimeOutHome = 3.1f;

    public GameObject EndGamePopUp;
    public Text lblScore;
    public Image imgPause;
    public GameObject switchPrefab;
    public Sprite[] imgPausePlay;
    public GameObject canvansInfo;
    public GameObject popupPause;

	public override void Start ()
	{
        base.Start();
        // Read once at start; ShowEndGame uses it to show an interstitial when the count is 3, 6,
        // 9 and so on.
        PlayedNumber = GameManager.DB.DataBaseLocal.GetInt(BallManager.KEY_PLAY_COUNT);
        // The names match the ShowEndGame and SwitchPrefect methods; BallManager posts ShowEndGame
        // when a game unlocked no ball.
        NotificationCenter.DefaultCenter().AddObserver(this, "ShowEndGame");
        NotificationCenter.DefaultCenter().AddObserver(this, "SwitchPrefect");
        lblScore.text = curScore.ToString();
        canvansInfo.SetActive(false);

    }

	public void Update ()
	{
		lblScore.text = curScore.ToString ();
		// Update score
		if (GameState == State.GAMEOVER && curScore > highscore) {
			highscore = curScore;
			if (GameMode == Mode.SIGNERPLAYER) {
				GameManager.DB.DataBaseLocal.SaveInt ("user_hight_score", highscore);
            } else if (GameMode == Mode.CLASSIC) {
				GameManager.DB.DataBaseLocal.SaveInt (ChallengesController.KEY_HIGHT_SCORE_CLASSIC, highscore);
            }
		}

		if (GameState == State.GAMEOVER && StartTimeOut) {
			TimeOutHome -= Time.deltaTime;
			if (TimeOutHome <= 0) {
				if (GameMode == Mode.SIGNERPLAYER) {
					GoToScecen ("Home");
				} else if (GameMode == Mode.CLASSIC) {
					GoToScecen ("Challenges");
				}

			}
		}

		// On desktop a click over UI skips the rest of the frame. On other platforms there must be
		// a touch, and the first touch must not be over UI.
		if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer ||
		    Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer) {

			if (EventSystem.current.IsPointerOverGameObject ()) {
				return;
			}
		} else {
			if (Input.touches.Length == 0) {
				return;
			}
			Touch touch = Input.touches [0];
			if (EventSystem.current.IsPointerOverGameObject (touch.fingerId)) {
				return;
			}
		}

		if (Input.GetMouseButtonDown (0)) {
			
			// A tap after the end popup opened reloads the mode's level scene instead of waiting
			// for the timeout.
			if (GameState == State.GAMEOVER && StartTimeOut == true) {
				SoundManager.getInstance ().StopAllSoundEnd ();
				if (GameMode == Mode.SIGNERPLAYER) {
					GoToScecen ("Level");
				} else if (GameMode == Mode.CLASSIC) {
					GoToScecen ("Level Classic");
				}
				
				return;
			}

			// A tap outside UI resumes a paused game, the same as PauseGameAction(false).
			if (GameState == State.GAMEPAUSE) {
				GameState = State.GAMEPLAYING;
				Time.timeScale = 1;
				popupPause.SetActive (false);
				imgPause.gameObject.SetActive (true);
			}
		}
    }

	


	public void SetUpGameMode (Mode mode)
	{
		GameMode = mode;
		if (GameMode == Mode.SIGNERPLAYER) {
			highscore = GameManager.DB.DataBaseLocal.GetInt ("user_hight_score");
		} else if (GameMode == Mode.CLASSIC) {
			highscore = GameManager.DB.DataBaseLocal.GetInt (ChallengesController.KEY_HIGHT_SCORE_CLASSIC);
		}
	}




	public override void OnGameOver ()
	{
		base.OnGameOver ();
		canvansInfo.SetActive (false);
        SoundManager.getInstance().playSoundLose();
	

    }

    public void ShowEndGame()
    {

        // A count of 0 is excluded even though 0 % 3 == 0.
        if (PlayedNumber > 0 && PlayedNumber % 3 == 0)
        {
            GameManager.Ads.GoogleAdmobInterstitial.Instance().ShowInterstitial();
        }
        
        // Returns when the popup is already open, so StartTimeOut and the score refresh happen
        // once per showing.
        if(EndGamePopUp != null && EndGamePopUp.activeSelf)
        {
            return;
        }
        StartTimeOut = true;
        EndGamePopUp.GetComponent<EndGameController>().UpdateScore();
        EndGamePopUp.SetActive(true);
    }

    private void SwitchPrefect ()
	{
        

        // The label is placed under the score label's parent, 50 units above centre, shows
        // CurrentSwish (for example "SWISH\nX3"), and is destroyed after 2 seconds.
        var swishLabel = Instantiate(switchPrefab);
        swishLabel.transform.SetParent(lblScore.transform.parent);
        swishLabel.transform.localScale = new Vector3(1, 1, 1);
        swishLabel.transform.localPosition = new Vector3(0, 50, 0);
        swishLabel.GetComponentInChildren<Text> ().text = "SWISH\nX" + CurrentSwish.ToString ();
        Destroy(swishLabel, 2);
	}

	public override void OnStartGame ()
	{
		base.OnStartGame ();
       
        canvansInfo.SetActive(true);
	}

	public override void OnGameResume ()
	{
		base.OnGameResume ();
		popupPause.SetActive (false);
		imgPause.gameObject.SetActive (true);
	}

	/// <summary>
	/// popupPause follows the pause flag; a timeScale of 0 freezes physics and scaled timers while
	/// paused.
	/// </summary>
	public void PauseGameAction (bool pause)
	{
		popupPause.SetActive (pause);
		if (pause) {
			GameState = State.GAMEPAUSE;
			Time.timeScale = 0;
			imgPause.gameObject.SetActive (false);
		} else {
			imgPause.gameObject.SetActive (true);
			GameState = State.GAMEPLAYING;
			Time.timeScale = 1;
		}

	}
}
