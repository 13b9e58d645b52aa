/*
 * Static helpers. The two keys are read from GameConfigManager's loaded config on every call.
 * GetDllMD5 reads the whole file of the assembly that contains this class and returns its MD5 as
 * lowercase hex.
 */
using System;
using System.IO;
using System.Security.Cryptography;

// 原生平台工具: 计费与签名公钥取自 GameConfig; 游戏程序集的 MD5 现算, 交服务器校验
public static class PlatformToolsBinding
{
    public static string GetGoogleKey()
    {
        return MonoSingleton<GameConfigManager>.inst.Config.googleKey;
    }

    public static string GetPublicKey()
    {
        return MonoSingleton<GameConfigManager>.inst.Config.publicKey;
    }

    public static string GetDllMD5()
    {
        return Convert.ToHexStringLower(MD5.HashData(File.ReadAllBytes(typeof(PlatformToolsBinding).Assembly.Location)));
    }
}
