/*
 * Static helpers that turn config text and deserialized JSON dictionaries into typed values. The
 * list parsers split a string on a separator and parse each piece. ParseCostList skips bad entries
 * after ParseCost logs them, while the int, float and cost-type list parsers let parse exceptions
 * propagate. The TryGet methods read one key from a Dictionary<string, object>, falling back to a
 * default when the key is absent and, for numbers, when conversion fails. ParseVector3 and
 * ParseVector2 accept text with or without surrounding parentheses, and log and return zero on any
 * error.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using MyDebug;
using Debug = MyDebug.Debug;
using UnityEngine;

/// <summary>
/// 配表的解析
/// 数据转换的处理
/// </summary>
public class DataUtil
{
    #region  解析list数据
    /// <summary>
    /// 解析消耗列表
    /// </summary>
    /// <param name="split1">消耗之间的分隔符</param>
    /// <param name="split2">名字和数值直接的分隔符</param>
    public static List<Cost> ParseCostList(string str, char split1 = ',', char split2 = '|')
    {
        // Null or empty input yields an empty list rather than throwing. E.g. "a|100,b|5" yields
        // two costs when a and b are CostType names, compared case-insensitively; any malformed
        // piece is logged and left out.
        List<Cost> costs = new List<Cost>();
        if (string.IsNullOrEmpty(str))
        {
            return costs;
        }
        string[] strArr = str.Split(split1);
        for (int i = 0; i < strArr.Length; i++)
        {
            Cost cost = ParseCost(strArr[i], split2);
            if (cost != Cost.None)
            {
                costs.Add(cost);
            }
        }
        return costs;
    }

    /// <summary>
    /// 解析消耗
    /// </summary>
    public static Cost ParseCost(string str, char split = '|')
    {
        try
        {
            // Only the first two pieces are used. A missing value, an unknown type name or a null
            // str throws inside the try and becomes Cost.None.
            string[] strArr = str.Split(split);
            CostType type = (CostType)Enum.Parse(typeof(CostType), strArr[0], true);
            int value = int.Parse(strArr[1]);
            return new Cost(type, value);
        }
        catch (Exception e)
        {
            Debug.LogError("数据:" + str + " 格式错误,需要处理." + e);
            return Cost.None;
        }

    }

    /// <summary>
    /// 将字符串解析成int数组
    /// </summary>
    public static List<int> ParseIntList(string str, char split = '|')
    {
        List<int> ids = new List<int>();
        // There is no empty check: an empty string splits into one empty piece and int.Parse
        // throws, as it does for any non-integer piece.
        string[] strArr = str.Split(split);
        for (int i = 0; i < strArr.Length; i++)
        {
            int id = int.Parse(strArr[i]);
            ids.Add(id);
        }
        return ids;
    }

    /// <summary>
    /// 将字符串解析成float数组
    /// </summary>
    public static List<float> ParseFloatList(string str, char split = '|')
    {
        List<float> values = new List<float>();
        string[] strArr = str.Split(split);
        for (int i = 0; i < strArr.Length; i++)
        {
            // Invariant culture makes '.' the decimal point on every device locale, so "1.5|2"
            // gives 1.5 and 2.
            float val = float.Parse(strArr[i], CultureInfo.InvariantCulture);
            values.Add(val);
        }
        return values;
    }

    /// <summary>
    /// 将字符串解析成string数组
    /// </summary>
    public static List<string> ParseStringList(string str, char split = ',')
    {
        List<string> names = new List<string>();
        // Empty pieces are kept, so "a,,b" gives three entries with an empty middle one.
        string[] strArr = str.Split(split);
        for (int i = 0; i < strArr.Length; i++)
        {
            names.Add(strArr[i]);
        }
        return names;
    }

    /// <summary>
    /// 解析消耗类型
    /// </summary>
    public static CostType ParseCostType(string strVal)
    {
        // Matching ignores case; an unknown name throws rather than returning CostType.none.
        return (CostType)Enum.Parse(typeof(CostType), strVal, true);
    }

    /// <summary>
    /// 解析消耗类型列表
    /// </summary>
    public static List<CostType> ParseCostTypeList(string str, char split = '|')
    {
        List<CostType> types = new List<CostType>();
        string[] strArr = str.Split(split);
        for (int i = 0; i < strArr.Length; i++)
        {
            types.Add(ParseCostType(strArr[i]));
        }
        return types;
    }

    #endregion

    #region 从Dictionary 中获取数据
    /// <summary>
    /// 解析int
    /// </summary>
    public static int TryGetInt(Dictionary<string, object> dic, string key, int defaultVal = 0)
    {
        int val = defaultVal;
        if (dic.ContainsKey(key))
        {
            object objVal = dic[key];
            // A boxed int is unboxed directly. Any other type, such as a long or double, is
            // converted through its text.
            if (objVal is int)
            {
                // 本身就是int类型
                val = (int)objVal;
            }
            else if (int.TryParse(objVal.ToString(), out val) == false)
            {
                // TryParse leaves 0 in val on failure, so the default has to be restored here;
                // e.g. "abc" with default 5 returns 5.
                val = defaultVal;
            }
        }
        return val;
    }


    /// <summary>
    /// 获取数据
    /// </summary>
    public static float TryGetFloat(Dictionary<string, object> dic, string key, float defaultVal = 0)
    {
        float val = defaultVal;
        if (dic.ContainsKey(key))
        {
            object objVal = dic[key];
            // Non-float values are parsed from their text with the current culture, unlike
            // ParseFloat, which uses the invariant culture.
            if (objVal is float)
            {
                val = (float)objVal;
            }
            else if (float.TryParse(objVal.ToString(), out val) == false)
            {
                val = defaultVal;
            }
        }
        return val;
    }

    /// <summary>
    /// 获取数据
    /// </summary>
    public static double TryGetDouble(Dictionary<string, object> dic, string key, double defaultVal = 0)
    {
        double val = defaultVal;
        if (dic.ContainsKey(key))
        {
            object objVal = dic[key];
            if (objVal is double)
            {
                val = (double)objVal;
            }
            else if (double.TryParse(objVal.ToString(), out val) == false)
            {
                val = defaultVal;
            }
        }
        return val;
    }

    /// <summary>
    /// 获取数据
    /// </summary>
    public static string TryGetString(Dictionary<string, object> dic, string key, string defaultVal = "")
    {
        string val = defaultVal;
        if (dic.ContainsKey(key))
        {
            object objVal = dic[key];
            // Non-string values are converted with ToString, so a number 3 comes back as "3".
            if (objVal is string)
            {
                val = (string)objVal;
            }
            else
            {
                val = objVal.ToString();
            }
        }
        return val;
    }


    /// <summary>
    /// 获取数据
    /// </summary>
    public static Dictionary<string, object> TryGetDictionary(Dictionary<string, object> dic, string key)
    {
        Dictionary<string, object> val = null;
        // Unlike the other readers, this one accepts a null dic. It returns null when the key is
        // absent or the value is not a dictionary.
        if (dic != null && dic.ContainsKey(key))
        {
            val = dic[key] as Dictionary<string, object>;
        }
        return val;
    }

    /// <summary>
    /// 获取数据
    /// </summary>
    public static Vector3 TryGetVector3(Dictionary<string, object> dic, string key, Vector3 defaultVal)
    {
        if (dic.ContainsKey(key))
        {
            // A present but malformed value yields Vector3.zero from ParseVector3, not defaultVal.
            return ParseVector3(dic[key].ToString());
        }
        return defaultVal;
    }

    /// <summary>
    /// 获取数据
    /// </summary>
    public static Vector3 TryGetVector2(Dictionary<string, object> dic, string key, Vector2 defaultVal)
    {
        if (dic.ContainsKey(key))
        {
            // Here too, malformed text gives zero from ParseVector2 instead of the default.
            return ParseVector2(dic[key].ToString());
        }
        return defaultVal;
    }

    /// <summary>
    /// 获取数据
    /// </summary>
    public static Color TryGetColor(Dictionary<string, object> dic, string key, Color defaultVal)
    {
        Color val = defaultVal;
        if (dic.ContainsKey(key))
        {
            object objVal = dic[key];
            // Only a boxed Color is accepted. Text such as a color string is not parsed; the
            // mismatch is logged and the default is kept.
            if (objVal is Color)
            {
                val = (Color)objVal;
            }
            else
            {
                Debug.LogError("参数类不匹配");
            }
        }
        return val;
    }

    /// <summary>
    /// 将一个字符串转变为float类型。这里需要注意几点：
    /// 1、假如传入的字符串是小数，则原样返回；
    /// 2、假如传入的字符串是包含“%”的整数，则解析出"%"前面的数字，再除以100，这样返回的数字就是一个小数了；
    /// 3、如果传入的字符串是不包含"%"的整数则，则直接原样返回。
    /// </summary>
    public static float ParseFloat(string _value)
    {
        float result = 0;

        // Null or empty input returns 0. "50%" gives 0.5, and non-numeric text throws
        // FormatException, which is not caught here.
        if (!string.IsNullOrEmpty(_value))
        {
            if (_value.Contains("%"))
            {
                result = float.Parse(_value.Replace('%', '\0'), CultureInfo.InvariantCulture) / 100f;
            }
            else
            {
                result = float.Parse(_value, CultureInfo.InvariantCulture);
            }
        }
        return result;
    }

    /// <summary>
    /// 解析 消耗类型
    /// </summary>
    public static CostType TryGetCostType(Dictionary<string, object> dic, string key, CostType defaultVal = CostType.none)
    {
        CostType val = defaultVal;
        if (dic.ContainsKey(key))
        {
            object objVal = dic[key];
            // The default is used only when the key is absent; a present but unknown name throws
            // from ParseCostType.
            val = DataUtil.ParseCostType(objVal.ToString());
        }
        return val;
    }
    #endregion

    #region 解析字符串数据 未知类型


    /// <summary>
    /// 解析字符串  支持 （0,0.5,0.5） 或者 0,0.5,0.5
    /// </summary>
    public static Vector3 ParseVector3(string valStr)
    {
        try
        {
            // Only a leading '(' triggers trimming, which then strips parentheses from both ends.
            // An empty string throws on valStr[0] and is caught below, logging and returning zero.
            if (valStr[0] == '(')
            {
                valStr = valStr.Trim('(', ')');
            }
            string[] strArr = valStr.Split(',');
            // Components beyond the third are ignored; fewer than three throw and are caught.
            return new Vector3(float.Parse(strArr[0], CultureInfo.InvariantCulture), float.Parse(strArr[1], CultureInfo.InvariantCulture), float.Parse(strArr[2], CultureInfo.InvariantCulture));
        }
        catch
        {
            Debug.LogError("ParseVector3 error :" + valStr);
            return Vector3.zero;
        }
    }

    /// <summary>
    /// 解析字符串  支持 （0,0.5） 或者 0,0.5
    /// </summary>
    public static Vector2 ParseVector2(string valStr)
    {
        try
        {
            if (valStr[0] == '(')
            {
                valStr = valStr.Trim('(', ')');
            }
            // Only the first two components are used; e.g. "(0,0.5)" gives (0, 0.5).
            string[] strArr = valStr.Split(',');
            return new Vector3(float.Parse(strArr[0], CultureInfo.InvariantCulture), float.Parse(strArr[1], CultureInfo.InvariantCulture));
        }
        catch
        {
            Debug.LogError("ParseVector2 error :" + valStr);
            return Vector3.zero;
        }
    }
    #endregion
    /// <summary>
    /// 包装一个委托对象
    /// </summary>
    public static Action WrapLambdaAction(Action action)
    {
        // Returns the given delegate unchanged.
        return action;
    }

}
