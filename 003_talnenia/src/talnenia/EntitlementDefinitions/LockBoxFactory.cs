using System;
using System.Security.Cryptography;
using System.Text;

namespace talnenia.EntitlementDefinitions
{
    /// <summary>
    /// Password-based AES encryption of text; the result is Base64. The key and IV are derived from
    /// the password alone, so the same input always gives the same output.
    /// </summary>
    public class LockBoxFactory
    {
        public static string EncryptStringToString(string plain, string password)
        {
            using (var derive = new Rfc2898DeriveBytes(password, new byte[8], 1000))
            using (var aes = Aes.Create())
            {
                aes.Key = derive.GetBytes(32);
                aes.IV = derive.GetBytes(16);
                using (var encryptor = aes.CreateEncryptor())
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(plain);
                    return Convert.ToBase64String(encryptor.TransformFinalBlock(bytes, 0, bytes.Length));
                }
            }
        }
    }
}
