/*
 * GZip compression of byte arrays. When clearSource is true the input buffer is zeroed once it
 * has been read.
 */
using System;
using System.IO;
using System.IO.Compression;

namespace ALVEVAN.Helper
{
    public static class CompressHelper
    {
        public static byte[] GZipCompress(byte[] data, bool clearSource)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                using (GZipStream gzip = new GZipStream(ms, CompressionMode.Compress))
                {
                    gzip.Write(data, 0, data.Length);
                }
                // The source is zeroed only after the GZip stream has been closed, so all of its
                // bytes are already compressed into ms.
                ClearIf(data, clearSource);
                // ToArray runs after the inner using has disposed the GZip stream, which writes
                // its last block and trailer into ms; read earlier, the output would be
                // incomplete.
                return ms.ToArray();
            }
        }

        public static byte[] GZipDeCompress(byte[] data, bool clearSource)
        {
            using (MemoryStream result = new MemoryStream())
            {
                // The GZip stream reads from its own MemoryStream over data, and data is zeroed
                // only after CopyTo has drained all of it.
                using (GZipStream gzip = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
                {
                    gzip.CopyTo(result);
                }
                ClearIf(data, clearSource);
                return result.ToArray();
            }
        }

        /// <summary>
        /// EncryptHelper calls this too; with clear false the array is left as it is.
        /// </summary>
        internal static void ClearIf(byte[] data, bool clear)
        {
            if (clear)
            {
                Array.Clear(data, 0, data.Length);
            }
        }
    }
}
