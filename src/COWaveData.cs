/*
 * Holds a cannon-only mission's per-wave NPC lists and exp and gold rewards in three parallel
 * lists.
 */
using System.Collections.Generic;

// 纯火炮模式关卡: 第 n 波 (从 1 起) 存于下标 n-1
public class COWaveData
{
	public List<List<NPCWaveItem>> npcLists = new List<List<NPCWaveItem>>();
	public List<int> waveExp = new List<int>();
	public List<int> waveGold = new List<int>();

	public int MaxWave
	{
		get { return npcLists.Count; }
	}

	public List<NPCWaveItem> GetNpcList(int wave)
	{
		// Waves outside 1..MaxWave give an empty list; the exp and gold getters have no such
		// guard.
		return wave >= 1 && wave <= npcLists.Count ? npcLists[wave - 1] : new List<NPCWaveItem>();
	}

	public int GetWaveExp(int wave)
	{
		return waveExp[wave - 1];
	}

	public int GetWaveGold(int wave)
	{
		return waveGold[wave - 1];
	}
}
