// 日志开关(调试命令 ToggleLog), MyDebug.Debug 的普通日志和警告随之开关
public class LogManager : MonoSingleton<LogManager>
{
    /// <summary>
    /// Starts on. MyDebug.Debug reads it only once this singleton exists.
    /// </summary>
    public bool logOn = true;

    public void ToggleLog()
    {
        logOn = !logOn;
    }

    public override void Release()
    {
    }
}
