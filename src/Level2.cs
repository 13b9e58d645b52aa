using UnityEngine;

// 机库场景: 场景载入时即显示主界面, 以收到机库展示的第一架飞机
public class Level2 : MonoBehaviour
{
    void Awake()
    {
        MonoSingleton<PageController>.inst.ShowBasePage("MainPage");
    }
}
