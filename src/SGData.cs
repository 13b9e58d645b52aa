/**
 * 数据临时交换类，用于游戏期间各个场景间传数据/方法用
 * 
 *方法 Put() 放数据 （同key会被覆盖）
 *方法 Pop() 取数据 （取完后即移除数据，只能用一次）
 *方法 Get() 取数据 （多次获取）
 *方法 HasKey() 查询是否有数据
 *方法 GetXXX() 取指定数据类型数据 
 *  (如果取值为空，或者类型转换失败返回类型初始值如false,0,0.0f,null...)
 *
 *注意：尽量避免使用 s1用完 s2直接重用的方式，单次使用建议全部用Pop方法
 *      如果真有重用情况 请关闭sg再打开
**/

using System.Collections.Generic;

/// <summary>
/// 各类数据临时交换场景
/// </summary>
public class SGData : MonoSingleton<SGData>
{
    /// <summary>
    /// Scene selects the per-instance dictionary; Game selects the static one shared for the whole
    /// process.
    /// </summary>
    public enum DataScope { Scene, Game };

    /// <summary>
    /// 场景内数据
    /// 数据在加载场景时销毁
    /// </summary>
    private Dictionary<string, object> sceneScopeDataDic = new Dictionary<string, object>();

    /// <summary>
    /// 游戏内数据
    /// 数据会在程序结束时自动销毁
    /// </summary>
    private static Dictionary<string, object> gameScopeDataDic = new Dictionary<string, object>();

    #region 工具方法
    /// <summary>
    /// A null value removes the key instead of storing null, so Put(key, null) deletes and null is
    /// never a stored value. An existing key is overwritten.
    /// </summary>
    private static void PutVal(Dictionary<string, object> dic, string key, object value)
    {
        if (value == null)
        {
            if (dic.ContainsKey(key))
            {
                dic.Remove(key);
            }
        }
        else
        {
            dic[key] = value;
        }
    }

    /// <summary>
    /// Because null is never stored, a null result means the key is absent.
    /// </summary>
    private static object GetVal(Dictionary<string, object> dic, string key)
    {
        if (dic.ContainsKey(key))
        {
            return dic[key];
        }
        return null;
    }

    /// <summary>
    /// Reads and removes in one step, so a second Pop of the same key returns null.
    /// </summary>
    private static object PopVal(Dictionary<string, object> dic, string key)
    {
        if (dic.ContainsKey(key))
        {
            object result = dic[key];
            dic.Remove(key);
            return result;
        }
        return null;
    }

    private static Dictionary<string, object> GetDataDic(DataScope scope)
    {
        if (scope == DataScope.Scene)
        {
            // Scene scope goes through the singleton instance. After Release this dictionary is
            // null: Put, Get and Pop on Scene scope then throw, while HasKey returns false.
            return inst.sceneScopeDataDic;
        }
        else
        {
            return gameScopeDataDic;
        }
    }
    #endregion

    #region API
    /// <summary>
    /// The key must not be null, since dictionary lookups throw on a null key.
    /// </summary>
    public static void Put(string key, object value, DataScope scope = DataScope.Scene)
    {
        PutVal(GetDataDic(scope), key, value);
    }

    public static object Get(string key, DataScope scope = DataScope.Scene)
    {
        return GetVal(GetDataDic(scope), key);
    }

    public static object Pop(string key, DataScope scope = DataScope.Scene)
    {
        return PopVal(GetDataDic(scope), key);
    }

    public static bool HasKey(string key, DataScope scope = DataScope.Scene)
    {
        // Null or empty keys report false instead of throwing from ContainsKey.
        if (string.IsNullOrEmpty(key)) return false;

        Dictionary<string, object> dic = GetDataDic(scope);
        if (dic == null) return false;

        return dic.ContainsKey(key);
    }

    public static bool GetBool(string key, bool defaultValue = false, DataScope scope = DataScope.Scene)
    {
        return Cast2Bool(Get(key, scope), defaultValue);
    }

    public static int GetInt(string key, int defaultValue = 0, DataScope scope = DataScope.Scene)
    {
        return Cast2Int(Get(key, scope), defaultValue);
    }

    public static float GetFloat(string key, float defaultValue = 0, DataScope scope = DataScope.Scene)
    {
        return Cast2Float(Get(key, scope), defaultValue);
    }

    public static string GetString(string key, string defaultValue = null, DataScope scope = DataScope.Scene)
    {
        return Cast2String(Get(key, scope), defaultValue);
    }

    /// <summary>
    /// The value is removed even when it is not a bool, so a type mismatch returns the default and
    /// loses the stored value.
    /// </summary>
    public static bool PopBool(string key, bool defaultValue = false, DataScope scope = DataScope.Scene)
    {
        return Cast2Bool(Pop(key, scope), defaultValue);
    }

    public static int PopInt(string key, int defaultValue = 0, DataScope scope = DataScope.Scene)
    {
        return Cast2Int(Pop(key, scope), defaultValue);
    }

    public static float PopFloat(string key, float defaultValue = 0, DataScope scope = DataScope.Scene)
    {
        return Cast2Float(Pop(key, scope), defaultValue);
    }

    public static string PopString(string key, string defaultValue = null, DataScope scope = DataScope.Scene)
    {
        return Cast2String(Pop(key, scope), defaultValue);
    }

    private static bool Cast2Bool(object val, bool defaultValue = false)
    {
        if (val != null && val is bool)
            return (bool)val;
        return defaultValue;
    }

    /// <summary>
    /// Only an exact boxed int matches, with no conversion, so a stored long 3 or float 3f returns
    /// the default.
    /// </summary>
    private static int Cast2Int(object val, int defaultValue = 0)
    {
        if (val != null && val is int)
            return (int)val;
        return defaultValue;
    }

    private static float Cast2Float(object val, float defaultValue = 0)
    {
        // Likewise, a stored int 1 read as float returns the default, not 1.0.
        if (val != null && val is float)
            return (float)val;
        return defaultValue;
    }

    private static string Cast2String(object val, string defaultValue = null)
    {
        if (val != null && val is string)
            return (string)val;
        return defaultValue;
    }

    public override void Release()
    {
        // Only the scene dictionary is dropped; game-scope data stays in the static dictionary.
        sceneScopeDataDic = null;
    }
    #endregion
}
