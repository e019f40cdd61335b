using UnityEngine;
using System.Collections;
using System.Linq;
using GameManager.DB;
using UnityEngine.UI;

public class ItemShopController : MonoBehaviour
{
    [SerializeField]
    public int IndexBall;


    [SerializeField]
    public Image ImgBall;

    [SerializeField]
    public Image ImgLock;

    [SerializeField]
    public GameObject ImgNew;

    [SerializeField]
    public Image ImgTrue;

    private GameObject PrefabUnlockBall;

    private BallInfo _ballInfo;

    // Use this for initialization
    void Start()
    {
        // Returns null when the id is not in the loaded list or the list has not loaded yet;
        // InitBall and ChooseBall allow for that.
        _ballInfo = BallManager.Instance().GetBallWithId(IndexBall);
        InitBall();
        StartCoroutine(BallSelected());
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void InitBall()
    {
        if (_ballInfo == null)
        {
            return;
        }

        ImgLock.enabled = !(_ballInfo.unlock_ball == 1);
        ImgNew.SetActive(BallManager.Instance().BallNewUnlock.Contains(IndexBall));
        ImgTrue.enabled = _ballInfo.id == BallManager.Instance().CurrentBall.id;
    }

    /// <summary>
    /// Checks every 0.4 s so the tick follows selections made by other items; it starts itself
    /// again and runs until the object is gone.
    /// </summary>
    IEnumerator BallSelected()
    {
        yield return new WaitForSeconds(0.4f);
        if (_ballInfo != null)
        {
            ImgTrue.enabled = _ballInfo.id == BallManager.Instance().CurrentBall.id;
        }
        StartCoroutine(BallSelected());
    }

    public void ChooseBall()
    {
        if (_ballInfo == null)
        {
            return;
        }
        if (_ballInfo.unlock_ball == 1)
        {
            BallManager.Instance().ChooseBall(IndexBall);
            // Picking the ball clears its "new" badge, in BallNewUnlock and in the saved list.
            ImgNew.SetActive(false);
            BallManager.Instance().BallNewUnlock.Remove(IndexBall);
            DataBaseLocal.SaveString(BallManager.KEY_NEW_BALL_ID, string.Concat(BallManager.Instance().BallNewUnlock.Select(id => "#" + id)));
        }
        else
        {
            ShowLockInfo();
        }
    }

    private void ShowLockInfo()
    {
        if (PrefabUnlockBall == null)
        {
            PrefabUnlockBall =
                Instantiate(BallManager.Instance().PrefabLockBall);
        }
        PrefabUnlockBall.SetActive(true);
        PrefabUnlockBall.GetComponent<UnlockNewBallController>().LockInfo(_ballInfo);
    }
}
