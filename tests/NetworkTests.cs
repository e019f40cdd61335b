using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using GameManager.Model;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class NetworkTests : GameTest
{
    [Fact]
    public void PackRequestPutsTheByteLengthBigEndianBeforeTheText()
    {
        Assert.Equal(new byte[] { 0, 3, (byte)'h', 0xC3, 0xA9 }, SYSAZAClientUtil.packRequest("hé"));
    }

    [Fact]
    public void GzipWorksBothWaysWithStandardGzip()
    {
        byte[] text = Encoding.UTF8.GetBytes("{\"res\":[]}");
        Assert.Equal(text, SYSAZAClientUtil.GzipDecompress(SYSAZAClientUtil.GzipCompress(text)));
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
        connection.pasterDataResponse("{\"res\":[{\"0\":1,\"9\":5,\"1\":{\"name\":\"ball\",\"8\":7}},{\"0\":1,\"9\":6},{\"0\":0,\"9\":5,\"2\":\"denied\"}]}");
        Engine.Frame(0.02f);
        Assert.Empty(replies);

        UDPConnection.GameReady = true;
        Engine.Frame(0.02f);
        var reply = Assert.IsType<BaseResponse<Item>>(Assert.Single(replies));
        Assert.Equal("ball", reply._1.name);
        Assert.Equal(7, reply._1.Money);
        Assert.Empty(errors);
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
        Assert.Equal(SYSAZAClientUtil.HashSHA1((string)login["t"] + SystemInfo.deviceUniqueIdentifier), (string)login["s"]);
    }

    [Fact]
    public void UserDetailSavesEachPropertyAndLoadsThemBack()
    {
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
