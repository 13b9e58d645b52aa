/// <summary>
/// Holds the costs of one equipment row keyed by code and level: buy price, reclaim, install,
/// uninstall and strengthen costs, plus a strengthen duration.
/// </summary>
public class EquipmentSynthesizeItem
{
	public string equipment;
	public Cost price = new Cost();
	public Cost reclaim = new Cost();
	public Cost install = new Cost();
	public Cost uninstall = new Cost();
	public Cost strengthen = new Cost();
	public int sustain;

	public override string ToString ()
	{
		return string.Format ("[EquipmentSynthesizeItem: equipment={0}, price={1}, reclaim={2}, install={3}, uninstall={4}, strengthen={5}, sustain={6}]", this.equipment, this.price, this.reclaim, this.install, this.uninstall, this.strengthen, sustain);
	}
}
