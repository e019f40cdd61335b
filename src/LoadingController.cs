using System.Collections;
using GameManager.Controller;

/// <summary>
/// The first scene: loads the ball catalogue, then opens Home.
/// </summary>
public class LoadingController : IGameController
{
    public override void Start()
    {
        base.Start();
        StartCoroutine(LoadBalls());
    }

    IEnumerator LoadBalls()
    {
        yield return StartCoroutine(BallManager.Instance().GetListBall());
        GoToScecen("Home");
    }
}
