/// <summary>
/// Immutable pair of a level and an amount: the constructor alone sets both, and Level and Amount
/// read them back.
/// </summary>
public class NPCWaveItem
{
    int level;
    int amount;

    public NPCWaveItem(int level, int amount)
    {
        this.level = level;
        this.amount = amount;
    }

    public int Level
    {
        get { return level; }
    }

    public int Amount
    {
        get { return amount; }
    }

    public override string ToString()
    {
        return string.Format("[NPCWaveItem: level={0}, amount={1}]", this.level, this.amount);
    }
}
