// Stand-in for the game server: not the server itself. It listens by TCP, prints each request frame
// it reads (a 2-byte length that doesn't count itself, then {"req":[...]}) and answers each request
// with one reply frame (a 2-byte length that counts itself, then the gzip of
// {"res":[{"0":1,"9":<the request's mid>,"1":<the request>}]}).
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class GameServer
{
    private readonly TcpListener listener;

    public GameServer(string host, int port)
    {
        listener = new TcpListener(IPAddress.Parse(host), port);
        listener.Start();
        new Thread(Accept) { IsBackground = true }.Start();
    }

    public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

    private void Accept()
    {
        while (true)
        {
            TcpClient client = listener.AcceptTcpClient();
            new Thread(() => Serve(client)) { IsBackground = true }.Start();
        }
    }

    private static void Serve(TcpClient client)
    {
        try
        {
            NetworkStream stream = client.GetStream();
            var reader = new BinaryReader(stream);
            byte[] header;
            while ((header = reader.ReadBytes(2)).Length == 2)
            {
                string text = Encoding.UTF8.GetString(reader.ReadBytes((header[0] << 8) | header[1]));
                Console.WriteLine("server received: " + text);
                foreach (JToken request in JObject.Parse(text)["req"])
                {
                    var reply = new JObject { { "res", new JArray(new JObject { { "0", 1 }, { "9", request["0"] }, { "1", request } }) } };
                    byte[] frame = Frame(Encoding.UTF8.GetBytes(reply.ToString(Formatting.None)));
                    stream.Write(frame, 0, frame.Length);
                }
            }
        }
        catch (Exception)
        {
            // The client left, or sent what isn't a request.
        }
        client.Close();
    }

    private static byte[] Frame(byte[] text)
    {
        using (var memory = new MemoryStream())
        {
            memory.Write(new byte[2], 0, 2);
            using (var gzip = new GZipStream(memory, CompressionMode.Compress, true))
            {
                gzip.Write(text, 0, text.Length);
            }
            byte[] frame = memory.ToArray();
            frame[0] = (byte)(frame.Length >> 8);
            frame[1] = (byte)frame.Length;
            return frame;
        }
    }
}
