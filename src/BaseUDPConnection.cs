/*
 * Base for a socket client singleton. Callers build JSON requests with sendRequest, which wraps
 * them in a "req" array, packs them into bytes and hands them to StartSendToServer. While the
 * socket is not ready, buffers are queued and one setupSocket coroutine is started;
 * mIsSettingUpNetwork guards it until onSocket_Connected clears it. Incoming packets go through
 * processResponse, which strips a two-byte length header, gunzips the body and passes the UTF-8
 * text to pasterDataResponse. Subclasses do the actual connect, send and receive work, and
 * getInstance creates the shared UDPAndroid component.
 */
using System;
using System.Net.Sockets;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using System.Security.Cryptography;
using GameManager.Config;

/// <summary>
/// Per-read state that pairs a TcpClient with a fixed 1024-byte receive buffer.
/// </summary>
public class StateObject
{
	// Client socket.
	public TcpClient workSocket;
	// Size of receive buffer.
	public const int BUFFER_SIZE = 1024;
	// Receive buffer.
	public byte[] buffer = new byte[BUFFER_SIZE];
}


public abstract class BaseUDPConnection : MonoBehaviour
{

    public delegate void ConnectSuccessHandler(string connected);
    /// <summary>
    /// Each event starts with a logging delegate, so raising it never meets an empty invocation
    /// list.
    /// </summary>
    public event ConnectSuccessHandler OnConnectSuccess = delegate { MPHelper.DebugLog("==> ConnectSuccessHandler"); };

    public delegate void DisconnectHandler(string error);
    public event DisconnectHandler OnDisconnect = delegate { MPHelper.DebugLog("==> DisconnectHandler"); };

    public delegate void OnRevHandler(string payload);
    public event OnRevHandler onDataRev = delegate { MPHelper.DebugLog("==> OnRevHandler"); };


    public void ReceiveData(string data)
    {
        onDataRev(data);
    }

    public void Connected(string connect)
    {
        OnConnectSuccess(connect);
    }

    public void Disconnect(string dis)
    {
        OnDisconnect(dis);
    }

    /// <summary>
    /// getInstance creates this one component and reuses it, and the static field outlives scene
    /// loads.
    /// </summary>
    protected static UDPAndroid instance;
    protected List<byte[]> queueData = new List<byte[]>();

    protected bool isWaitingReviceData = false;
    protected int myVerion = 1;
    protected bool socketReady;
    protected TcpClient tcpClient;

    protected readonly object _locker = new object();

    public enum  StateNetwork {NOT_CONNECTED, CONNECTING, CONNECTED, DIS_CONNECTED}
    protected StateNetwork mStatus = StateNetwork.NOT_CONNECTED;
    protected bool mUserLogged = false;
    
    /// <summary>
    /// flag co kich hoat setup tcp chua, bien nay rat quan trong
    /// vi can phai co co che dong bo hoa de tranh viec setup tcpclient
    /// nhieu lan, dan toi dong ket noi hoac special event -> pending ket noi
    /// </summary>
    protected bool mIsSettingUpNetwork = false;
    #region variables for upload data
    protected DateTime mLast_GC_Collection = DateTime.Now;
    protected DateTime mLast_Request_Time = DateTime.Now;
    #endregion

    public virtual void disconnectServer()
    {
        MPHelper.DebugLog("[UDPConnection2] ===> disconnectServer");
        isWaitingReviceData = false;
        socketReady = false;
        mIsSettingUpNetwork = false;
        if (tcpClient != null)
        {
            tcpClient.Close();
            tcpClient = null;

        }
        // Clearing the queue means buffers waiting before a disconnect are not sent after
        // reconnecting.
        queueData.Clear();
    }

    public virtual void stopServer()
    {
    }

    public virtual IEnumerator setupSocket()
    {
        // A second call while setup is running changes nothing; only onSocket_Connected and
        // disconnectServer clear the flag again.
        if (mIsSettingUpNetwork)
        {
            yield return null;
        }
        else
        {
            mIsSettingUpNetwork = true;
        }
    }
    public virtual void setWebSocket(TcpClient ws)
    {
    }

    public virtual void onSocket_Connected()
    {
        mIsSettingUpNetwork = false;
        mStatus = StateNetwork.CONNECTED;
        socketReady = true;
    }

    public virtual void StartSendToServer(byte[] buff)
    {
        if (!socketReady)
        {
            // List.Contains compares arrays by reference, so only the same buffer object is
            // skipped, not an equal copy.
            if (!queueData.Contains(buff))
            {
                queueData.Add(buff);
            }
            // This check keeps repeated sends from starting a second setup coroutine.
            if (!mIsSettingUpNetwork)
            {
                StartCoroutine(setupSocket());
            }
        }
    }

    public bool Ready { get { return socketReady; } }

    public virtual void Initialize()
    {

    }

    public static UDPAndroid getInstance()
    {
        // After OnDestroy sets applicationIsQuitting, callers get null instead of a new component.
        if (applicationIsQuitting)
        {
            Debug.LogWarning("[Singleton] Instance '" + typeof(UDPAndroid) +
                "' already destroyed on application quit." +
             " Won't create again - returning null.");
            return null;
        }

        if (instance == null)
        {
            var singleton = new GameObject();
            singleton.name = typeof(UDPAndroid).ToString();

            instance = singleton.AddComponent<UDPAndroid>();
            // Exceptions from Initialize are swallowed, so the instance is returned even when
            // initialization failed.
            try
            {
               instance.Initialize();
            }
            catch (Exception)
            { }
            DontDestroyOnLoad(singleton);

            MPHelper.DebugLog("[Singleton] An instance of " + typeof(UDPAndroid) +
                " has been created with DontDestroyOnLoad.");
        }

        return instance;
    }

    public void sendRequest(JSONObject theLine)
	{
		// With no internet the request is dropped and the connection is torn down, including any
		// queued buffers.
		if (!SYSAZAClientUtil.checkInternetAvail())
		{
			this.disconnectServer();
			return;
		}

		lock(_locker)
        {
			JSONObject rep = new JSONObject(JSONObject.Type.ARRAY);
			rep.Add(theLine);

			// The text sent has the shape {"req":[theLine]}.
			JSONObject json = new JSONObject (
			                           JSONObject.Type.OBJECT);
			json.AddField("req", rep);
			
			string sendData = json.ToString ();

            MPHelper.DebugLog("===>[UDPClient]Send data:" + sendData);


			byte[] buf = SYSAZAClientUtil.packRequest(sendData);
			this.StartSendToServer(buf);
		}
    }

    public virtual void checkConnection()
    {
        switch (mStatus)
        {
            case StateNetwork.CONNECTED:
                break;

            default:
                return;
        }
    }

    public virtual void StartReceiveData()
    {

    }

    public virtual void HandleSocketReceiveData(IAsyncResult ar)
    {

    }

    protected void processResponse(byte[] data)
    {
        if (data == null || data.Length <= 2)
        {
            return;
        }
        // The header is a two-byte length that counts itself. With packLen 10 the body is the 8
        // bytes at data[2..9], and any bytes past packLen are ignored.
        byte[] rawHeader = new byte[2];
        rawHeader[0] = data [0];
        rawHeader [1] = data [1];
        int packLen = SYSAZAClientUtil.byteArrayToShort(rawHeader);
        if (packLen < 2 || packLen > data.Length)
        {
            return;
        }
        //lay phan body
        byte[] byBody = null;
        byte[] decompressedBytes = null;
        try{
            byBody = new byte[packLen - 2];
            Buffer.BlockCopy(data, 2, byBody, 0, byBody.Length);
            decompressedBytes = SYSAZAClientUtil.GzipDecompress(byBody);
            pasterDataResponse(Encoding.UTF8.GetString(decompressedBytes));
        }finally{
            SYSAZAClientUtil.ClearBytesArrays(data);
            SYSAZAClientUtil.ClearBytesArrays(byBody);
            SYSAZAClientUtil.ClearBytesArrays(decompressedBytes);
        }
        
        // A forced collection runs at most once every 10 seconds, and it is checked only after a
        // packet is handled.
        if ((DateTime.Now - mLast_GC_Collection).TotalSeconds >= 10d)
        {
            mLast_GC_Collection = DateTime.Now;
            System.GC.Collect();
        }
    }

    public void setLogged(bool flag)
    {
        mUserLogged = flag;
    }

    public virtual void pasterDataResponse(string response)
    {
    }

    public static bool applicationIsQuitting = false;
    public virtual void OnDestroy()
    {
        applicationIsQuitting = true;
    }
}
