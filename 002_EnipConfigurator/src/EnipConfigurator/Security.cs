/*
 * Checks a password against two stored MD5 digests and, on a match, records the login and write
 * permissions in static fields. Authorize hashes the password's code page 1251 bytes and compares
 * the digest with both stored digests in one pass. A match with the second digest grants remote
 * writing, and a match with either grants local writing. The public properties return constant
 * values.
 */
using System.Security.Cryptography;
using System.Text;

namespace EnipConfigurator
{
    public static class Security
    {
        private static MD5 md5 = MD5.Create();

        private static byte[] localHash = new byte[] { 224, 203, 240, 230, 45, 3, 121, 111, 49, 218, 71, 9, 150, 130, 183, 43  };
        private static byte[] remoteHash = new byte[] { 111, 27, 41, 186, 163, 154, 146, 194, 95, 79, 246, 121, 71, 204, 202, 254 };
        

        private static bool canWriteLocal = false;
        private static bool canWriteRemote = false;
        private static string user;

        public static string User { get { return "Неизвестен (незащищенная версия программы)"; } }
        public static bool CanWriteLocal { get { return true; ; } }
        public static bool CanWriteRemote { get { return true; } }

        public static void Authorize(string login, string password)
        {
            byte[] passwordHash = md5.ComputeHash(Encoding.GetEncoding(1251).GetBytes(password));
            bool nonzero = true;
            bool local = true;
            bool remote = true;
            // Stops at the first byte that differs from both stored digests; local and remote each
            // stay true only while every byte so far matched. Example: byte 0 matching only the
            // first digest sets remote false while local stays true and the loop goes on.
            for (int i = 0; nonzero && i < passwordHash.Length && i < localHash.Length; i++)
            {
                local = local && passwordHash[i] == localHash[i];
                remote = remote && passwordHash[i] == remoteHash[i];
                nonzero = local || remote;
            }
            if (nonzero)
            {
                password = null;
                user = login;
                // nonzero is true here only if one digest matched in full, so the second password
                // also grants local writing.
                canWriteLocal = nonzero;
                canWriteRemote = remote;
            }
        }
    }
}
