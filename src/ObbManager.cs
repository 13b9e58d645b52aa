// OBB 扩展包: 此平台没有 OBB, 资源总是就绪
public static class ObbManager
{
    public static bool ObbLoaded { get { return true; } }
}
