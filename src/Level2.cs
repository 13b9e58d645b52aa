/*
 * Awake picks the base page before the first frame: MapUIPage if the game-scope flag
 * DirectEnterMapUI read by PopBool is true, otherwise MainPage. Start then plays menu music.
 */
using UnityEngine;

// 机库场景: 场景载入时即显示主界面, 以收到机库展示的第一架飞机; 非 PVP 的战斗打完后回到地图; 播放主菜单音乐
public class Level2 : MonoBehaviour
{
    void Awake()
    {
        MonoSingleton<PageController>.inst.ShowBasePage(SGData.PopBool("DirectEnterMapUI", false, SGData.DataScope.Game) ? "MapUIPage" : "MainPage");
    }

    void Start()
    {
        MonoSingleton<BGMController>.inst.PlayMainMenuMusic();
    }
}
