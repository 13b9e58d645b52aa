/*
 * Static Regex instances, created once and reused. The Spoiler, Wing and Tail patterns test name
 * prefixes with an optional underscore, so "Wing_Q" and "WingQ" both match WingQRegex.
 */
using System.Text.RegularExpressions;

// 共用的正则: 飞机型号后缀, 舵面节点名, 礼包码, 手机号
public static class RegexPools
{
    /// <summary>
    /// Matches an underscore and one capital letter at the very end, as in a name ending in "_B".
    /// </summary>
    public static readonly Regex planeCodeRegex = new Regex("_[A-Z]$");
    /// <summary>
    /// Also matches the names that SpoilerLRegex and SpoilerRRegex match, such as "Spoiler_L".
    /// </summary>
    public static readonly Regex SpoilerRegex = new Regex("^Spoiler");
    public static readonly Regex SpoilerLRegex = new Regex("^Spoiler_?L");
    public static readonly Regex SpoilerRRegex = new Regex("^Spoiler_?R");
    public static readonly Regex WingQRegex = new Regex("^Wing_?Q");
    public static readonly Regex WingMRegex = new Regex("^Wing_?M");
    public static readonly Regex TailHRegex = new Regex("^Tail_?H");
    public static readonly Regex TailVRegex = new Regex("^Tail_?V");
    /// <summary>
    /// Accepts 6 to 20 ASCII letters or digits. .NET's $ also accepts a single trailing newline.
    /// </summary>
    public static readonly Regex giftCodeRegex = new Regex("^[A-Za-z0-9]{6,20}$");
    /// <summary>
    /// Eleven digits: a leading 1, then a digit from 3 to 9, then nine more.
    /// </summary>
    public static readonly Regex phoneNumberRegex = new Regex("^1[3-9][0-9]{9}$");
}
