// UIGrid 的扩展, 排列同 UIGrid
public class UIGridExtend : UIGrid
{
}
