/*
 * Compares the loaded scene's name with fixed strings. The level 2 check matches "Level2_3D" only.
 */
using UnityEngine;

// 当前所在场景
public static class LevelManager
{
    public static bool IsInLevel0() { return Application.loadedLevelName == "Level0"; }
    public static bool IsInLevel2() { return Application.loadedLevelName == "Level2_3D"; }
    public static bool IsInLevel3() { return Application.loadedLevelName == "Level3"; }
    public static bool IsInLevel4() { return Application.loadedLevelName == "Level4"; }
}
