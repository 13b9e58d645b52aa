// 渠道: 渠道号、名称与是否国内渠道, 取自 GameConfig
public class ChannelManager : MonoBehaviourSingleton<ChannelManager>
{
    /// <summary>
    /// Each getter goes through GameConfigManager.Config, which calls Resources.Load on every
    /// access; nothing is cached here.
    /// </summary>
    public string GetChannelId()
    {
        return MonoSingleton<GameConfigManager>.inst.Config.channelId;
    }

    public string GetChannelName()
    {
        return MonoSingleton<GameConfigManager>.inst.Config.channelName;
    }

    public bool IsChinaChannel()
    {
        return MonoSingleton<GameConfigManager>.inst.Config.chinaChannel;
    }
}
