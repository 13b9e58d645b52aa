/*
 * Parses hex colour text into a Color32, with alpha defaulting to opaque.
 */
using System.Globalization;
using UnityEngine;

// 样式工具: 颜色串 "RRGGBB" 或 "RRGGBBAA"(可带#)
public static class StyleUtils
{
    public static Color32 ParseColor(string text)
    {
        text = text.TrimStart('#');
        uint v = uint.Parse(text, NumberStyles.HexNumber);
        if (text.Length <= 6)
        {
            // Six or fewer digits get ff appended as alpha: "FF8000" becomes 0xFF8000FF, which
            // gives r=255, g=128, b=0, a=255.
            v = (v << 8) | 0xff;
        }
        return new Color32((byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v);
    }
}
