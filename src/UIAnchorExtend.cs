// UIAnchor 的扩展, 相机和容器由 BottomBar 统一设置
public class UIAnchorExtend : UIAnchor
{
}
