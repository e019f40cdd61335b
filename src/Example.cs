/*
 * Network controller example. Every two seconds it hands a fixed JSON string to the UDP
 * connection's pasterDataResponse. When a message with mid 99 parses successfully, it shows the
 * item's name in the Test label. OnRegisterMid maps mid 99 to BaseResponse<Item>, OnUnRegisterMid
 * removes that mapping, and the other network callbacks do nothing.
 */
using UnityEngine;
using System.Runtime.CompilerServices;
using GameManager.Controller;
using UnityEngine.UI;

public class Example : IGameNetworkController
{
    public Text Test;
    private float t;
    

    public override void Start()
    {
        base.Start();    
    }

    // Update is called once per frame
    void Update()
    {
        t += Time.deltaTime;
        // t is reset to 0 rather than reduced by 2, so time beyond 2 seconds is dropped.
        if (t >= 2)
        {
            BaseUDPConnection.getInstance()
                .pasterDataResponse("{\"res\":[{\"0\":1, \"9\":99,\"1\":{\"8\":99,\"Name\":\"Bạn bị đẩy ra do quá lâu không có tương tác game\"},\"9\":99, \"2\":\"Kết nối với máy chủ bị lỗi, vui lòng đăng nhập lại để tiếp tục chơi.\", \"msg\":\"Kết nối với máy chủ bị lỗi, vui lòng đăng nhập lại để tiếp tục chơi.\"}]}");
            t = 0;
        }
    }

    public override void OnParseDataError(int Code, int Mid, object Data)
    {
        Debug.Log(Data.ToString());
    }

    public override void OnParseDataSuccess(int Mid, object Data)
    {
        Debug.Log(Data.ToString());
        switch (Mid)
        {
            case 99:
                // The cast depends on mid 99 having been registered as BaseResponse<Item>.
                BaseResponse<Item> response = (BaseResponse<Item>)Data;
                Item item = response._1;
                Test.text = Time.deltaTime + ": " + item.name;
                break;
            default:
                break;
        }
    }

    public override void OnRegisterMid()
    {
        BaseUDPConnection.getInstance().RegisterMid<BaseResponse<Item>>(99);
    }

    public override void OnUnRegisterMid()
    {
        BaseUDPConnection.getInstance().UnRegisterMid(99);
    }

    public override void OnDisConnectServer()
    {
    }

    public override void OnNetworkError()
    {
    }

    public override void OnNetworkResume()
    {
    }

    public override void OnResumeConnectServer()
    {
    }
}
