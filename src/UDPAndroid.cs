/*
 * Drives the connection through a Java object obtained from a proxy class on Android instead of a
 * C# socket. Initialize fetches that object once into a static field, gives it the current
 * activity and this GameObject's name; the public string methods OnReceiveData, OnConnectedSuccess
 * and OnDisconnectServer forward to the base handlers, and Start subscribes the Progress methods
 * to the base events. Outgoing buffers are queued while socketReady is false and flushed by
 * onSocket_Connected. Initialize must run before any send, connect or disconnect, since each of
 * them calls nettyConnect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class UDPAndroid : UDPConnection 
{
    /// <summary>
    /// Static, so one Java connection object serves every instance and Initialize returns early
    /// once it is set.
    /// </summary>
    static AndroidJavaObject nettyConnect;

    public UDPAndroid()
    {

    }

    void Start()
    {
        // Handlers are attached in Start, so events raised before this component starts reach none
        // of them.
        onDataRev += new OnRevHandler(ProgressReceiveData);
        OnConnectSuccess += new ConnectSuccessHandler(ProgressConnectedSuccess);
        OnDisconnect += new DisconnectHandler(ProgressDisconnectSuccess);
    }

    public override void Initialize()
    {
        if (nettyConnect != null)
            return;
        AndroidJavaObject objActivity = null;
        using (AndroidJavaClass objClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            objActivity = objClass.GetStatic<AndroidJavaObject>("currentActivity");
        }

        using (AndroidJavaClass proxyClass = new AndroidJavaClass("com.spinner.GameNetworkProxy"))
        {
            nettyConnect = proxyClass.CallStatic<AndroidJavaObject>("instance");
            nettyConnect.Call("setContext", objActivity);
        }
        nettyConnect.Call("setListenerName", gameObject.name);
    }

    public override void disconnectServer()
    {
        MPHelper.DebugLog("[UDPConnection2] ===> disconnectServer");

        // Local state is reset first, dropping any unsent queued buffers, and only then is the
        // Java side asked to close.
        isWaitingReviceData = false;
        socketReady = false;
        mIsSettingUpNetwork = false;
        queueData.Clear();

        nettyConnect.Call("DisconnectServer");
    }

    public override IEnumerator setupSocket()
    {
        if (mIsSettingUpNetwork)
        {
            yield return null;
        }
        else
        {
            mIsSettingUpNetwork = true;
        }
        try
        {
            // Host and port come from the game configuration singleton; the outcome is not
            // returned here, and onSocket_Connected runs when ProgressConnectedSuccess is invoked.
            nettyConnect.Call("onConnectServer", GameManager.Config.GameConfigManager.Instance.Host, GameManager.Config.GameConfigManager.Instance.Port);
        }
        catch (Exception e)
        {
            MPHelper.DebugLog("Socket error:" + e.Message);
            // A failed call becomes a code-99 reply pushed through pasterDataResponse, so
            // listeners receive it through the same queue as server replies.
            pasterDataResponse("{\"res\":[{\"0\":99, \"9\":0, \"2\":\"Kết nối với máy chủ bị lỗi, vui lòng đăng nhập lại để tiếp tục chơi.\", \"msg\":\"Kết nối với máy chủ bị lỗi, vui lòng đăng nhập lại để tiếp tục chơi.\"}]}");
        }
        yield return null;
    }
    public override void onSocket_Connected()
    {
        mIsSettingUpNetwork = false;
        mStatus = StateNetwork.CONNECTED;
        // socketReady is set before the flush so each StartSendToServer call below sends directly
        // instead of queuing again.
        socketReady = true;

        if (queueData.Count > 0)
        {
            foreach (byte[] data in queueData)
            {
                StartSendToServer(data);
            }
            queueData.Clear();
        }
    }

    public override void StartSendToServer(byte[] buff)
    {
        if (socketReady == false)
        {
            // List.Contains compares byte arrays by reference, so only the same array instance is
            // skipped; equal content in two arrays is queued twice.
            if (queueData.Contains(buff) == false)
            {
                queueData.Add(buff);
            }
            // A setup already in progress is not restarted; the queued buffer goes out when
            // onSocket_Connected flushes the queue.
            if (mIsSettingUpNetwork == false)
            {
                StartCoroutine(setupSocket());
            }
        }
        else
        {
            try
            {
                nettyConnect.Call("sendData", new object[] { buff });
            }
            catch (IOException ex)
            {
                
                // An I/O failure tears the connection down before reporting; any other exception
                // only reports and leaves socketReady set.
                MPHelper.DebugLog("[UDPConnection]Send data ex1:" + ex.ToString());
                disconnectServer();
                pasterDataResponse("{\"res\":[{\"0\":99, \"9\":0, \"2\":\"Kết nối với máy chủ bị lỗi, vui lòng đăng nhập lại để tiếp tục chơi.\", \"msg\":\"Kết nối với máy chủ bị lỗi, vui lòng đăng nhập lại để tiếp tục chơi.\"}]}");
            }
            catch (System.Exception ex)
            {
                
                MPHelper.DebugLog("[UDPConnection]Send data ex2:" + ex.ToString());
                pasterDataResponse("{\"res\":[{\"0\":99, \"9\":0, \"2\":\"Kết nối với máy chủ bị lỗi, vui lòng đăng nhập lại để tiếp tục chơi.\", \"msg\":\"Kết nối với máy chủ bị lỗi, vui lòng đăng nhập lại để tiếp tục chơi.\"}]}");
            }
        }
    }
    /// <summary>
    /// No polling is done here; incoming strings enter through OnReceiveData.
    /// </summary>
    public override void StartReceiveData()
    {
    }
    public void ProgressReceiveData(string data)
    {
        pasterDataResponse(data);
    }
    public void ProgressConnectedSuccess(string connect)
    {
        onSocket_Connected();
    }

    public void ProgressDisconnectSuccess(string connect)
    {
        MPHelper.DebugLog("[UDPConnection2] ===> disconnectServer");

        // Same local reset as disconnectServer, but without calling back into the Java object.
        isWaitingReviceData = false;
        socketReady = false;
        mIsSettingUpNetwork = false;
        queueData.Clear();
    }
    public void OnReceiveData(string data)
    {
        ReceiveData(data);
    }
    public void OnConnectedSuccess(string connect)
    {
        Connected(connect);
    }
    public void OnDisconnectServer(string dis)
    {
        Disconnect(dis);
    }
    public override void OnDestroy()
    {
        base.OnDestroy();
        // base.OnDestroy runs first, then the Java connection is closed, which needs nettyConnect
        // to have been set by Initialize.
        disconnectServer();
    }
}
