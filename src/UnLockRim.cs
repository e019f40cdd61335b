using GameManager.DB;
using UnityEngine;

public class UnLockRim : MonoBehaviour
{
    /// <summary>
    /// The swish total of all plays.
    /// </summary>
    public static int PerfectCount
    {
        get { return DataBaseLocal.GetInt(BallManager.KEY_MAX_SWISH); }
    }

    public void UnLock(int perfectScore)
    {
        if (perfectScore > 1)
        {
            DataBaseLocal.SaveInt(BallManager.KEY_MAX_SWISH, PerfectCount + 1);
        }
    }
}
