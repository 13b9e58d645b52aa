using System.Collections.Generic;

// Boss 关卡: 第 n 波 (从 1 起) 存于下标 n-1, 最后一波出 Boss
public class BossWaveData
{
	public List<NPCWaveItem> waves = new List<NPCWaveItem>();
	public int BossPlaneID;
	public int BossExp;
	public int BossGold;

	public int MaxWave
	{
		get { return waves.Count; }
	}

	public NPCWaveItem GetNPCWaveItem(int wave)
	{
		return waves[wave - 1];
	}
}
