/*
 * Runs the tap-to-fly ball in the mode where clean passes score more. Start freezes time until the
 * first tap, and each tap then sets the ball's velocity to (moveSpeed, tapForce). Passing a net
 * adds perfectScore to the manager's score, builds the next rim and unlocks the passed one.
 * perfectScore grows with each pass made without touching anything and drops to 1 on any contact.
 * Touching a Rim2 collider calls Die, which starts DieGui to save stats and end the game.
 */
using UnityEngine;
using System.Collections;

public class Bird : MonoBehaviour {
    public float tapForce;
    public float MaxTapForce;
    public Transform _transform;
    public Rigidbody2D thisRigidbody;
    public float force;
    private int MaxSwish;
    public GameObject _canh1;
    public GameObject _canh2;
    public GameObject _canh1Temp;
    GameObject _canh1End;
    GameObject _canh2End;
    public CameraController mCamera;
    public Map map;
    public FlappyDunkManager manager;
    public float moveSpeed;
    bool isDead;
    bool isPause;
    public GameObject text;
    public float GetMaxSpeed = 2000f;
    private bool IsAddTorque;
    private bool PlaySoundStart;
    private int perfectScore;

    void Start()
    {
        manager.SetUpGameMode(GameManager.Controller.IGameController.Mode.SIGNERPLAYER);
        // The game stays frozen until Update sees a tap and sets the scale back to 1.
        Time.timeScale = 0;
        MaxTapForce = tapForce;
        _transform = gameObject.transform;
        thisRigidbody = GetComponent<Rigidbody2D>();
        // Starting at 2 makes a first pass with no contact count as a swish.
        perfectScore = 2;
        SetupBall();
        isPause = false;
        MaxSwish = 0;
    }

    void Update()
    {
        // Both checks can pass on one click, so the tap that unfreezes the game also launches the
        // ball.
        if (Input.GetMouseButtonDown(0) && Time.timeScale == 0)
        {
            Time.timeScale = 1;
            text.SetActive(false);
            manager.OnGameResume();
        }
        if (Input.GetMouseButtonDown(0) && !isPause && !isDead)
        {
            float pos_y_current = Camera.main.WorldToViewportPoint(transform.position).y;
            // A viewport y above 1 means the ball is above the top of the screen, and taps there
            // are ignored.
            if (pos_y_current > 1)
            {
				return;

            }
            if (!PlaySoundStart)
            {
                //check sound is open
                if (PlayerPrefs.GetInt("sound") == 0) {
                    // Time nearly stops while the whistle plays, and StartFirstTime sets it back
                    // to 1 when the sound routine ends.
                    Time.timeScale = 0.001f;
                    StartCoroutine(StartFirstTime());   
                }
                PlaySoundStart = true;
                manager.OnStartGame();
            }
            else
            {
                SoundManager.getInstance().playSoundTapBall();
            }
            thisRigidbody.velocity = new Vector2(moveSpeed, tapForce);
        }
    }

    IEnumerator StartFirstTime() {
        yield return StartCoroutine(SoundManager.getInstance().playSoundWhistle2());
        Time.timeScale = 1;
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.collider.tag.Equals("Rim2"))
        {
            Die();
        }
        else
        {
            // Any contact that is not Rim2 clears the streak.
            perfectScore = 1;
        }
    }

    void OnTriggerEnter2D (Collider2D other)
    {
        if (isDead) return;

        if (other.gameObject.tag.Equals("Eim3"))
        {
            other.gameObject.GetComponent<RimInfo>().lockColider.SetActive(true);
            return;
        }
        if (other.gameObject.tag.Equals("Net1"))
        {
            // Example: a clean first pass adds 2 and the next clean one adds 3. A pass after
            // touching the rim adds 1, and the pass after that adds 2.
            manager.curScore += perfectScore;
            // The RimInfo sits on the net's parent, and the next rim gets the following id.
            int nextRim = other.gameObject.transform.parent.gameObject.GetComponent<RimInfo>().RimId + 1;
            map.Generate(nextRim);
            // Turning off the trigger keeps one net from scoring twice.
            other.GetComponent<Collider2D>().enabled = false;
            if (other.gameObject != null) other.gameObject.GetComponent<UnLockRim>().UnLock(perfectScore);
            // A value above 1 here means nothing was touched since the previous pass.
            if (perfectScore > 1)
            {
                SoundManager.getInstance().playSoundSwishCoin();
				manager.CurrentSwish = perfectScore;
				manager.TimeSwishShow = 2.5f;
				NotificationCenter.DefaultCenter().PostNotification(this, "SwitchPrefect");
            }
            else SoundManager.getInstance().playSoundCollectCoin();
            perfectScore++;
        } 
        else if (other.gameObject.tag.Equals("Rim2"))
        {
            Die();
        }
    }
    void SetupBall()
    {
        gameObject.GetComponent<SpriteRenderer>().sprite = BallManager.Instance().SpriteCurrentBall;
        _canh1.gameObject.GetComponent<SpriteRenderer>().sprite = BallManager.Instance().SpriteCurrentCanh;
        _canh2.gameObject.GetComponent<SpriteRenderer>().sprite = BallManager.Instance().SpriteCurrentCanh;
        _canh1Temp.gameObject.GetComponent<SpriteRenderer>().sprite = BallManager.Instance().SpriteCurrentCanh;
    }

    void Die()
    {
        //Ball die after first play
        if (isDead)
        {
            // Runs right after the first death and on each later collision, which does not check
            // isDead. The ball is pushed at twice moveSpeed in its x direction, e.g. 3 and -0.5
            // give -6.
            float force_y = thisRigidbody.velocity.y;
            float force_x = thisRigidbody.velocity.x;
            float X = (force_x > 0) ? moveSpeed : -moveSpeed;
            thisRigidbody.velocity = new Vector2(X*2, force_y);

            // Each wing copy is made at most once, however many times the dead branch runs. The
            // two copies fly apart at speeds between moveSpeed and 1.5 times moveSpeed.
            if (_canh1End == null)
            {
                _canh1End = Instantiate(_canh1Temp, _canh1.transform.position, Quaternion.identity);
                _canh1End.SetActive(true);
                _canh1End.GetComponent<Rigidbody2D>().velocity = new Vector2(Random.Range(moveSpeed, moveSpeed*1.5f), force_y);
            }
            if (_canh2End == null)
            {
                _canh2End = Instantiate(_canh1Temp, _canh2.transform.position, Quaternion.identity);
                _canh2End.SetActive(true);
                _canh2End.GetComponent<Rigidbody2D>().velocity = new Vector2(-Random.Range(moveSpeed, moveSpeed * 1.5f), force_y);
            }
            _canh1.SetActive(false);
            _canh2.SetActive(false);
            return;
        }
        
        //Ball die frist time
        SoundManager.getInstance().playSoundTiengVo();
        mCamera.IsDead = true;
        // isDead must be set before the call below, so that call takes the dead branch and does
        // not repeat this one.
        isDead = true;
        IsAddTorque = false;
		LeaderboardAndroid.Instance.PostHeightScore(manager.curScore);
        StartCoroutine("DieGui");
        // The dead branch drops both wings at once.
        Die();
    }
    IEnumerator DieGui()
    {
        // The play count and last score are saved before the 0.5 s wait. The unlock check then
        // uses the UnLockRim perfect counter.
        manager.PlayedNumber++;
        GameManager.DB.DataBaseLocal.SaveInt(BallManager.KEY_PLAY_COUNT, manager.PlayedNumber);
		GameManager.DB.DataBaseLocal.SaveInt(BallManager.KEY_LAST_SCORE, manager.curScore);
        yield return new WaitForSeconds(0.5f);
        BallManager.Instance().CheckUnlockBall(manager.curScore, manager.PlayedNumber, UnLockRim.PerfectCount);
        manager.OnGameOver();
    }

    IEnumerator RunBallHide()
    {
        // Each run sets a flat horizontal velocity and starts a new copy of itself, so once
        // started it repeats every 0.1 s.
        yield return new WaitForSeconds(0.1f);
        thisRigidbody.velocity = new Vector2(moveSpeed, 0);
        StartCoroutine(RunBallHide());
    }
}
