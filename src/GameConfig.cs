/*
 * ScriptableObject holding settings that other managers read. CurrentConfig returns the first
 * PlatformConfig whose platform matches currentPlatform.
 */
using System.Collections.Generic;
using UnityEngine;

// 游戏配置 (Resources/ScriptableObjects/GameConfig): 各平台版本与服务器地址, 通信加密, 渠道, 客服与平台密钥
public class GameConfig : ScriptableObject
{
    public bool encrypt;
    public string privateKey;
    public Platform currentPlatform;
    public List<PlatformConfig> platformConfigs = new List<PlatformConfig>();
    public string customerServiceUrl;
    public string channelId;
    public string channelName;
    public bool chinaChannel;
    public string googleKey;
    public string publicKey;

    public PlatformConfig CurrentConfig
    {
        get { return platformConfigs.Find(c => c.platform == currentPlatform); }
    }

    public string CustomerService_url(string name)
    {
        // customerServiceUrl is a format string with name filling {0}; a malformed pattern throws
        // FormatException.
        return string.Format(customerServiceUrl, name);
    }
}
