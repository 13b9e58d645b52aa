// 单个平台的配置: 版本号与服务器地址
public class PlatformConfig
{
    public Platform platform;
    public string version;
    /// <summary>
    /// Kept apart from version, so the text shown can differ from it.
    /// </summary>
    public string displayVersion;
    public string URL;
}
