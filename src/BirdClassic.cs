/*
 * Runs the tap-to-fly ball in the classic mode, where each net passed is worth 1 point and the
 * ball has lives. The tap control and the freeze at start work as in the scored mode. Each
 * HoldBall contact adds to LifeCount, and GayCanh drops one wing per contact. Update calls Die
 * once LifeCount is 2, and a Rim2 contact calls it at once. Die starts DieGui, which saves stats,
 * checks ball unlocks and ends the game.
 */
using UnityEngine;
using System.Collections;

public class BirdClassic : MonoBehaviour {
    public float tapForce;
    public float MaxTapForce;
    public Transform _transform;
    public Rigidbody2D thisRigidbody;
    public float force;
    private int LifeCount;
    public GameObject _canh1;
    public GameObject _canh2;
    public GameObject _canh1Temp;
    GameObject _canh1End;
    GameObject _canh2End;
    public CameraController mCamera;
    public MapClassic map;
    public FlappyDunkManager manager;
    public float moveSpeed;
    bool isDead;
    bool isPause;
    public GameObject text;
    public float GetMaxSpeed = 2000f;
    private bool IsAddTorque;
    private bool PlaySoundStart;
    private int perfectScore;
    private bool IsTest = false;
    void Start()
    {
        manager.SetUpGameMode(GameManager.Controller.IGameController.Mode.CLASSIC);
        Time.timeScale = 0;
        LifeCount = 0;
        MaxTapForce = tapForce;
        _transform = gameObject.transform;
        thisRigidbody = GetComponent<Rigidbody2D>();
        // This never changes here, so every pass scores 1.
        perfectScore = 1;
        SetupBall();
        isPause = false;
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0) && Time.timeScale == 0)
        {
            Time.timeScale = 1;
            text.SetActive(false);
            manager.OnGameResume();
        }
        if (Input.GetMouseButtonDown(0) && !isPause && !isDead)
        {
            // Taps are ignored while the ball is above the top edge of the view.
            if (Camera.main.WorldToViewportPoint(transform.position).y > 1) return;
            if (!PlaySoundStart)
            {
                if (PlayerPrefs.GetInt("sound") == 0) {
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
        
        // Checked every frame. After the first death, each call takes the dead branch and keeps
        // re-applying the doubled horizontal speed while LifeCount stays exactly 2.
        if (LifeCount == 2)
        {
            Die();
        }
    }

    IEnumerator StartFirstTime() {
        yield return StartCoroutine(SoundManager.getInstance().playSoundWhistle2());
        Time.timeScale = 1;
    }

    /// <summary>
    /// The two tags are checked separately, and isDead is not checked, so contacts still count
    /// after death.
    /// </summary>
    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.collider.tag.Equals("Rim2"))
        {
            Die();
        }
        if (other.collider.tag.Equals("HoldBall"))
        {
            LifeCount++;
            GayCanh();
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (isDead) return;

        if (other.gameObject.tag.Equals("Net1"))
        {
            manager.curScore += perfectScore;
            // Unlike the scored mode, RimInfo is read from the net itself.
            int nextRim = other.gameObject.GetComponent<RimInfo>().RimId + 1;
            map.Generate(nextRim);
            other.GetComponent<Collider2D>().enabled = false;
           
            SoundManager.getInstance().playSoundCollectCoin();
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
        // When IsTest is true, Die does nothing at all.
        if (IsTest) return;
        if(isDead)
        {
            float force_y = thisRigidbody.velocity.y;
            float force_x = thisRigidbody.velocity.x;
            float X = (force_x > 0) ? moveSpeed : -moveSpeed;
            thisRigidbody.velocity = new Vector2(X*2, force_y);

            // A wing is hidden only when its copy is made here. After two HoldBall hits, both
            // copies already exist, so this branch only changes the velocity.
            if (_canh1End == null)
            {
                _canh1End = Instantiate(_canh1Temp, _canh1.transform.position, Quaternion.identity);
                _canh1End.SetActive(true);
                _canh1End.GetComponent<Rigidbody2D>().velocity = new Vector2(Random.Range(moveSpeed, moveSpeed*1.5f), force_y);
                _canh1.SetActive(false);
            }
            if (_canh2End == null)
            {
                _canh2End = Instantiate(_canh1Temp, _canh2.transform.position, Quaternion.identity);
                _canh2End.SetActive(true);
                _canh2End.GetComponent<Rigidbody2D>().velocity = new Vector2(-Random.Range(moveSpeed, moveSpeed * 1.5f), force_y);
                _canh2.SetActive(false);
            }
            return;
        }
        
        SoundManager.getInstance().playSoundTiengVo();
        mCamera.IsDead = true;
        isDead = true;
        IsAddTorque = false;
		LeaderboardAndroid.Instance.PostHeightClassic(manager.curScore);
        StartCoroutine("DieGui");
        // The dead branch drops both wings at once.
        Die();
    }
    IEnumerator DieGui()
    {
        manager.PlayedNumber++;
        GameManager.DB.DataBaseLocal.SaveInt(BallManager.KEY_PLAY_COUNT, manager.PlayedNumber);
        // The score is saved under the classic key, and a perfect count of 0 goes to the unlock
        // check.
        GameManager.DB.DataBaseLocal.SaveInt(ChallengesController.KEY_LAST_SCORE_CLASSIC, manager.curScore);
        yield return new WaitForSeconds(0.5f);
        BallManager.Instance().CheckUnlockBall(manager.curScore, manager.PlayedNumber, 0);
        manager.OnGameOver();
    }

    IEnumerator RunBallHide()
    {
        yield return new WaitForSeconds(0.1f);
        thisRigidbody.velocity = new Vector2(moveSpeed, 0);
        StartCoroutine(RunBallHide());
    }
    /// <summary>
    /// The first hit drops the second wing and the second hit drops the first. The copy's
    /// horizontal speed is force times a random value from moveSpeed to 1.5 times moveSpeed. For
    /// example, force 1 and moveSpeed 4 give 4 to 6.
    /// </summary>
    public void GayCanh()
    {
        float force_y = thisRigidbody.velocity.y;
        float force_x = thisRigidbody.velocity.x;
        float X = (force_x > 0) ? 1 : -1;

        if(LifeCount == 2)
        {
            if (_canh1End == null)
            {
                _canh1End = Instantiate(_canh1Temp, _canh1.transform.position, Quaternion.identity);
                _canh1End.SetActive(true);
                _canh1End.GetComponent<Rigidbody2D>().velocity = new Vector2(force* Random.Range(moveSpeed, moveSpeed*1.5f), force_y);
                _canh1.SetActive(false);
            }
        }
        else if(LifeCount == 1)
        {
            if (_canh2End == null)
            {
                _canh2End = Instantiate(_canh1Temp, _canh2.transform.position, Quaternion.identity);
                _canh2End.SetActive(true);
                _canh2End.GetComponent<Rigidbody2D>().velocity = new Vector2(force * Random.Range(moveSpeed, moveSpeed * 1.5f), force_y);
                _canh2.SetActive(false);
            }
        }
    }
}
