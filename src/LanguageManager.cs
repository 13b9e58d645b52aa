/*
 * Loads key=value texts lazily on the first GetValue and caches them. ChangeLanguage stores the
 * new choice and drops the cache. The next lookup then reloads through LanguageFileAssetManager,
 * whose folder reads Language. When the file or the key is missing, the key itself is returned.
 */
using System.Collections.Generic;
using UnityEngine;

// 多语言: 当前语言的 Language 文件 (每行 key=value, 值中 \n 为换行), 所选语言存于 PlayerPrefs
public class LanguageManager : MonoBehaviourSingleton<LanguageManager>
{
    const string FileName = "Language";

    public readonly Dictionary<SupportedLanguage, string> languageSorted = new Dictionary<SupportedLanguage, string>
    {
        { SupportedLanguage.English, "English" },
        { SupportedLanguage.Simplified_Chinese, "简体中文" },
    };

    Dictionary<string, string> texts;

    public SupportedLanguage Language { get; private set; }

    public override void Init()
    {
        DontDestroyOnLoad(gameObject);
        // Reads the saved enum as an int and defaults to English when nothing is saved.
        Language = (SupportedLanguage)PlayerPrefs.GetInt("Language", (int)SupportedLanguage.English);
    }

    public void ChangeLanguage(SupportedLanguage language)
    {
        Language = language;
        PlayerPrefs.SetInt("Language", (int)language);
        texts = null;
    }

    public string GetValue(string key, params object[] args)
    {
        if (texts == null)
            Load();
        string value;
        // If the file could not be read, texts stays null, so every call retries Load and returns
        // the key.
        if (texts == null || !texts.TryGetValue(key, out value))
            return key;
        // Values are treated as format strings only when args are given: "Lv {0}" with 5 gives "Lv
        // 5". Without args, braces stay literal.
        return args.Length == 0 ? value : string.Format(value, args);
    }

    void Load()
    {
        string content = MonoSingleton<LanguageFileAssetManager>.inst.LoadText(FileName);
        if (content == null)
            return;
        texts = new Dictionary<string, string>();
        foreach (string line in content.Split('\n'))
        {
            int i = line.IndexOf('=');
            // The test i > 0 skips lines without '=' and lines with an empty key. A later
            // duplicate key overwrites an earlier one. Only the first '=' splits the line, so a
            // value may itself contain '='.
            if (i > 0)
                texts[line.Substring(0, i).Trim()] = line.Substring(i + 1).TrimEnd('\r').Replace("\\n", "\n");
        }
    }
}
