/// <summary>
/// 非Mono数据管理器基类
/// </summary>
public abstract class DataMgrSingleton<T> where T : DataMgrSingleton<T>, new()
{
    private static T _inst;
    /// <summary>
    /// The first access creates the single instance and runs LoadConfig once; later reads return
    /// the same object.
    /// </summary>
    public static T Inst
    {
        get
        {
            if (_inst == null)
            {
                _inst = new T();
                _inst.LoadConfig();
            }
            return _inst;
        }
    }

    /// <summary>
    /// Reports whether an instance exists without creating or loading one.
    /// </summary>
    public static bool IsExist
    {
        get{return _inst != null;}
    }

    /// <summary>
    /// Creates the instance without loading it, so LoadConfig runs exactly once per call, through
    /// ReloadConfig.
    /// </summary>
    public static void ManualReload()
    {
        if(_inst == null)
        {
            _inst = new T();
        }
        // 如果_inst本来为null，会自动执行一次LoadConfig
        _inst.ReloadConfig();
    }

    public void ReloadConfig()
    {
        this.LoadConfig();
    }

    protected abstract void LoadConfig();

    protected DataMgrSingleton()
    {
    }
}
