using System.Security.Cryptography;
using System.Text;

namespace Fentetix
{
    public static class Encryption
    {
        /// <summary>
        /// The SHA-256 digest of the UTF-8 bytes of the (already salted) input, as lowercase hex.
        /// </summary>
        public static string GenerateSHA256HashFromSalt(string saltedInput)
        {
            using (SHA256 sha = SHA256.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(saltedInput));
                StringBuilder hex = new StringBuilder(hash.Length * 2);
                foreach (byte b in hash)
                {
                    hex.Append(b.ToString("x2"));
                }
                return hex.ToString();
            }
        }
    }
}
