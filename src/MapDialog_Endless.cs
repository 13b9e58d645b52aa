// 无尽模式建筑的弹出框
public class MapDialog_Endless : MapDialog_Common
{
}
