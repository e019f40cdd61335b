/*
 * Static helpers for a TCP client: big-endian integer packing, framing a string as a 2-byte length
 * prefix plus UTF-8 bytes, gzip compression, host resolution, blocking send and receive loops with
 * a millisecond timeout, a reachability check and SHA-1 hex hashing. The helpers keep no state of
 * their own. packRequest builds outgoing frames with shortToByteArray, and byteArrayToShort reads
 * that header back in ReceiveData and in the connection classes.
 */
using System;
using System.Net.Sockets;
using System.Net;
using System.IO;
using System.Text;
using System.Threading;
using System.Security.Cryptography;
using UnityEngine;
using Unity.IO.Compression;

class SYSAZAClientUtil
{
    public static void ClearBytesArrays(byte[] data)
    {
        if (data == null)
            return;

        Array.Clear(data, 0, data.Length);
        data = null;
    }

    /// <summary>
    /// Big-endian, most significant byte first, so 0x01020304 gives {1, 2, 3, 4}.
    /// </summary>
    public static byte[] intToByteArray(int value)
    {
        return new byte[] {
			(byte) (value >> 24),
			(byte) (value >> 16),
			(byte) (value >> 8), 
			(byte) value };
    }

    /// <summary>
    /// Only the low 16 bits are kept, so 300 gives {0x01, 0x2C} and 65536 gives {0, 0}.
    /// </summary>
    public static byte[] shortToByteArray(int value)
    {
        return new byte[] {
			(byte) ((value >> 8) & 0xFF),  
			(byte) (value & 0xFF)};
    }

    /// <summary>
    /// Inverse of intToByteArray and needs at least 4 bytes; b[0] is not masked, so a first byte of
    /// 0x80 or above makes the result negative.
    /// </summary>
    public static int byteArrayToInt(byte[] b)
    {
        return (b[0] << 24) + ((b[1] & 0xFF) << 16) + ((b[2] & 0xFF) << 8) + (b[3] & 0xFF);
    }

    /// <summary>
    /// Reads the first two bytes as an unsigned big-endian value in 0..65535, so {0x01, 0x2C} gives
    /// 300.
    /// </summary>
    public static int byteArrayToShort(byte[] b)
    {
        return ((b[0] & 0xFF) << 8) + (b[1] & 0xFF);
    }

    /// <summary>
    /// Frame layout is a 2-byte length of the UTF-8 bytes followed by those bytes, so "hi" gives
    /// {0, 2, 0x68, 0x69}; the length counts bytes, not characters.
    /// </summary>
    public static byte[] packRequest(String data)
    {
        using (MemoryStream writer = new MemoryStream())
        {
            byte[] arr = Encoding.UTF8.GetBytes(data);
            int dataLength = arr.Length;
            writer.Write(shortToByteArray(dataLength), 0, 2);
            writer.Write(arr, 0, dataLength);

            byte[] response = writer.ToArray();
            // The temporary encoded copy is zeroed once its bytes are in the stream; the returned
            // array is a separate copy made by ToArray.
            ClearBytesArrays(arr);
            return response;
        }
    }

    public static byte[] GzipCompress(byte[] raw)
    {
        using (MemoryStream memory = new MemoryStream())
        {
            // leaveOpen is true so the MemoryStream outlives the gzip stream, whose disposal at
            // the end of this using statement writes the final block and trailer before ToArray
            // reads the result.
            using (GZipStream gz = new GZipStream(memory, CompressionMode.Compress, true))
                gz.Write(raw, 0, raw.Length);

            return memory.ToArray();
        }
    }


    public static byte[] GzipDecompress(byte[] gzip)
    {
        using (GZipStream stream = new GZipStream(new MemoryStream(gzip), CompressionMode.Decompress))
        {
            const int size = 4096;
            byte[] buffer = new byte[size];
            using (MemoryStream memory = new MemoryStream())
            {
                int count = 0;
                // Reads in 4096-byte chunks until Read returns 0, so output of any length is
                // collected.
                do
                {
                    count = stream.Read(buffer, 0, size);
                    if (count > 0)
                        memory.Write(buffer, 0, count);
                }
                while (count > 0);
                return memory.ToArray();
            }
        }
    }

    public static IPEndPoint GetIPEndPointFromHostName(string hostName, int port, bool throwIfMoreThanOneIP)
    {
        IPAddress[] addresses = Dns.GetHostAddresses(hostName);
        if (addresses.Length == 0)
        {
            throw new ArgumentException(
                "Unable to retrieve address from specified host name.",
                "hostName"
            );
        }
        else if (throwIfMoreThanOneIP && addresses.Length > 1)
        {
            throw new ArgumentException(
                "There is more that one IP address to the specified host.",
                "hostName"
            );
        }
        // When several addresses resolve and throwIfMoreThanOneIP is false, the first one returned
        // by DNS is used.
        return new IPEndPoint(addresses[0], port); // Port gets validated here.

    }

    public static void SendData(Socket socket, byte[] buffer, int offset, int size, int timeout)
    {
        // timeout is in milliseconds against Environment.TickCount and is checked before each
        // Send, so a call already in progress is not cut short.
        int startTickCount = Environment.TickCount;
        int sent = 0;  // how many bytes is already sent
        do
        {
            if (Environment.TickCount > startTickCount + timeout)
            {
                throw new Exception("Timeout.");
            }
            try
            {
                // Send may accept fewer bytes than asked, so the loop resumes at offset + sent
                // until size bytes are out.
                sent += socket.Send(buffer, offset + sent, size - sent, SocketFlags.None);
            }
            catch (SocketException ex)
            {
                // These codes mean the socket cannot take data right now; after a 30 ms pause the
                // loop retries, still bounded by the timeout.
                if (ex.SocketErrorCode == SocketError.WouldBlock ||
                    ex.SocketErrorCode == SocketError.IOPending ||
                    ex.SocketErrorCode == SocketError.NoBufferSpaceAvailable)
                {
                    // socket buffer is probably full, wait and try again
                    Thread.Sleep(30);
                }
                else
                    throw ex;  // any serious error occurr
            }
        } while (sent < size);
    }

    public static int ReceiveData(Socket socket, byte[] buffer, int offset, int size, int timeout)
    {
        int startTickCount = Environment.TickCount;
        int received = 0;  // how many bytes is already received
        bool sizeCheck = true;
        do
        {
            if (Environment.TickCount > startTickCount + timeout)
            {
                throw new Exception("Timeout.");
            }
            try
            {
                received += socket.Receive(buffer, offset + received, size - received, SocketFlags.None);
                if (sizeCheck)
                {
                    // Fewer than 2 bytes means the length header is incomplete, and 0 is returned.
                    if (received < 2)
                        return 0;

                    if (received >= 2)
                    {
                        // size becomes the big-endian header at buffer[0..1] plus 2, so a header
                        // of {0, 5} makes the loop wait for 7 bytes in all.
                        size = byteArrayToShort(new byte[] { buffer[0], buffer[1] }) + 2;
                    }
                    sizeCheck = true;
                }
            }
            catch (SocketException ex)
            {
                if (ex.SocketErrorCode == SocketError.WouldBlock ||
                    ex.SocketErrorCode == SocketError.IOPending ||
                    ex.SocketErrorCode == SocketError.NoBufferSpaceAvailable)
                {
                    // socket buffer is probably full, wait and try again
                    Thread.Sleep(30);
                }
                else
                    throw ex;  // any serious error occurr
            }
        } while (received < size);

        return received;
    }

    public static bool checkInternetAvail()
    {
        NetworkReachability iRet = Application.internetReachability;
        // Carrier data and local-network reachability both count as available; NotReachable and
        // any other value give false.
        switch (iRet)
        {
            case NetworkReachability.NotReachable:
                return false;
            case NetworkReachability.ReachableViaCarrierDataNetwork:
                return true;
            case NetworkReachability.ReachableViaLocalAreaNetwork:
                return true;
            default:
                return false;
        }
    }

    public static string HashSHA1(string input)
    {
        using (SHA1Managed sha = new SHA1Managed())
        {
            //get byte from input string
            byte[] InputBytes = Encoding.UTF8.GetBytes(input);

            //Generate the hash
            byte[] HashedBytes = sha.ComputeHash(InputBytes);

            //Convert to hash byte to string
            StringBuilder stringBuilder = new StringBuilder(HashedBytes.Length * 2);
            foreach (byte b in HashedBytes)
            {
                // "x2" writes each byte as two lowercase hex digits, so the 20-byte SHA-1 digest
                // becomes a 40-character string.
                stringBuilder.Append(b.ToString("x2"));
            }

            return stringBuilder.ToString();
        }
    }
}
