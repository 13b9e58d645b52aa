/*
 * Plain holder of four integer stats, with a ToString that prints each one as name=value on a
 * single bracketed line.
 */
using MiniJSON;
/// <summary>
/// 小气球参数
/// </summary>
public class BalloonBombAttr
{
    public int level;
    public int armor;
    public int damage;
    public int gold;

    public override string ToString()
    {
        return string.Format("[BalloonBombAttr: level={0}, armor={1}, damage={2}, gold={3}]", level, armor, damage, gold);
    }
}
