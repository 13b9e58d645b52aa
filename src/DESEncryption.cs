/*
 * Symmetric DES helpers: Encrypt turns UTF-8 text into Base64 ciphertext and Decrypt reverses it.
 * Both go through Transform, which uses the same key-derived bytes for every call.
 */
using System;
using System.Security.Cryptography;
using System.Text;

// DES(CBC, PKCS7)加解密: 密钥和IV取私钥的前8个字节; 字符串以Base64传输
public static class DESEncryption
{
    public static string Encrypt(string text, string key)
    {
        return Convert.ToBase64String(Transform(Encoding.UTF8.GetBytes(text), key, true));
    }

    public static string Decrypt(string text, string key)
    {
        return Encoding.UTF8.GetString(Decrypt(Convert.FromBase64String(text), key));
    }

    public static byte[] Decrypt(byte[] data, string key)
    {
        return Transform(data, key, false);
    }

    static byte[] Transform(byte[] data, string key, bool encrypt)
    {
        byte[] keyBytes = new byte[8];
        byte[] source = Encoding.UTF8.GetBytes(key);
        // Keys shorter than 8 UTF-8 bytes are zero-padded and longer ones are cut off, so keys
        // that share their first 8 bytes behave the same.
        Array.Copy(source, keyBytes, Math.Min(source.Length, 8));
        using (DES des = DES.Create())
        using (ICryptoTransform transform = encrypt ? des.CreateEncryptor(keyBytes, keyBytes) : des.CreateDecryptor(keyBytes, keyBytes))
        {
            return transform.TransformFinalBlock(data, 0, data.Length);
        }
    }
}
