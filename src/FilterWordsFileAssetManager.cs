/// <summary>
/// 敏感词表: Assets/FilterWords
/// </summary>
public class FilterWordsFileAssetManager : FileAssetManager<FilterWordsFileAssetManager>
{
    protected override string Folder { get { return "FilterWords"; } }
}
