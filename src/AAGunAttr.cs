/*
 * Plain holder for eleven level-keyed gun stats, with a ToString that prints every field as
 * name=value inside one bracketed line for logging.
 */
using MiniJSON;

/// <summary>
/// AA炮参数
/// </summary>
public class AAGunAttr
{
    public int level;
    public int hp;
    public float damage;
    public float hotThreshold;
    public float fireRange;
    public float frequency;
    public float speed;
    public float precision;
    public float minInterval;
    public float maxInterval;
    public int gold;

    /// <summary>
    /// Fields appear in declaration order, so a new field needs both a placeholder and an argument
    /// added here.
    /// </summary>
    public override string ToString()
    {
        return string.Format("[AAGunAttr: level={0}, hp={1}, damage={2}, hotThreshold={3}, fireRange={4}, frequency={5}, speed={6}, precision={7}, minInterval={8}, maxInterval={9}, gold={10}]", level, hp, damage, hotThreshold, fireRange, frequency, speed, precision, minInterval, maxInterval, gold);
    }
}
