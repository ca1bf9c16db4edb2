/*
 * Symmetric encryption of byte arrays with the framework's AES. When clearSource is true the input
 * buffer is zeroed once it has been read; Decrypt gives null for bytes it cannot decrypt.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace ALVEVAN.Helper
{
    public static class EncryptHelper
    {
        private static readonly byte[] Key = Encoding.ASCII.GetBytes("ALVEVAN.MP.PackageHandler.Key.32");
        private static readonly byte[] IV = Encoding.ASCII.GetBytes("ALVEVAN.MP.IV.16");

        public static byte[] Encrypt(byte[] data, bool clearSource)
        {
            return Transform(data, clearSource, true);
        }

        public static byte[] Decrypt(byte[] data, bool clearSource)
        {
            try
            {
                return Transform(data, clearSource, false);
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static byte[] Transform(byte[] data, bool clearSource, bool encrypt)
        {
            using (Aes aes = Aes.Create())
            using (ICryptoTransform transform = encrypt ? aes.CreateEncryptor(Key, IV) : aes.CreateDecryptor(Key, IV))
            {
                byte[] result = transform.TransformFinalBlock(data, 0, data.Length);
                CompressHelper.ClearIf(data, clearSource);
                return result;
            }
        }
    }
}
