/*
 * A plain TCP client: setupSocket connects synchronously to the configured host and port, and
 * onSocket_Connected opens the stream and starts one background thread that calls StartReceiveData
 * every 40 ms. Each read completes in HandleSocketReceiveData on a thread-pool thread, which
 * appends bytes to receivedData and cuts them into length-prefixed frames for processResponse.
 * Sends write straight to the stream, or are queued and trigger setupSocket when no connection is
 * ready. mStream serves as the lock that keeps a write and the start of a read from overlapping,
 * and receivedData is its own lock, shared with disconnectServer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Sockets;
using UnityEngine;
using System.Threading;
using System.IO;

/// <summary>
/// Socket connection for mobile phone
/// </summary>
public class UDPUnity : UDPConnection
{

    /// <summary>
    /// Set in onSocket_Connected; every send and read goes through it, and it is also the lock
    /// object for both.
    /// </summary>
    protected NetworkStream mStream;
    private Thread SocketThread;
    /// <summary>
    /// Bytes received but not yet cut into whole frames; may hold a partial frame between reads.
    /// </summary>
    private List<byte> receivedData = new List<byte>();

    public UDPUnity()
    {
        
    }

    public override void disconnectServer()
    {
        base.disconnectServer();
        stopServer();
        // Clearing leftovers keeps a partial frame from the old connection from being joined with
        // bytes of a new one.
        lock (receivedData)
        {
            receivedData.Clear();
        }
    }
    public override IEnumerator setupSocket()
    {
        base.setupSocket();
        try
        {
            // A new TcpClient is made per attempt, and Connect blocks the main thread until it
            // succeeds or throws, since this coroutine runs it before its first yield.
            tcpClient = new TcpClient();
            tcpClient.NoDelay = true;
            // Socket timeouts are 100 ms here; the stream timeouts set in onSocket_Connected are
            // 200 ms.
            tcpClient.SendTimeout = 100;
            tcpClient.ReceiveTimeout = 100;
            tcpClient.Connect(GameManager.Config.GameConfigManager.Instance.Host, GameManager.Config.GameConfigManager.Instance.Port);
            onSocket_Connected();
        }
        catch (Exception e)
        {
            MPHelper.DebugLog("Socket error:" + e.Message);
            // On failure the client is closed and a code-99 reply goes through pasterDataResponse,
            // so listeners learn of it through the normal reply queue.
            tcpClient.Close();
            pasterDataResponse("{\"res\":[{\"0\":99, \"9\":0, \"2\":\"Kết nối với máy chủ bị lỗi, vui lòng đăng nhập lại để tiếp tục chơi.\", \"msg\":\"Kết nối với máy chủ bị lỗi, vui lòng đăng nhập lại để tiếp tục chơi.\"}]}");
        }
        yield return null;
    }
    public override void onSocket_Connected()
    {
        base.onSocket_Connected();
        // The stream exists only after Connect, so this override needs setupSocket to have
        // connected first.
        mStream = tcpClient.GetStream();
        mStream.ReadTimeout = 200;
        mStream.WriteTimeout = 200;
        // Only one polling thread runs; stopServer clears SocketThread so a later connection
        // starts a fresh one.
        if (SocketThread == null)
        {
            SocketThread = new Thread(new ThreadStart(networkCode));
            // Background, so the thread does not keep the process alive on exit.
            SocketThread.IsBackground = true;
            SocketThread.Start();            
        }
        
        if (queueData.Count > 0)
        {
            foreach (byte[] data in queueData)
            {
                StartSendToServer(data);
            }
            queueData.Clear();
        }
    }
    
    void networkCode()
    {
        // Ends when socketReady drops or the app quits, checked every 40 ms; StartReceiveData
        // returns at once while a read is still pending.
        while (socketReady && !applicationIsQuitting)
        {
            StartReceiveData();
            Thread.Sleep(40);
        }
        stopServer();
    }

    IEnumerator SendDataToServer(byte[] buff)
    {
        // Polls every 0.1 s until no read is pending before writing.
        while (isWaitingReviceData)
        {
            yield return new WaitForSeconds(0.1f);
        }
        try
        {
            mStream.Write(buff, 0, buff.Length);
            MPHelper.DebugLog("sendData success:");
        }
        catch (IOException ex)
        {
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

    public override void StartSendToServer(byte[] buff)
    {
        if (socketReady == false)
        {
            // List.Contains compares arrays by reference, so only the same array instance is
            // skipped.
            if (queueData.Contains(buff) == false)
            {
                queueData.Add(buff);
            }
            if (mIsSettingUpNetwork == false)
            {
                StartCoroutine(setupSocket());
            }
        }
        else
        {
            try
            {
                // The mStream lock keeps this write from interleaving with a BeginRead started by
                // the polling thread.
                lock (mStream)
                {
                    MPHelper.DebugLog("start sendData");
                    mStream.Write(buff, 0, buff.Length);
                    MPHelper.DebugLog("sendData success:");
                }
            }
            catch (IOException ex)
            {

                // An I/O failure closes the connection before reporting; other exceptions only
                // report and leave it open.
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

    public override void checkConnection()
    {
        base.checkConnection();
        bool connected = true;
        // Poll with SelectRead is true when data is waiting, the peer closed, or the connection
        // failed; the checks below tell these apart.
        if (tcpClient.Client.Poll(0, SelectMode.SelectRead))
        {
            if (!tcpClient.Connected)
            {
                connected = false;
            }
            else
            {
                byte[] buff = new byte[1];
                try
                {
                    // Peek leaves the byte in the socket so a pending reply is not consumed; a
                    // result of 0 means the peer closed.
                    if (tcpClient.Client.Receive(buff, SocketFlags.Peek) == 0)
                    {
                        connected = false;
                    }
                }
                catch
                {
                    connected = false;
                }
            }
        }
        if (!connected)
        {
            disconnectServer();
        }
    }

    public override void StartReceiveData()
    {
        if (!socketReady || tcpClient == null)
            return;
        try
        {

            // Only one read is outstanding at a time; the flag is cleared in
            // HandleSocketReceiveData or in the catch below.
            if (isWaitingReviceData)
            {
                return;
            }
            isWaitingReviceData = true;
            StateObject state = new StateObject();
            state.workSocket = tcpClient;
            lock (mStream)
            {
                // Reads at most one buffer; HandleSocketReceiveData joins and splits the frames.
                mStream.BeginRead(state.buffer, 0, StateObject.BUFFER_SIZE, new AsyncCallback(HandleSocketReceiveData), state);
            }
        }
        catch (System.Exception e)
        {
            MPHelper.DebugLog("StartReceiveData Error:" + e.Message);
            isWaitingReviceData = false;
        }
    }

    public override void HandleSocketReceiveData(IAsyncResult ar)
    {
        StateObject state = (StateObject)ar.AsyncState;
        TcpClient handler = state.workSocket;
        // Read data from the remote device.
        int bytesRead = handler.GetStream().EndRead(ar);
        // An empty read means the server closed the connection.
        if (bytesRead < 1)
        {
            // The flag is cleared so polling keeps issuing reads; no disconnect happens here.
            isWaitingReviceData = false;
            state = null;
            return;
        }
        // A frame may span reads and a read may hold several frames: the bytes are kept in order
        // and each whole frame is handled, the rest waits for the next read, which starts only
        // once these bytes are kept.
        lock (receivedData)
        {
            receivedData.AddRange(new ArraySegment<byte>(state.buffer, 0, bytesRead));
            isWaitingReviceData = false;
            while (receivedData.Count >= 2)
            {
                // A length under 2 is taken as the bare header, which processResponse drops.
                int packLen = Math.Max(2, SYSAZAClientUtil.byteArrayToShort(new byte[] { receivedData[0], receivedData[1] }));
                // The header value is the whole frame length including its 2 header bytes: with 00
                // 05 61 62 63 00 04 buffered, the first frame is 00 05 61 62 63 and 00 04 waits
                // for the next pass. Math.Max makes every pass remove at least 2 bytes, so the
                // loop always ends.
                if (packLen > receivedData.Count)
                {
                    break;
                }
                processResponse(receivedData.GetRange(0, packLen).ToArray());
                // Bytes are removed only after processResponse returns, under the lock, so frames
                // are handled in arrival order.
                receivedData.RemoveRange(0, packLen);
            }
        }
    }

    public override void stopServer()
    {
        if (SocketThread != null)
        {
            // Thread.Abort is called from the polling thread itself when its loop ends, and ends
            // that thread at once, so the field is cleared first.
            Thread thread = SocketThread;
            SocketThread = null;
            thread.Abort();
        }
    }
}
