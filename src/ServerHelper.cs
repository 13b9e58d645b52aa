// 服务器相关的辅助 (热更新配置中列出)
public class ServerHelper
{
}
