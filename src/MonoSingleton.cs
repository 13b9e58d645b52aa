/*
 * inst caches the first instance found in the scene, or else creates a GameObject named after the
 * type and adds the component to it. Exist checks only the cache, so it is false before inst is
 * first read. Unity's null check also makes it false again once the cached object is destroyed.
 */
using UnityEngine;

/// <summary>
/// Mono单例基类: 场景中没有时自动创建所在的GameObject
/// </summary>
public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    private static T _inst;

    public static T inst
    {
        get
        {
            if (_inst == null)
            {
                _inst = FindObjectOfType<T>();
                if (_inst == null)
                {
                    _inst = new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }
            return _inst;
        }
    }

    public static bool Exist()
    {
        return _inst != null;
    }

    public abstract void Release();
}
