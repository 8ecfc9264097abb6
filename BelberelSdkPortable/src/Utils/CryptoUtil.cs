/*
 * SHA-1 of a text (UTF-8) as lowercase hex, used for the CAP signatures.
 */
using System.Security.Cryptography;
using System.Text;

namespace Belberel.Sdk.Portable.Utils
{
    public static class CryptoUtil
    {
        public static string GetSha1(string text)
        {
            using (var sha1 = SHA1.Create())
            {
                var hash = sha1.ComputeHash(Encoding.UTF8.GetBytes(text ?? string.Empty));
                var builder = new StringBuilder(hash.Length * 2);
                foreach (var b in hash)
                {
                    builder.Append(b.ToString("x2"));
                }

                return builder.ToString();
            }
        }
    }
}
