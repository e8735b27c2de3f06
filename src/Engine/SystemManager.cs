using System.Security.Cryptography;
using System.Text;

namespace Engine
{
    public class SystemManager
    {
        /// <summary>
        /// The MD5 digest of the UTF-8 text, as lowercase hex.
        /// </summary>
        public static string EncryptByMD5(string str)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(str));
                StringBuilder hex = new StringBuilder();
                foreach (byte b in hash)
                {
                    hex.Append(b.ToString("x2"));
                }
                return hex.ToString();
            }
        }

        /// <summary>
        /// The text in the GBK code page, as the server's records hold names.
        /// </summary>
        public static byte[] StringToGBKArray(string str)
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            return Encoding.GetEncoding("GBK").GetBytes(str);
        }

        /// <summary>
        /// The high byte of a short that packs two sizes, e.g. 0x0308 gives 3.
        /// </summary>
        public static int ReturnFrontValueInShort(short value)
        {
            return (value >> 8) & 0xFF;
        }

        /// <summary>
        /// The low byte of a short that packs two sizes, e.g. 0x0308 gives 8.
        /// </summary>
        public static int ReturnBackValueInShort(short value)
        {
            return value & 0xFF;
        }
    }
}
