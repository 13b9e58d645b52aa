/*
 * Input first passes a sensitive-word check that must leave it unchanged. It is then copied
 * character by character, and only kept characters count toward maxLength.
 */
using System.Text;

// 玩家输入过滤: 含敏感词的输入整个作废; 去掉界面无法显示的字符(表情等)和控制字符, 可去掉换行, 截到最大长度
public static class InputFilter
{
    public static string Filter(string text, int maxLength, bool ignoreEnter)
    {
        if (text == null || MonoSingleton<SensitiveWordManager>.inst.Filter(text) != text)
        {
            return string.Empty;
        }
        StringBuilder sb = new StringBuilder();
        foreach (char c in text)
        {
            if (sb.Length >= maxLength)
            {
                break;
            }
            // Surrogates are dropped singly, so both halves of an emoji pair vanish. With
            // ignoreEnter set to true, "a\nb" becomes "ab".
            if (char.IsSurrogate(c) || (char.IsControl(c) && (ignoreEnter || c != '\n')))
            {
                continue;
            }
            sb.Append(c);
        }
        return sb.ToString();
    }
}
