using System;
using System.IO;
using System.Security.Cryptography;

namespace STDHash
{
    public static class STDHashingControl
    {
        /// <summary>
        /// The file's hash as lower-case hex, with the algorithm named as HashAlgorithm.Create
        /// knows it ("SHA1", "SHA256", "MD5").
        /// </summary>
        public static String HashOfFile(String path, String algorithm)
        {
            using (HashAlgorithm hash = HashAlgorithm.Create(algorithm))
            using (FileStream stream = File.OpenRead(path))
            {
                return BitConverter.ToString(hash.ComputeHash(stream)).Replace("-", "").ToLowerInvariant();
            }
        }
    }
}
