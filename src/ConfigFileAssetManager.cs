/// <summary>
/// 配置文件: Assets/ConfigFile
/// </summary>
public class ConfigFileAssetManager : FileAssetManager<ConfigFileAssetManager>
{
    protected override string Folder { get { return "ConfigFile"; } }
}
