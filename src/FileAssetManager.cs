/*
 * Generic base for singletons that read files from one folder under Application.dataPath, each
 * subclass naming only the folder. Text is read through TextFileHelper; bytes are that text
 * re-encoded as UTF-8, or null when the text is null.
 */
using System.Collections;
using System.Text;
using UnityEngine;

/// <summary>
/// 资源包文件管理器基类: 资源包即 Assets 下的本地目录 (不下载), 文件名可省略扩展名
/// </summary>
public abstract class FileAssetManager<T> : MonoSingleton<T> where T : FileAssetManager<T>
{
    protected abstract string Folder { get; }

    string PathOf(string fileName)
    {
        // Example: Folder ConfigFile and name x give dataPath + "/ConfigFile/x".
        return Application.dataPath + "/" + Folder + "/" + fileName;
    }

    public string LoadText(string fileName)
    {
        return TextFileHelper.ReadTextFromFileIgnoreSuffix(PathOf(fileName));
    }

    public byte[] LoadBytes(string fileName)
    {
        string text = LoadText(fileName);
        return text == null ? null : Encoding.UTF8.GetBytes(text);
    }

    public bool IsFileExist(string fileName)
    {
        return TextFileHelper.IsFileExistIgnoreSuffix(PathOf(fileName));
    }

    /// <summary>
    /// 本地目录即最新的资源包: 无需下载
    /// </summary>
    public IEnumerator LoadFromCacheOrDownload(string fileName, string url, string sha1)
    {
        yield break;
    }

    public override void Release()
    {
    }
}
