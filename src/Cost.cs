/*
 * Pairs a cost type with an amount, and SetValue can change both after construction. Cost.None is
 * one shared instance with type none and int.MaxValue as its amount, while the parameterless
 * constructor gives type none and 0.
 */
using UnityEngine;

public class Cost
{
    public static readonly Cost None = new Cost(CostType.none, int.MaxValue);

    CostType costType;
    int costValue;

    public Cost(CostType costType, int costValue)
    {
        this.costType = costType;
        this.costValue = costValue;
    }

    public Cost()
    {
        this.costType = CostType.none;
        this.costValue = 0;
    }

    public CostType CostType
    {
        get { return costType; }
    }

    public int CostValue
    {
        get { return costValue; }
    }

    public void SetValue(CostType costType, int costValue)
    {
        this.costType = costType;
        this.costValue = costValue;
    }

	public override string ToString ()
	{
		return string.Format ("[Cost: costType={0}, costValue={1}]", this.costType, this.costValue);
	}
}
