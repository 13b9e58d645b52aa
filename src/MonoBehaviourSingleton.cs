// Mono单例基类(同 MonoSingleton): Awake 时 Init, 销毁时 Release
public abstract class MonoBehaviourSingleton<T> : MonoSingleton<T> where T : MonoBehaviourSingleton<T>
{
    void Awake()
    {
        Init();
    }

    void OnDestroy()
    {
        Release();
    }

    public virtual void Init()
    {
    }

    public override void Release()
    {
    }
}
