/// <summary>
/// 非Mono单例基类
/// </summary>
public class Singleton<T> where T : class, new()
{
    private static T _inst;

    public static T inst
    {
        get
        {
            // The instance is created on the first read of inst and reused on every later read.
            if (_inst == null)
            {
                _inst = new T();
            }
            return _inst;
        }
    }
}
