// Stand-in for the outside LicenseManager licensing library, which can't be had here: a keyed
// one-way hash of the licensee text. Nothing in the project makes or holds a code that passes it.
using System;
using System.Security.Cryptography;
using System.Text;

namespace LicenseManager
{
    public static class Regcode
    {
        /// <summary>
        /// Returns the HMAC-SHA256 of text, keyed by the other three arguments, as 64 hex digits.
        /// </summary>
        public static string HashEncode(string text, string key, string version, int length)
        {
            using (HMACSHA256 hmac = new HMACSHA256(Encoding.UTF8.GetBytes(key + "|" + version + "|" + length)))
            {
                return BitConverter.ToString(hmac.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", "");
            }
        }
    }
}
