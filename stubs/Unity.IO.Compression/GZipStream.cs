// Replacement for the third-party Unity.IO.Compression library (no registry serves it), handed on to
// System.IO.Compression.
using System.IO;

namespace Unity.IO.Compression
{
    public enum CompressionMode
    {
        Decompress,
        Compress
    }

    public class GZipStream : System.IO.Compression.GZipStream
    {
        public GZipStream(Stream stream, CompressionMode mode) : base(stream, (System.IO.Compression.CompressionMode)mode)
        {
        }

        public GZipStream(Stream stream, CompressionMode mode, bool leaveOpen) : base(stream, (System.IO.Compression.CompressionMode)mode, leaveOpen)
        {
        }
    }
}
