/*
 * Loads the word list the first time Filter is called. After that, each listed word is matched
 * literally and case-insensitively, and each match is replaced by as many asterisks as the word
 * has characters.
 */
using System;
using System.Text.RegularExpressions;

// 敏感词过滤: FilterWords 词表 (每行一词) 中的词换成 *
public class SensitiveWordManager : MonoSingleton<SensitiveWordManager>
{
    string[] words;

    public string Filter(string text)
    {
        if (words == null)
        {
            string content = MonoSingleton<FilterWordsFileAssetManager>.inst.LoadText("FilterWords");
            // When no list text is available, the input comes back unchanged and loading is tried
            // again on the next call.
            if (content == null)
                return text;
            words = content.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }
        foreach (string word in words)
            text = Regex.Replace(text, Regex.Escape(word), new string('*', word.Length), RegexOptions.IgnoreCase);
        return text;
    }

    public override void Release()
    {
    }
}
