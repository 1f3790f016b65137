// Stand-in for the third-party helper EnCryptDecrypt.CryptorEngine, which no registry serves:
// TripleDES over the UTF-8 text, Base64 out. The key is a constant of this stand-in.
using System;
using System.Security.Cryptography;
using System.Text;

namespace EnCryptDecrypt
{
    public static class CryptorEngine
    {
        private const string KEY = "stand-in key of the stub";

        /// <summary>
        /// Encrypts the text; with useHashing the key is its MD5 hash.
        /// </summary>
        public static string Encrypt(string toEncrypt, bool useHashing)
        {
            byte[] data = Encoding.UTF8.GetBytes(toEncrypt);
            byte[] key = Encoding.UTF8.GetBytes(KEY);
            if (useHashing)
            {
                using (MD5 md5 = MD5.Create()) key = md5.ComputeHash(key);
            }
            using (TripleDES des = TripleDES.Create())
            {
                des.Key = key;
                des.Mode = CipherMode.ECB;
                des.Padding = PaddingMode.PKCS7;
                using (ICryptoTransform t = des.CreateEncryptor())
                    return Convert.ToBase64String(t.TransformFinalBlock(data, 0, data.Length));
            }
        }
    }
}
