/*
 * Gives the file asset manager a folder named after the current language, so its path follows each
 * change of LanguageManager.Language.
 */
using System.Collections;

/// <summary>
/// 当前语言的语言文件: Assets/Language/&lt;语言&gt;
/// </summary>
public class LanguageFileAssetManager : FileAssetManager<LanguageFileAssetManager>
{
    protected override string Folder { get { return "Language/" + MonoBehaviourSingleton<LanguageManager>.inst.Language; } }

    public IEnumerator LoadFromCacheOrDownload(string language, string fileName, string url, string sha1)
    {
        return LoadFromCacheOrDownload(fileName, url, sha1);
    }
}
