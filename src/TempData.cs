/*
 * Stores values by key, and a later Put replaces an earlier value. Get returns null for a missing
 * key, so callers must cast the result and handle null.
 */
using System.Collections.Generic;

// 界面之间传递的临时数据, 跨场景保留
public class TempData : MonoSingleton<TempData>
{
    private readonly Dictionary<string, object> values = new Dictionary<string, object>();

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void Put(string key, object value)
    {
        values[key] = value;
    }

    public object Get(string key)
    {
        object value;
        values.TryGetValue(key, out value);
        return value;
    }

    public override void Release()
    {
    }
}
