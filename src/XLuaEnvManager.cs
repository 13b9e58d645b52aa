using UnityEngine;
using System.Collections;
using XLua;
using CYBEVIO;


public class XLuaEnvManager : MonoBehaviour
{
    private static LuaEnv luaEnv;

    private static XLuaEnvManager _inst = null;
    /// <summary>
    /// Reuses any instance already in the scene and creates a GameObject only when none exists.
    /// Awake then keeps it across scene loads.
    /// </summary>
    public static XLuaEnvManager Inst
    {
        get
        {
            if (_inst == null)
            {
                _inst = Object.FindObjectOfType(typeof(XLuaEnvManager)) as XLuaEnvManager;
                if (_inst == null)
                {
                    _inst = new GameObject("XLuaEnvManager").AddComponent<XLuaEnvManager>();
                    if (_inst == null)
                    {
                        Debug.LogError("Problem during the creation of XLuaEnvManager");
                    }
                }
            }
            return _inst;
        }
    }

    public static bool Exist()
    {
        return _inst != null;
    }

    public static LuaEnv LuaEnvInst
    {
        get
        {
            if (luaEnv == null)
            {
                luaEnv = new LuaEnv();
                luaEnv.AddLoader(CustomLuaLoader);// custem loader
            }
            return luaEnv;
        }
    }

    /// <summary>
    /// Drops only the static reference. The next LuaEnvInst access builds a new environment and
    /// registers the loader again.
    /// </summary>
    public static void ReleaseLueEnv()
    {
        luaEnv = null;
    }

    //自定义加载工具
    private static byte[] CustomLuaLoader(ref string fileName)
    {
        //加载外部更新的资源
        if (ConfigDataHelper.IsFileExist(fileName))
        {
            // Lookup order is the externally updated file, then Resources/<name>, then
            // Resources/xlua/<name>. Returning null means this loader has no such file.
            return ConfigDataHelper.ReadBytes(fileName);
        }

        var a = Resources.Load<TextAsset>(fileName);
        if (a != null)
        {
            return a.bytes;
        }

        else
        {
            a = Resources.Load<TextAsset>("xlua/" + fileName);
            if (a != null)
            {
                return a.bytes;
            }
        }

        Debug.LogError("文件不存在!");
        return null;
    }


    #region magic function 文件加载  更新 等 可以封装自己需要的功能，方便调用


    void Awake()
    {
        // The first instance stays registered. A later one does not replace _inst but is still
        // kept across scene loads.
        if (_inst == null)
            _inst = this;
        DontDestroyOnLoad(gameObject);
    }


    void Update()
    {
        // Also creates the Lua environment on the first frame if nothing has accessed it yet.
        LuaEnvInst.Tick();
    }

    void OnDestroy()
    {
        // Clearing the static makes Exist() return false and lets Inst find or create a new
        // instance.
        _inst = null;
    }

    #endregion
    public void YieldAndCallback(object to_yield, System.Action callback)
    {
        StartCoroutine(CoBody(to_yield, callback));
    }

    IEnumerator CoBody(object to_yield, System.Action callback)
    {
        // An IEnumerator runs as a nested coroutine and is waited on. Any other value, including
        // null, is yielded to Unity as is. callback runs only after that wait.
        if (to_yield is IEnumerator)
        {
            yield return StartCoroutine((IEnumerator)to_yield);
        }
        else
        {
            yield return to_yield;
        }
        callback();
    }
}
