/// <summary>
/// Duel level config row read by DuelDataMgr: NPC plane and level, time, experience, gold.
/// </summary>
public class DuelData
{
	public string NpcPlane;
	public int NpcLev;
	public float GameTime;
	public int Exp;
	public int Gold;
}
