// 单例界面基类: inst 为最近一次显示的实例
public abstract class BaseSingletonPage<T> : BasePage where T : BaseSingletonPage<T>
{
    private static T _inst;

    public static T inst
    {
        get
        {
            if (_inst == null)
            {
                // Until a page has been brought in, this falls back to searching the scene.
                _inst = FindObjectOfType<T>();
            }
            return _inst;
        }
    }

    public override void OnBringIn(PageData data)
    {
        // The most recently brought-in instance becomes inst.
        _inst = (T)this;
        base.OnBringIn(data);
    }
}
