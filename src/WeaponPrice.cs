/// <summary>
/// One weapon's price: its cost, the amount per purchase and a free flag.
/// </summary>
public class WeaponPrice
{
	public Cost Cost;
	public int Amount;
	public bool IsFree;
}
