/// <summary>
/// 排行榜名字表: Assets/LeaderNames
/// </summary>
public class LeaderNamesFileAssetManager : FileAssetManager<LeaderNamesFileAssetManager>
{
    /// <summary>
    /// A fixed folder, unlike the per-language path used for language files.
    /// </summary>
    protected override string Folder { get { return "LeaderNames"; } }
}
