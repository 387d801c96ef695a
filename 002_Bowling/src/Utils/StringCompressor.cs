/*
 * Round-trips strings through compressed bytes: DecompressString reads back what CompressString
 * wrote, and both work entirely in memory streams.
 */
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Utils
{
    /// <summary>
    /// Text payloads go over the wire as GZip-compressed UTF-8.
    /// </summary>
    public static class StringCompressor
    {
        public static byte[] CompressString(string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            using (MemoryStream output = new MemoryStream())
            {
                using (GZipStream zip = new GZipStream(output, CompressionLevel.Optimal))
                {
                    zip.Write(bytes, 0, bytes.Length);
                }
                // The bytes are read only after the inner using has disposed the GZipStream, which
                // writes its last block and footer. ToArray still works on the MemoryStream after
                // that.
                return output.ToArray();
            }
        }

        public static string DecompressString(byte[] compressed)
        {
            using (GZipStream zip = new GZipStream(new MemoryStream(compressed), CompressionMode.Decompress))
            using (MemoryStream output = new MemoryStream())
            {
                zip.CopyTo(output);
                return Encoding.UTF8.GetString(output.ToArray());
            }
        }
    }
}
