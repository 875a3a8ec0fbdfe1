using System.Security.Cryptography;
using System.Text;

namespace TorveTor.Core.Common.Pay.CommonTool.Algorithms
{
    /// <summary>
    /// MD5 for the pay and POS-server signatures. The text signed there is lower-cased before
    /// hashing, and the digest is given as 32 lower-case hex characters of the UTF-8 bytes,
    /// unlike Md5Provider.GetMD5, which gives upper case.
    /// </summary>
    public static class MD5Helper
    {
        public static string ComputeMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(input ?? string.Empty));
                var sb = new StringBuilder(hash.Length * 2);
                foreach (var b in hash)
                {
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString();
            }
        }
    }
}
