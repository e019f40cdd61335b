/*
 * Plays the game's screens through text commands and checks what they show: start-up and home, the
 * new-ball badge, the shop, single-player and classic games from first tap to end screen, pause,
 * unlock and end popups, rims, wings, the camera, and the challenges and example screens.
 * StartLevel opens a scene and taps once to begin play, and Shop reaches a ball's shop entry by
 * its object name.
 */
using System.Linq;
using GameManager.Controller;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreenTests : GameTest
{
    private static void StartLevel(string scene = "Level")
    {
        Start();
        // The level waits at time scale 0 until this tap, as the single-player test shows.
        Play("wait 1", "scene " + scene, "wait 0.5", "tap", "wait 0.2");
    }

    private static ItemShopController Shop(int id)
    {
        return Find("Ball" + id).GetComponent<ItemShopController>();
    }

    [Fact]
    public void StartLoadsTheCatalogueThenOpensHome()
    {
        PlayerPrefs.SetString("unlock_ball_3", "unlock");
        PlayerPrefs.SetInt(BallManager.KEY_CURRENT_BALL, 3);
        PlayerPrefs.SetString(BallManager.KEY_NEW_BALL_ID, "#3");
        Start();
        Play("wait 1");

        BallManager balls = BallManager.Instance();
        Assert.Equal("Home", Engine.SceneName);
        // Seven balls: 0 is unlocked without any stored flag, and 3 through its preference.
        Assert.Equal(new[] { 1, 0, 0, 1, 0, 0, 0 }, balls.AllBall.Select(b => b.unlock_ball));
        Assert.Equal(3, balls.CurrentBall.id);
        Assert.Equal("Sprites/Balls/ball_3", balls.SpriteCurrentBall.name);
        Assert.Equal(new[] { 3 }, balls.BallNewUnlock);
    }

    [Fact]
    public void HomeShowsScoresBallAndLeaderboard()
    {
        PlayerPrefs.SetInt(BallManager.KEY_LAST_SCORE, 4);
        PlayerPrefs.SetInt("user_hight_score", 900);
        PlayerPrefs.SetInt("high_score_classic", 600);
        Start();
        // Quit is clicked twice to show that a second click does not open a second notice popup.
        string log = Output(() => Play("wait 1", "click Home ShowTop", "click Home QuitAppAction", "click Home QuitAppAction"));

        Assert.Equal("LAST: 4", TextOf("LastScore"));
        Assert.Equal("BEST: 900", TextOf("HightScore"));
        // No new-ball ids are stored, and the badge object stays hidden.
        Assert.False(Find("NewBall").activeSelf);
        Assert.Equal("Sprites/Balls/ball_0", Find("BallImage").GetComponent<Image>().sprite.name);
        Assert.Equal("Sprites/Balls/canh_0", Find("Wing2").GetComponent<Image>().sprite.name);
        Assert.Contains("Ad: banner asked for", log);
        Assert.Contains("Leaderboard: best 900, classic 600", log);
        Assert.Single(Engine.Objects, g => g.name == "PopupNotifile(Clone)");
        Play("click Home GoToScecen Challenges");
        Assert.Equal("Challenges", Engine.SceneName);
    }

    [Fact]
    public void BadgeCountsNewBallsAndChoosingOneClearsIt()
    {
        PlayerPrefs.SetString("unlock_ball_3", "unlock");
        PlayerPrefs.SetString("unlock_ball_5", "unlock");
        PlayerPrefs.SetString(BallManager.KEY_NEW_BALL_ID, "#3#5");
        Start();
        Play("wait 1");
        // Two ids in the saved list give a badge of 2.
        Assert.Equal("2", TextOf("NewBallCount"));
        Assert.True(Shop(3).ImgNew.activeSelf);

        Play("click Ball3 ChooseBall");
        Assert.False(Shop(3).ImgNew.activeSelf);
        // Choosing ball 3 removes only its id from the saved list, and going back Home recounts
        // the badge as 1.
        Assert.Equal("#5", PlayerPrefs.GetString(BallManager.KEY_NEW_BALL_ID));
        Play("scene Home");
        Assert.Equal("1", TextOf("NewBallCount"));
        Assert.False(Shop(3).ImgNew.activeSelf);
        Assert.True(Shop(5).ImgNew.activeSelf);
    }

    [Fact]
    public void ShopChoosesUnlockedBallsAndExplainsLockedOnes()
    {
        PlayerPrefs.SetString("unlock_ball_3", "unlock");
        Start();
        Play("wait 1");
        // Ball 0 is the default choice, 3 is unlocked by preference, and 5 is still locked.
        Assert.True(Shop(0).ImgTrue.enabled);
        Assert.False(Shop(3).ImgLock.enabled);
        Assert.True(Shop(5).ImgLock.enabled);

        Play("click Ball3 ChooseBall", "wait 0.5");
        Assert.Equal(3, PlayerPrefs.GetInt(BallManager.KEY_CURRENT_BALL));
        Assert.True(Shop(3).ImgTrue.enabled);
        Assert.False(Shop(0).ImgTrue.enabled);

        Play("click Ball5 ChooseBall");
        // Choosing a locked ball keeps the current one and opens an unlock popup with the rule and
        // that ball's sprite.
        Assert.Equal(3, BallManager.Instance().CurrentBall.id);
        Assert.Equal("LOCKED\nMake 3 swishes to unlock", TextOf("Info"));
        Assert.Equal("Sprites/Balls/ball_5", Find("PopupUnlock(Clone)").GetComponentInChildren<Image>().sprite.name);
        Play("click PopupUnlock(Clone) Close");
        // Close hides the popup rather than destroying it, so Find still returns it.
        Assert.False(Find("PopupUnlock(Clone)").activeSelf);
    }

    [Fact]
    public void SinglePlayerGameScoresEndsAndGoesHome()
    {
        Start();
        Play("wait 1", "click Home GoToScecen Level", "wait 0.5");
        Assert.Equal(0, Time.timeScale);
        Play("tap", "wait 0.2");
        var manager = Find("Manager").GetComponent<FlappyDunkManager>();
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(IGameController.State.GAMEPLAYING, IGameController.GameState);
        Assert.True(Find("Ball").GetComponent<Rigidbody2D>().velocity.y > 0);

        Play("enter Ball Eim3");
        Assert.True(Find("Lock").activeSelf);
        Play("enter Ball Net1");
        // The first clean net entry counts as a swish worth 2, with the SWISH X2 text and sound.
        Assert.Equal(2, manager.curScore);
        Assert.Equal("SWISH\nX2", TextOf("SwishText"));
        Assert.Equal("Sounds/swish", Find("SoundManager").GetComponent<AudioSource>().clip.name);
        Assert.Equal(new[] { 0, 1 }, Engine.Objects.Where(g => g.name == "Rim(Clone)").Select(g => g.GetComponent<RimInfo>().RimId));

        // Hitting the ground first makes the next net entry worth 1, so the score is 3; the rim
        // hit ends the game about a second later.
        Play("hit Ball Ground", "enter Ball Net1", "hit Ball Rim2", "wait 1.1");
        Assert.Equal(3, manager.curScore);
        Assert.Equal(1, UnLockRim.PerfectCount);
        Assert.Equal(1, PlayerPrefs.GetInt(BallManager.KEY_PLAY_COUNT));
        Assert.Equal(3, PlayerPrefs.GetInt(BallManager.KEY_LAST_SCORE));
        // With no earlier best, 3 becomes the best and the record marker shows; 3 s later the game
        // returns Home.
        Assert.Equal(3, PlayerPrefs.GetInt("user_hight_score"));
        Assert.Equal("3", TextOf("EndScore"));
        Assert.True(Find("NewRecord").activeSelf);

        Play("wait 3.1");
        Assert.Equal("Home", Engine.SceneName);
        Assert.Equal("LAST: 3", TextOf("LastScore"));
    }

    [Fact]
    public void TapInTheEndCountdownRestartsTheLevel()
    {
        StartLevel();
        // A tap during the end screen's countdown reloads Level with the score back at 0.
        Play("hit Ball Rim2", "wait 1.1", "tap", "wait 0.1");
        Assert.Equal("Level", Engine.SceneName);
        Assert.Equal(0, Find("Manager").GetComponent<FlappyDunkManager>().curScore);
        Assert.False(Find("EndGame").activeSelf);
    }

    [Fact]
    public void PauseFreezesTheGameAndATapResumesIt()
    {
        StartLevel();
        Play("click Manager PauseGameAction true");
        Vector3 paused = Find("Ball").transform.position;
        Play("wait 1");
        Assert.Equal(IGameController.State.GAMEPAUSE, IGameController.GameState);
        Assert.False(Find("Pause").activeSelf);
        Assert.True(Find("PopupPause").activeSelf);
        // A second of waiting leaves the ball's height unchanged; the tap restores time scale 1
        // and swaps the popup back for the pause button.
        Assert.Equal(paused.y, Find("Ball").transform.position.y);

        Play("tap", "wait 0.1");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(IGameController.State.GAMEPLAYING, IGameController.GameState);
        Assert.True(Find("Pause").activeSelf);
        Assert.False(Find("PopupPause").activeSelf);
    }

    [Fact]
    public void UnlockPopupComesBeforeTheEndPopup()
    {
        // Starting from 2 plays, this game with two swishes unlocks balls 1 and 3.
        PlayerPrefs.SetInt(BallManager.KEY_PLAY_COUNT, 2);
        StartLevel();
        // Two swishes in a row score 5 in all, as the end score shows.
        Play("enter Ball Net1", "enter Ball Net1", "hit Ball Rim2", "wait 1.1");
        Assert.Equal(2, UnLockRim.PerfectCount);
        Assert.True(BallManager.Instance().GetUnlockBall(1));
        Assert.Equal("#1#3", PlayerPrefs.GetString(BallManager.KEY_NEW_BALL_ID));
        Assert.Equal("NEW BALL UNLOCKED!", TextOf("Info"));
        Image ball = Find("PopupNotifileUnlock(Clone)").GetComponentInChildren<Image>();
        Assert.Equal("Sprites/Balls/ball_1", ball.sprite.name);
        // On Close the same popup steps to the next unlocked ball; the end screen appears only
        // after the last one is closed.
        Play("click PopupNotifileUnlock(Clone) Close");
        Assert.Equal("Sprites/Balls/ball_3", ball.sprite.name);
        Assert.False(Find("EndGame").activeSelf);

        Play("click PopupNotifileUnlock(Clone) Close");
        Assert.False(Find("PopupNotifileUnlock(Clone)").activeSelf);
        Assert.True(Find("EndGame").activeSelf);
        Assert.Equal("5", TextOf("EndScore"));
    }

    [Fact]
    public void ClassicGameEndsOnTheSecondHoldBallAndGoesToChallenges()
    {
        StartLevel("Level Classic");
        // In classic mode the first HoldBall hit costs one wing; the second ends the game and
        // stores the classic last and best scores.
        Play("enter Ball Net1", "enter Ball Net1", "hit Ball HoldBall");
        Assert.Equal(2, Find("Manager").GetComponent<FlappyDunkManager>().curScore);
        Assert.False(Find("Wing2").activeSelf);
        Assert.True(Find("Wing1").activeSelf);

        Play("hit Ball HoldBall", "wait 1.1");
        Assert.False(Find("Wing1").activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt(ChallengesController.KEY_LAST_SCORE_CLASSIC));
        Assert.Equal(2, PlayerPrefs.GetInt(ChallengesController.KEY_HIGHT_SCORE_CLASSIC));
        Assert.Equal("2", TextOf("EndScore"));
        Assert.True(Find("NewRecord").activeSelf);
        Play("wait 3.1");
        // A classic game returns to Challenges, not Home.
        Assert.Equal("Challenges", Engine.SceneName);
    }

    [Fact]
    public void ChallengesShowsTheClassicBest()
    {
        PlayerPrefs.SetInt("high_score_classic", 7);
        Start();
        Play("wait 1", "scene Challenges");
        Assert.Equal("7", TextOf("BestScoreClassic"));
        Play("click Challenges GoToScecen Level Classic", "wait 0.1");
        Assert.Equal("Level Classic", Engine.SceneName);
    }

    [Fact]
    public void RimsMoveSwingAndGoOnceLeftBehind()
    {
        StartLevel();
        float part0 = Find("Part0").transform.localPosition.y, part1 = Find("Part1").transform.localPosition.y;
        // ActiveLevel2_1 moves Part0 and leaves Part1; RotateRim swings the rim 2 to 8 degrees
        // within half a second.
        Play("click Rim(Clone) ActiveLevel2_1", "click Rim(Clone) RotateRim", "wait 0.5");
        Assert.NotEqual(part0, Find("Part0").transform.localPosition.y);
        Assert.Equal(part1, Find("Part1").transform.localPosition.y);
        float swing = Find("Rim(Clone)").transform.rotation.eulerAngles.z;
        Assert.InRange(swing, 2, 8);

        // Going invisible before ever being visible keeps the rim; visible then invisible removes
        // it.
        Play("click Rim(Clone) OnBecameInvisible", "wait 1");
        Assert.NotNull(Find("Rim(Clone)"));
        Play("click Rim(Clone) OnBecameVisible", "click Rim(Clone) OnBecameInvisible", "wait 1");
        Assert.Null(Find("Rim(Clone)"));

        // Classic rims swing less: above 0.1 degrees but under half of the single-player swing.
        Play("scene Level Classic", "wait 0.5", "tap", "wait 0.2", "click Rim(Clone) RotateRim", "wait 0.5");
        Assert.InRange(Find("Rim(Clone)").transform.rotation.eulerAngles.z, 0.1f, swing / 2);
    }

    [Fact]
    public void WingsFlapTiltAndSpinAndLooseWingsSettle()
    {
        StartLevel();
        Rigidbody2D wing = Find("Wing1").GetComponent<Rigidbody2D>();
        Play("tap");
        // A tap gives the wing an upward speed of 5 with no tilt; a second later it leans down,
        // which eulerAngles reports as 300 to 359 degrees.
        Assert.Equal(5, wing.velocity.y);
        Assert.Equal(0, wing.transform.rotation.eulerAngles.z);
        Play("wait 1");
        Assert.InRange(wing.transform.rotation.eulerAngles.z, 300, 359);
        Play("hit Wing1 Ground", "wait 1.1");
        // Hitting the ground gives the wing a negative spin.
        Assert.True(wing.angularVelocity < 0);

        Play("hit Ball Rim2");
        // The rim hit spawns a loose wing moving sideways at 2 to 3 units per second; a ground hit
        // keeps 90% of that, so 2.5 becomes 2.25.
        Rigidbody2D loose = Find("LooseWing(Clone)").GetComponent<Rigidbody2D>();
        float speed = loose.velocity.x;
        Assert.InRange(System.Math.Abs(speed), 2, 3);
        Play("hit LooseWing(Clone) Ground");
        Assert.Equal(speed * 0.9f, loose.velocity.x, 3);
        Play("wait 2.1");
        // Two seconds later it rests at height -3 as a static body with its animator off.
        Assert.Equal(-3, loose.transform.position.y);
        Assert.Equal(RigidbodyType2D.Static, loose.bodyType);
        Assert.False(loose.GetComponent<Animator>().enabled);
    }

    [Fact]
    public void CameraFollowsTheBallUntilItDies()
    {
        StartLevel();
        Transform camera = Find("Camera").transform, ball = Find("Ball").transform;
        Play("wait 0.5");
        Assert.True(ball.position.x > 0.5f);
        // While the ball is alive the camera's x matches the ball's; after the rim hit the camera
        // stays put while the ball moves on by more than 0.5.
        Assert.Equal(ball.position.x, camera.position.x, 3);
        Play("hit Ball Rim2");
        float stopped = camera.position.x;
        Play("wait 0.5");
        Assert.Equal(stopped, camera.position.x);
        Assert.True(ball.position.x > stopped + 0.5f);
    }

    [Fact]
    public void ExampleScreenShowsTheItemName()
    {
        Start();
        Play("wait 1", "scene Example", "wait 2.1");
        // After 2 s on the Example screen, the Test text ends with a fixed message.
        Assert.EndsWith(": Bạn bị đẩy ra do quá lâu không có tương tác game", TextOf("Test"));
    }
}
