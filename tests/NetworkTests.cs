/*
 * Exercises the client's networking against one shared local server: typed replies to queued
 * logins on both connection types, refused connections, requests dropped while offline, and reply
 * queues filled from another thread. Other tests check the wire helpers (length prefix, gzip,
 * SHA-1), the login request fields, frame-by-frame reply dispatch that waits for the game to be
 * ready, and saving user details to preferences.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using GameManager.Config;
using GameManager.Model;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class NetworkTests : GameTest
{
    /// <summary>
    /// Port 0 lets the OS pick a free port; the server is static, so one instance serves every test
    /// in the class.
    /// </summary>
    private static readonly GameServer Server = new GameServer(GameConfigManager.Instance.Host, 0);
    private readonly List<object> replies = new List<object>();
    private readonly List<string> errors = new List<string>();

    public NetworkTests()
    {
        // The refused-connection test rewrites this port, so every test sets it back.
        GameConfigManager.Instance.Port = Server.Port;
    }

    [Fact]
    public void LoginsSentBeforeThePluginConnectsAreQueuedThenAnsweredTyped()
    {
        UDPAndroid connection = Listen(BaseUDPConnection.getInstance());
        connection.sendRequest(RequestDataModel.loginData("ann", "d1"));
        connection.sendRequest(RequestDataModel.loginData("bob", "d2"));
        // Ready is still false right after both sends, so both logins were queued; their replies
        // then arrive in send order.
        Assert.False(connection.Ready);
        FramesUntil(() => replies.Count == 2);
        Assert.Equal(new[] { "ann", "bob" }, replies.Select(r => (string)((JObject)Assert.IsType<AbsResponse>(r)._1)["b"]));
        Assert.Empty(errors);
    }

    [Fact]
    public void UDPUnityConnectsByTcpAndReadsEachReplyFrameWhole()
    {
        var random = new System.Random(1);
        // 3000 letters from a fixed seed give a large, repeatable device id, which must come back
        // unchanged in the reply.
        string device = new string(Enumerable.Range(0, 3000).Select(i => (char)random.Next('a', 'z' + 1)).ToArray());
        UDPUnity connection = Listen(new GameObject("Network").AddComponent<UDPUnity>());
        connection.sendRequest(RequestDataModel.loginData("ann", device));
        connection.sendRequest(RequestDataModel.loginData("bob", "d2"));
        FramesUntil(() => replies.Count == 2);
        Assert.True(connection.Ready);
        Assert.Equal(new[] { device, "d2" }, replies.Select(r => (string)((JObject)Assert.IsType<AbsResponse>(r)._1)["a"]));
    }

    [Fact]
    public void ARefusedConnectionComesBackAsError99()
    {
        // Binding port 0 and then stopping the listener leaves a port with nothing listening, so
        // the connection is refused.
        var closed = new TcpListener(IPAddress.Parse(GameConfigManager.Instance.Host), 0);
        closed.Start();
        GameConfigManager.Instance.Port = ((IPEndPoint)closed.LocalEndpoint).Port;
        closed.Stop();
        Listen(BaseUDPConnection.getInstance()).sendRequest(RequestDataModel.loginData("ann", "d1"));
        Listen(new GameObject("Network").AddComponent<UDPUnity>()).sendRequest(RequestDataModel.loginData("bob", "d2"));
        FramesUntil(() => errors.Count == 2);
        Assert.Equal(new[] { "99 0", "99 0" }, errors);
        Assert.Empty(replies);
    }

    [Fact]
    public void WithNoNetworkTheRequestIsDroppedAndTheConnectionTornDown()
    {
        UDPAndroid connection = Listen(BaseUDPConnection.getInstance());
        bool disconnected = false;
        connection.OnDisconnect += reason => disconnected = true;
        connection.sendRequest(RequestDataModel.loginData("ann", "d1"));
        FramesUntil(() => replies.Count == 1);
        // Unreachable only around this send; finally restores it so later steps and tests see a
        // network.
        Application.internetReachability = NetworkReachability.NotReachable;
        try
        {
            connection.sendRequest(RequestDataModel.loginData("bob", "d2"));
        }
        finally
        {
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }
        Assert.False(connection.Ready);
        FramesUntil(() => disconnected);
        // The pause and extra frame give a late reply time to arrive, so Single shows the second
        // login was never answered.
        Thread.Sleep(100);
        Engine.Frame(0.02f);
        Assert.True(disconnected);
        Assert.Single(replies);
    }

    [Fact]
    public void RepliesQueuedOnTheReadThreadDuringFramesAreEachHandedOutOnce()
    {
        UDPAndroid connection = Listen(BaseUDPConnection.getInstance());
        // 5000 entries per batch, parsed four times on a second thread, should yield 20000 replies
        // while the main thread keeps calling Update.
        string batch = "{\"res\":[" + string.Join(",", Enumerable.Repeat("{\"0\":1,\"9\":1}", 5000)) + "]}";
        var reader = new Thread(() => { for (int i = 0; i < 4; i++) connection.pasterDataResponse(batch); });
        reader.Start();
        // Looping until the reader has finished and the queue is empty ensures that nothing queued
        // mid-loop is missed or handed out twice.
        while (reader.IsAlive || connection.ListRespone.Count > 0)
        {
            connection.Update();
        }
        Assert.Equal(20000, replies.Count);
    }

    private T Listen<T>(T connection) where T : UDPConnection
    {
        // Registers message id 1 with its reply type and opens the game-ready gate, without which
        // no reply is dispatched.
        connection.RegisterMid<AbsResponse>(1);
        connection.OnParseDataComplete += (mid, data) => replies.Add(data);
        connection.OnParseDataError += (code, mid, msg) => errors.Add(code + " " + mid);
        UDPConnection.GameReady = true;
        return connection;
    }

    /// <summary>
    /// Runs frames in real time, as the network answers, until done or 5 s have passed.
    /// </summary>
    private static void FramesUntil(Func<bool> done)
    {
        // 250 frames of 20 ms; on timeout it just returns and the assertions that follow fail.
        for (int i = 0; i < 250 && !done(); i++)
        {
            Engine.Frame(0.02f);
            Thread.Sleep(20);
        }
    }
    [Fact]
    public void PackRequestPutsTheByteLengthBigEndianBeforeTheText()
    {
        // "hé" is 3 UTF-8 bytes ('h', then C3 A9 for é), so the two-byte prefix is 0, 3.
        Assert.Equal(new byte[] { 0, 3, (byte)'h', 0xC3, 0xA9 }, SYSAZAClientUtil.packRequest("hé"));
    }

    [Fact]
    public void GzipWorksBothWaysWithStandardGzip()
    {
        byte[] text = Encoding.UTF8.GetBytes("{\"res\":[]}");
        Assert.Equal(text, SYSAZAClientUtil.GzipDecompress(SYSAZAClientUtil.GzipCompress(text)));
        // Reading it back with the framework's GZipStream shows the output is standard gzip, not
        // just readable by the helper itself.
        using (var gzip = new GZipStream(new MemoryStream(SYSAZAClientUtil.GzipCompress(text)), CompressionMode.Decompress))
        using (var reader = new StreamReader(gzip))
        {
            Assert.Equal("{\"res\":[]}", reader.ReadToEnd());
        }
    }

    [Fact]
    public void HashSHA1IsLowercaseHex()
    {
        Assert.Equal("a9993e364706816aba3e25717850c26c9cd0d89d", SYSAZAClientUtil.HashSHA1("abc"));
    }

    [Fact]
    public void RepliesAreHandedOutOneAFrameOnceTheGameIsReady()
    {
        UDPAndroid connection = BaseUDPConnection.getInstance();
        connection.RegisterMid<BaseResponse<Item>>(5);
        var replies = new List<object>();
        var errors = new List<string>();
        connection.OnParseDataComplete += (mid, data) => replies.Add(data);
        connection.OnParseDataError += (code, mid, msg) => errors.Add(code + " " + mid + " " + msg);
        // Three replies in one batch: two for registered id 5 and one for unregistered id 6; the
        // asserts expect the first as an item, the last as an error with its message, and the id 6
        // entry as neither.
        connection.pasterDataResponse("{\"res\":[{\"0\":1,\"9\":5,\"1\":{\"name\":\"ball\",\"8\":7}},{\"0\":1,\"9\":6},{\"0\":0,\"9\":5,\"2\":\"denied\"}]}");
        Engine.Frame(0.02f);
        // With GameReady false, frames pass and nothing is handed out.
        Assert.Empty(replies);

        UDPConnection.GameReady = true;
        Engine.Frame(0.02f);
        var reply = Assert.IsType<BaseResponse<Item>>(Assert.Single(replies));
        Assert.Equal("ball", reply._1.name);
        Assert.Equal(7, reply._1.Money);
        Assert.Empty(errors);
        // Two more frames drain the other entries: no further reply, and only the id 5 error
        // reaches the handler.
        Engine.Frame(0.02f);
        Engine.Frame(0.02f);
        Assert.Single(replies);
        Assert.Equal(new[] { "0 5 denied" }, errors);
    }

    [Fact]
    public void LoginRequestCarriesUserDeviceVersionAndHash()
    {
        JObject login = JObject.Parse(RequestDataModel.loginData("tester", "device-1").ToString());
        Assert.Equal(1, (int)login["0"]);
        Assert.Equal("device-1", (string)login["a"]);
        Assert.Equal("tester", (string)login["b"]);
        Assert.Equal("1", (string)login["c"]);
        Assert.Equal((int)RuntimePlatform.Android, (int)login["d"]);
        // The expected signature is the SHA-1 of field t joined with the device's unique
        // identifier.
        Assert.Equal(SYSAZAClientUtil.HashSHA1((string)login["t"] + SystemInfo.deviceUniqueIdentifier), (string)login["s"]);
    }

    [Fact]
    public void UserDetailSavesEachPropertyAndLoadsThemBack()
    {
        // The initializer alone is expected to save each property, since nothing else writes them
        // before loading; 5000000000 is past int range, so Money must be kept as a long.
        new UserDetail { Uid = "u1", UserName = "ann", Level = 4, Money = 5000000000L };
        PlayerPrefs.SetString("user_session", "s1");
        UserDetail user = new UserDetail().GetOwnerLocal();
        Assert.Equal("u1", user.Uid);
        Assert.Equal("ann", user.UserName);
        Assert.Equal(4, user.Level);
        Assert.Equal(5000000000L, user.Money);
        Assert.Equal("s1", user.UserSession);
    }
}
