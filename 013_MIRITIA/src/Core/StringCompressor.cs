/*
 * Converts text to and from a compact Base64 form. The UTF-8 bytes are GZip-compressed and
 * prefixed with their uncompressed length as a 4-byte integer in BitConverter's native byte order.
 * DecompressString reads that prefix to size its output buffer and then inflates the remaining
 * bytes. The two methods only work as a pair, because the prefix is not part of the GZip format.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace MIRITIA.Core
{
    public static class StringCompressor
    {
        /// <summary>
        /// Compresses the string.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns></returns>
        public static string CompressString(string text)
        {
            byte[] buffer = Encoding.UTF8.GetBytes(text);
            var memoryStream = new MemoryStream();
            // leaveOpen is true, so disposing the GZip stream flushes the last compressed block
            // without closing memoryStream, which is read afterwards.
            using (var gZipStream = new GZipStream(memoryStream, CompressionMode.Compress, true))
            {
                gZipStream.Write(buffer, 0, buffer.Length);
            }

            memoryStream.Position = 0;

            var compressedData = new byte[memoryStream.Length];
            memoryStream.Read(compressedData, 0, compressedData.Length);

            var gZipBuffer = new byte[compressedData.Length + 4];
            Buffer.BlockCopy(compressedData, 0, gZipBuffer, 4, compressedData.Length);
            // The prefix counts UTF-8 bytes, not characters, so "é" records 2.
            Buffer.BlockCopy(BitConverter.GetBytes(buffer.Length), 0, gZipBuffer, 0, 4);
            return Convert.ToBase64String(gZipBuffer);
        }

        /// <summary>
        /// Decompresses the string.
        /// </summary>
        /// <param name="compressedText">The compressed text.</param>
        /// <returns></returns>
        public static string DecompressString(string compressedText)
        {
            string uncompressedString = "";
            // An empty input returns an empty string without any decoding.
            if (compressedText.Length > 0)
            {
                byte[] gZipBuffer = Convert.FromBase64String(compressedText);
                using (var memoryStream = new MemoryStream())
                {
                    // The length prefix sizes the output buffer exactly, and the UTF-8 decode
                    // below converts the whole buffer.
                    int dataLength = BitConverter.ToInt32(gZipBuffer, 0);
                    memoryStream.Write(gZipBuffer, 4, gZipBuffer.Length - 4);

                    var buffer = new byte[dataLength];

                    memoryStream.Position = 0;
                    using (var gZipStream = new GZipStream(memoryStream, CompressionMode.Decompress))
                    {
                        // Reads until the buffer is full, as a single Read may return fewer bytes.
                        gZipStream.ReadAtLeast(buffer, buffer.Length, false);
                    }

                    uncompressedString = Encoding.UTF8.GetString(buffer);
                }
            }
            return uncompressedString;
        }

    }
}
