/*
 * MD5 digest of the text's UTF-8 bytes, returned as 32 lowercase hex characters.
 */
using System.Security.Cryptography;
using System.Text;

// 摘要工具
public static class EncryptionUtils
{
    public static string Md5Sum(string text)
    {
        using (MD5 md5 = MD5.Create())
        {
            StringBuilder sb = new StringBuilder();
            foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(text)))
            {
                // x2 pads each byte to two digits; for example, 10 becomes 0a.
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
        }
    }
}
