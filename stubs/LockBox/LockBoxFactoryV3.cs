// Stand-in for LockBoxFactoryV3, the licence/telemetry server's wire codec, which is not available.
// Plain reversible encoding: UTF-8 text <-> Base64. It hides nothing and decodes no hidden strings.
using System;
using System.Text;

namespace talnenia.EntitlementDefinitions
{
    public static class LockBoxFactoryV3
    {
        public static string EncodeString(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }

        public static string DecodeString(string text)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(text));
        }
    }
}
