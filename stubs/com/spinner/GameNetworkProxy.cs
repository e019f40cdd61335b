// Stand-in for the native network plugin: not the plugin itself. It connects by TCP, writes what it
// is given, and sends each reply frame (a 2-byte length that counts itself, then gzip), un-gzipped,
// to the listener through UnityPlayer.UnitySendMessage.
using System;
using System.IO;
using System.IO.Compression;
using System.Net.Sockets;
using System.Threading;
using com.unity3d.player;

namespace com.spinner
{
    public class GameNetworkProxy
    {
        private static GameNetworkProxy proxy;
        private string listenerName;
        private TcpClient client;

        public static GameNetworkProxy instance()
        {
            if (proxy == null) proxy = new GameNetworkProxy();
            return proxy;
        }

        public void setContext(object activity)
        {
        }

        public void setListenerName(string name)
        {
            listenerName = name;
        }

        public void onConnectServer(string host, int port)
        {
            var connection = new TcpClient(host, port) { NoDelay = true };
            client = connection;
            new Thread(() => Read(connection)) { IsBackground = true }.Start();
            UnityPlayer.UnitySendMessage(listenerName, "OnConnectedSuccess", "");
        }

        public void sendData(byte[] data)
        {
            client.GetStream().Write(data, 0, data.Length);
        }

        public void DisconnectServer()
        {
            if (client != null) client.Close();
            client = null;
            UnityPlayer.UnitySendMessage(listenerName, "OnDisconnectServer", "");
        }

        private void Read(TcpClient connection)
        {
            try
            {
                var reader = new BinaryReader(connection.GetStream());
                byte[] header;
                while ((header = reader.ReadBytes(2)).Length == 2)
                {
                    byte[] body = reader.ReadBytes(((header[0] << 8) | header[1]) - 2);
                    using (var text = new StreamReader(new GZipStream(new MemoryStream(body), CompressionMode.Decompress)))
                    {
                        UnityPlayer.UnitySendMessage(listenerName, "OnReceiveData", text.ReadToEnd());
                    }
                }
            }
            catch (Exception)
            {
                // The connection was closed.
            }
        }
    }
}
