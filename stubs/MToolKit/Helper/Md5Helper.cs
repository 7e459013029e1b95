// Stand-in for the maker's MToolKit.Helper.Md5Helper: a deterministic, reversible encryption (AES, key from an MD5 digest) for saved passwords.
using System;
using System.Security.Cryptography;
using System.Text;

namespace MToolKit.Helper
{
    public static class Md5Helper
    {
        private static readonly byte[] Key = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes("MToolKit.Md5Helper"));

        public static string Md5Encrypt(string plain)
        {
            using (var aes = Create())
            {
                var bytes = Encoding.UTF8.GetBytes(plain ?? "");
                return Convert.ToBase64String(aes.CreateEncryptor().TransformFinalBlock(bytes, 0, bytes.Length));
            }
        }

        /// <summary>Gives "" for a value that Md5Encrypt did not make.</summary>
        public static string Md5Decrypt(string cipher)
        {
            try
            {
                using (var aes = Create())
                {
                    var bytes = Convert.FromBase64String(cipher ?? "");
                    return Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(bytes, 0, bytes.Length));
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        private static Aes Create()
        {
            var aes = Aes.Create();
            aes.Key = Key;
            aes.IV = new byte[16];
            return aes;
        }
    }
}
