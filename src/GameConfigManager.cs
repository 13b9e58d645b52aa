/*
 * Config calls Resources.Load for the GameConfig asset on every access; IsChinaRegion reads that
 * asset's chinaChannel flag.
 */
using UnityEngine;

// 游戏配置管理: Resources 中的 GameConfig; 国内渠道的包连国内服
public class GameConfigManager : MonoSingleton<GameConfigManager>
{
    public GameConfig Config
    {
        get { return Resources.Load("ScriptableObjects/GameConfig/GameConfig", typeof(GameConfig)) as GameConfig; }
    }

    public bool IsChinaRegion
    {
        get { return Config.chinaChannel; }
    }

    public override void Release()
    {
    }
}
