using System.IO;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes and prefabs that the engine's editor would hold, with just the objects, components,
/// tags and field values that the scripts look up.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Engine.RegisterPrefab("Prefabs/PopupNotifileUnlock", UnlockPopup("PopupNotifileUnlock"));
        Engine.RegisterPrefab("Prefabs/PopupUnlock", UnlockPopup("PopupUnlock"));
        Engine.RegisterPrefab("Prefabs/PopupNotifile", new GameObject("PopupNotifile"));
        Engine.RegisterScene("Loading", () => new GameObject("Loading").AddComponent<LoadingController>());
        Engine.RegisterScene("Home", Home);
        Engine.RegisterScene("Level", () => Level(false));
        Engine.RegisterScene("Level Classic", () => Level(true));
        Engine.RegisterScene("Challenges", () => new GameObject("Challenges").AddComponent<ChallengesController>().BestScoreClassic = Label("BestScoreClassic", null));
        Engine.RegisterScene("Example", () => new GameObject("Example").AddComponent<Example>().Test = Label("Test", null));
    }

    private static GameObject Make(string name, GameObject parent, string tag = "Untagged", bool active = true)
    {
        var go = new GameObject(name) { tag = tag };
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.SetActive(active);
        return go;
    }

    private static T Make<T>(string name, GameObject parent) where T : Component
    {
        return Make(name, parent).AddComponent<T>();
    }

    private static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = Make<Text>(name, parent);
        label.text = text;
        return label;
    }

    private static GameObject UnlockPopup(string name)
    {
        var popup = Make<UnlockNewBallController>(name, null);
        popup.ImgBall = Make<Image>("Ball", popup.gameObject);
        popup.TxtInfo = Label("Info", popup.gameObject);
        return popup.gameObject;
    }

    private static void Home()
    {
        var home = Make<HomController>("Home", null);
        home.LastScore = Label("LastScore", home.gameObject);
        home.HightScore = Label("HightScore", home.gameObject);
        home.NewBall = Make("NewBall", home.gameObject);
        Label("NewBallCount", home.NewBall);
        var ball = Make<BallHomeController>("BallHome", null);
        ball._ball = Make<Image>("BallImage", ball.gameObject).gameObject;
        ball._canh1 = Make<Image>("Wing1", ball.gameObject).gameObject;
        ball._canh2 = Make<Image>("Wing2", ball.gameObject).gameObject;
        GameObject shop = Make("Shop", null);
        string json = File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "allball.json"));
        foreach (BallInfo info in JsonConvert.DeserializeObject<RootAll>(json).res)
        {
            var item = Make<ItemShopController>("Ball" + info.id, shop);
            item.IndexBall = info.id;
            item.ImgBall = Make<Image>("Image", item.gameObject);
            item.ImgLock = Make<Image>("Lock", item.gameObject);
            item.ImgNew = Make("New", item.gameObject);
            item.ImgTrue = Make<Image>("Selected", item.gameObject);
        }
    }

    private static void Level(bool classic)
    {
        GameObject canvas = Make("Canvas", null);
        var manager = Make<FlappyDunkManager>("Manager", null);
        manager.lblScore = Label("Score", canvas, "0");
        manager.imgPause = Make<Image>("Pause", canvas);
        manager.canvansInfo = Make("CanvasInfo", canvas);
        manager.popupPause = Make("PopupPause", canvas, active: false);
        GameObject swish = Make("Swish", null);
        Label("SwishText", swish);
        manager.switchPrefab = Engine.RegisterPrefab(null, swish);
        var end = Make<EndGameController>("EndGame", canvas);
        end.gameObject.SetActive(false);
        end.Score = Label("EndScore", end.gameObject);
        end.NewRecord = Make("NewRecord", end.gameObject);
        end.AnimationRC = Make("AnimationRC", end.gameObject);
        manager.EndGamePopUp = end.gameObject;

        GameObject ball = Make("Ball", null);
        ball.AddComponent<Rigidbody2D>();
        ball.AddComponent<SpriteRenderer>();
        GameObject wing1 = Wing("Wing1", ball), wing2 = Wing("Wing2", ball);
        GameObject loose = Make("LooseWing", ball, active: false);
        loose.AddComponent<SpriteRenderer>();
        loose.AddComponent<Rigidbody2D>();
        loose.AddComponent<Animator>();
        loose.AddComponent<CanhEndGameController>();
        GameObject tapText = Label("Tap", canvas, "TAP TO PLAY").gameObject;

        var camera = Make<CameraController>("Camera", null);
        camera.tag = "MainCamera";
        camera.gameObject.AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 0, -10);
        camera.player = ball;

        GameObject rim = Make("Rim", null);
        var rimItem = rim.AddComponent<LevelRimItem>();
        rim.AddComponent<RimInfo>();
        rimItem.Rims = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            var part = Make<FadeAlphaRim>("Part" + i, rim);
            part.Offset = new Vector3(0, 0.5f, 0);
            rimItem.Rims[i] = part.gameObject;
        }
        GameObject net = Make("Net", rim, "Net1");
        net.AddComponent<Collider2D>();
        net.AddComponent<UnLockRim>();
        GameObject eim = Make("Eim3", rim, "Eim3");
        eim.AddComponent<Collider2D>();
        eim.AddComponent<RimInfo>().lockColider = Make("Lock", eim, active: false);
        Make("Rim2", rim, "Rim2").AddComponent<Collider2D>();
        Make("Ground", null, "Ground").AddComponent<Collider2D>();
        Map map = classic ? Make<MapClassic>("Map", null) : Make<Map>("Map", null);
        map.RimPrefab = Engine.RegisterPrefab(null, rim);
        map.transform.position = new Vector3(3, 0, 0);
        map.RimDistance = 4;
        map.MinHeight = -1;
        map.MaxHeight = 2;

        if (classic)
        {
            net.AddComponent<RimInfo>();
            Make("HoldBall", rim, "HoldBall").AddComponent<Collider2D>();
        }
        // Bird and BirdClassic share their field names, as the editor sets them.
        dynamic bird = classic ? (Component)ball.AddComponent<BirdClassic>() : ball.AddComponent<Bird>();
        bird.tapForce = 5;
        bird.moveSpeed = 2;
        bird.force = 1;
        bird._canh1 = wing1;
        bird._canh2 = wing2;
        bird._canh1Temp = loose;
        bird.mCamera = camera;
        bird.map = (dynamic)map;
        bird.manager = manager;
        bird.text = tapText;
    }

    private static GameObject Wing(string name, GameObject ball)
    {
        GameObject wing = Make(name, ball);
        wing.AddComponent<SpriteRenderer>();
        wing.AddComponent<Rigidbody2D>();
        wing.AddComponent<CanhController>().tapForce = 5;
        return wing;
    }
}
