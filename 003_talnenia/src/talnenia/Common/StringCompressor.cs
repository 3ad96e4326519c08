using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace talnenia.Common
{
    /// <summary>
    /// GZip compression of UTF-8 text; the string forms are Base64 of the compressed bytes.
    /// </summary>
    public static class StringCompressor
    {
        public static string Compress(string text)
        {
            return Convert.ToBase64String(CompressToByteArray(text));
        }

        public static string Decompress(string compressedText)
        {
            // Text that is not valid Base64 throws FormatException here, before any decompression.
            return DecompressByteArray(Convert.FromBase64String(compressedText));
        }

        public static byte[] CompressToByteArray(string text)
        {
            using (var output = new MemoryStream())
            {
                // The gzip stream must be disposed before ToArray, or its trailer is not written
                // and the bytes will not decompress.
                using (var gzip = new GZipStream(output, CompressionMode.Compress))
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(text);
                    gzip.Write(bytes, 0, bytes.Length);
                }
                // Disposing the GZipStream also closed output; MemoryStream.ToArray still works on
                // a closed stream.
                return output.ToArray();
            }
        }

        public static string DecompressByteArray(byte[] data)
        {
            using (var input = new MemoryStream(data))
            using (var gzip = new GZipStream(input, CompressionMode.Decompress))
            using (var reader = new StreamReader(gzip, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
