/*
 * A lazily created singleton loads the ball catalogue from allball.json and marks each ball locked
 * or unlocked from per-ball keys in DataBaseLocal. It also tracks the chosen ball and its sprites.
 * GetListBall must run as a coroutine before lookups are useful, because AllBall starts empty and
 * CurrentBall stays null until then. After a game, CheckUnlockBall tests each locked ball against
 * its threshold, saves new unlocks, and either posts ShowEndGame or opens the unlock popup. New
 * unlock ids are held in BallNewUnlock and in a '#'-joined string under KEY_NEW_BALL_ID.
 */
using System.IO;
using GameManager.DB;
using Newtonsoft.Json;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BallManager : MonoBehaviour
{
    private static BallManager _instance;

    public BallInfo CurrentBall;
    public Sprite SpriteCurrentBall;
    public Sprite SpriteCurrentCanh;

    public GameObject PrefabUnlockTemp;
    public GameObject PrefabUnlockBall;
    public GameObject PrefabLockBall;

    public const int TYPE_HIGHT_SCORE = 1;
    public const int TYPE_PLAY_COUNT = 2;
    public const int TYPE_SWISH_SCORE = 3;

    public List<BallInfo> AllBall = new List<BallInfo>();
    public List<BallInfo> ALlBallNewUnlock = new List<BallInfo>();
    public List<int> BallNewUnlock = new List<int>();

    public static string KEY_CURRENT_BALL = "current_ball";
    public static string KEY_PLAY_COUNT = "play_count_all";
    public static string KEY_MAX_SWISH = "play_swish_all";
    public static string KEY_LAST_SCORE = "last_score";
    public static string KEY_NEW_BALL_ID = "n_new_ball";

    /// <summary>
    /// The first call builds a GameObject named after the class, adds this component, loads the
    /// popup prefabs and marks it DontDestroyOnLoad, so every later scene gets the same instance.
    /// </summary>
    public static BallManager Instance()
    {
        if (_instance == null)
        {
            GameObject GO = new GameObject();
            GO.name = typeof(BallManager).ToString();
            _instance = GO.AddComponent<BallManager>();
            _instance.Initialize();
            DontDestroyOnLoad(GO);

        }
        return _instance;
    }

    public void Initialize()
    {
        // PrefabUnlockBall is not loaded here; ShowAllUIUnlockBall creates it from
        // PrefabUnlockTemp on first use.
        PrefabUnlockTemp = Resources.Load<GameObject>("Prefabs/PopupNotifileUnlock");
        PrefabLockBall = Resources.Load<GameObject>("Prefabs/PopupUnlock");
    }

    public IEnumerator GetListBall()
    {
        yield return new WaitForSeconds(0.1f);

        string filePath = Path.Combine(Application.streamingAssetsPath, "allball.json");
        string dataAsJson = string.Empty;
        // A path containing '://' is a URL, which streamingAssetsPath is on some platforms, so it
        // must be fetched through WWW; a plain path is read from disk.
        if (filePath.Contains("://"))
        {
            WWW www = new WWW(filePath);
            yield return www;
            dataAsJson = www.text;
        }
        else
        {
            dataAsJson = File.ReadAllText(filePath);
        }
        RootAll rpData = JsonConvert.DeserializeObject<RootAll>(dataAsJson);
        AllBall = rpData.res;

        for (int i = 0; i < AllBall.Count; i++)
        {
            // Ball id 0 is always unlocked whatever is saved; any other ball counts as unlocked
            // only if its unlock_ball_<id> key holds a non-empty string.
            if (AllBall[i].id == 0)
            {
                AllBall[i].unlock_ball = 1;
            }
            else
            {
                AllBall[i].unlock_ball = GetUnlockBall(AllBall[i].id) ? 1 : 0;
            }
        }
        yield return new WaitForSeconds(0.1f);
        CurrentBall = GetBallWithId(DataBaseLocal.GetInt(KEY_CURRENT_BALL));
        LoadCurrentBallSprite();
        // Adds the saved ids to BallNewUnlock, which is not cleared first.
        GetListIdnewUnlock();
    }

    private void LoadCurrentBallSprite()
    {
        Debug.Log(CurrentBall.spriteball);
        // Both sprites are looked up by the ball's spriteball and spritecanh names under
        // Resources/Sprites/Balls.
        SpriteCurrentBall = Resources.Load<Sprite>("Sprites/Balls/" + CurrentBall.spriteball);
        SpriteCurrentCanh = Resources.Load<Sprite>("Sprites/Balls/" + CurrentBall.spritecanh);
    }

    private void GetListIdnewUnlock()
    {
        string newBallId = DataBaseLocal.GetString(KEY_NEW_BALL_ID);
        string split = "#";
        // The saved string holds ids each prefixed by '#'. For example, '#3#7' splits into '', '3'
        // and '7'; the empty part is skipped, giving 3 and 7. int.Parse throws on any non-numeric
        // part.
        string[] s = newBallId.Split(new string[] { split }, System.StringSplitOptions.None);
        foreach (var z in s)
        {
            if (!string.IsNullOrEmpty(z))
            {
                BallNewUnlock.Add(int.Parse(z));
            }
        }

    }

    /// <summary>
    /// Linear search that returns the first match, or null when the id is absent or the list is
    /// empty.
    /// </summary>
    public BallInfo GetBallWithId(int id)
    {
        for (int i = 0; i < AllBall.Count; i++)
        {
            if (AllBall[i].id == id)
            {
                return AllBall[i];
            }
        }
        return null;
    }

    public int GetNumberBallUnlock()
    {
        int num = 0;
        for (int i = 0; i < AllBall.Count; i++)
        {
            var ball = AllBall[i];
            if (ball.unlock_ball == 1)
            {
                num++;
            }
        }
        return num;
    }

    public int GetNumberBall()
    {
        return AllBall.Count;
    }

    public void SaveUnlockBall(int id)
    {
        // Only emptiness is checked by GetUnlockBall, so any non-empty value under
        // unlock_ball_<id> would count as unlocked.
        DataBaseLocal.SaveString("unlock_ball_" + id, "unlock");
    }

    public bool GetUnlockBall(int id)
    {
        return !string.IsNullOrEmpty(DataBaseLocal.GetString("unlock_ball_" + id));
    }


    /// <summary>
    /// Only balls still locked are tested, each against the one counter matching its typeUnlock; a
    /// typeUnlock other than 1, 2 or 3 is never unlocked. ALlBallNewUnlock is cleared first so it
    /// holds only this game's unlocks for the popup.
    /// </summary>
    public void CheckUnlockBall(int score, int played, int swish)
    {
        Debug.Log(swish.ToString());
        ALlBallNewUnlock.Clear();
        for (int i = 0; i < AllBall.Count; i++)
        {
            var ball = AllBall[i];
            if (ball.unlock_ball != 1)
            {
                if (ball.typeUnlock == TYPE_HIGHT_SCORE)
                {
                    UnlockWithHightScore(ball, score);
                }
                if (ball.typeUnlock == TYPE_PLAY_COUNT)
                {
                    UnlockWithPlayCount(ball, played);
                }
                if (ball.typeUnlock == TYPE_SWISH_SCORE)
                {
                    UnlockWithSwish(ball, swish);
                }

            }
        }
        StartCoroutine(ShowAllUIUnlockBall(ALlBallNewUnlock));
    }

    /// <summary>
    /// Unlocks when valueUnlock &lt;= score: with valueUnlock 20, a score of 20 unlocks and 19 does
    /// not. The id is saved, flagged in memory, added to both new-unlock lists, and appended to the
    /// stored string as '#'+id, the format GetListIdnewUnlock splits.
    /// </summary>
    private void UnlockWithHightScore(BallInfo ball, int hightScore)
    {
        Debug.Log(hightScore.ToString());
        if (ball.valueUnlock <= hightScore)
        {
            SaveUnlockBall(ball.id);
            ball.unlock_ball = 1;
            ALlBallNewUnlock.Add(ball);
            BallNewUnlock.Add(ball.id);
            string str = DataBaseLocal.GetString(KEY_NEW_BALL_ID);
            str = str + "#" + ball.id;
            DataBaseLocal.SaveString(KEY_NEW_BALL_ID, str);
        }
    }

    /// <summary>
    /// Same steps as UnlockWithHightScore, compared against the play count.
    /// </summary>
    private void UnlockWithPlayCount(BallInfo ball, int playCount)
    {
        if (ball.valueUnlock <= playCount)
        {
            SaveUnlockBall(ball.id);
            ball.unlock_ball = 1;
            ALlBallNewUnlock.Add(ball);
            BallNewUnlock.Add(ball.id);
            string str = DataBaseLocal.GetString(KEY_NEW_BALL_ID);
            str = str + "#" + ball.id;
            DataBaseLocal.SaveString(KEY_NEW_BALL_ID, str);
        }
    }

    /// <summary>
    /// Same steps again, compared against the swish count.
    /// </summary>
    private void UnlockWithSwish(BallInfo ball, int swish)
    {
        if (ball.valueUnlock <= swish)
        {
            SaveUnlockBall(ball.id);
            ball.unlock_ball = 1;
            ALlBallNewUnlock.Add(ball);
            BallNewUnlock.Add(ball.id);
            string str = DataBaseLocal.GetString(KEY_NEW_BALL_ID);
            str = str + "#" + ball.id;
            DataBaseLocal.SaveString(KEY_NEW_BALL_ID, str);
        }
    }

    /// <summary>
    /// Does not look at unlock_ball, so a locked id is accepted here; ItemShopController checks it
    /// before calling. The saved id lets GetListBall restore the choice on the next launch.
    /// </summary>
    public bool ChooseBall(int id)
    {
        if (GetBallWithId(id) == null) return false;
        CurrentBall = GetBallWithId(id);
        LoadCurrentBallSprite();
        DataBaseLocal.SaveInt(KEY_CURRENT_BALL, id);
        return true;
    }

    private IEnumerator ShowAllUIUnlockBall(List<BallInfo> balls)
    {
        // With no unlocks the end-game screen is requested at once; with unlocks ShowEndGame is
        // not posted here, and the popup opens after 0.5 seconds.
        bool ShowGameOver = balls.Count <= 0;
        if (ShowGameOver) NotificationCenter.DefaultCenter().PostNotification(this, "ShowEndGame");
        yield return new WaitForSeconds(0.5f);
        if (balls.Count > 0)
        {
            if (PrefabUnlockBall == null)
            {
                // The popup is instantiated once and reused on later calls, so PrefabUnlockTemp
                // must already have been loaded by Initialize.
                PrefabUnlockBall =
                    Instantiate(PrefabUnlockTemp);
            }
            PrefabUnlockBall.SetActive(true);
            Debug.Log(balls.Count);
            PrefabUnlockBall.GetComponent<UnlockNewBallController>().UpdateBall(balls);
        }
    }
}
