/*
 * Converts a MessagePack to transport bytes and back. ToBytes serializes to JSON, encodes it as
 * UTF-8, GZip-compresses it and then encrypts it, and FromBytes undoes these steps in reverse
 * order. The two methods must stay mirror images: changing the order or options of one step on one
 * side leaves the other side unable to decode its output.
 */
using ALVEVAN.Helper;
using ALVEVAN.MP.Package;
using System;
using System.Runtime.CompilerServices;
using System.Text;

namespace ALVEVAN.MP.PackageHandler
{
    public static class MessageHandler
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] ToBytes(MessagePack pack)
        {
            if (pack == null)
            {
                throw new System.NullReferenceException("MessagePack is null");
            }
            //先压缩了在加密性能更好一些
            string str = JsonHelper.ConvertJsonToStr(pack);
            byte[] data = null;
            data = Encoding.UTF8.GetBytes(str);
            byte[] compressed = CompressHelper.GZipCompress(data, true);
            byte[] result = EncryptHelper.Encrypt(compressed, true);
            data = null;
            compressed = null;
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static MessagePack FromBytes(byte[] data)
        {
            // A null or zero-length buffer is rejected with an exception before any decryption is
            // tried.
            if (data == null||data.Length==0)
            {
                throw new System.NullReferenceException("Data is null");
            }
            //先解密后解压效率会更高一些
            byte[] decrypted = EncryptHelper.Decrypt(data, false);
            // When decryption returns null the method returns null instead of throwing, so callers
            // have to check the result.
            if (decrypted != null)
            {
                byte[] decompressed = CompressHelper.GZipDeCompress(decrypted, false);
                string str = Encoding.UTF8.GetString(decompressed);
                // The intermediate plaintext buffers are zeroed once the string has been built
                // from them.
                Array.Clear(decompressed, 0, decompressed.Length);
                Array.Clear(decrypted, 0, decrypted.Length);
                decompressed = null;
                decrypted = null;
                return JsonHelper.ConvertStrToJson<MessagePack>(str);
            }
            return null;
        }
    }
}
