/*
 * Boss career level data: an ordered list of AI waves, a boss id and a first-clear reward list.
 * MaxWave is simply the wave count.
 */
using System.Collections.Generic;
using MiniJSON;
using CYBEVIO;

public class Career_BossData : CareerBasicLevelData
{
	public int MaxWave
	{
		get { return this.waveList.Count; }
	}

	public List<AiWave> waveList = new List<AiWave>();
	public int bossID;
	public List<Cost> firstPassReward = new List<Cost>();

	public override string ToString()
	{
		return string.Format ("[Career_BossData: waveList={0}, bossID={1}, firstPassReward={2}]", Json.Serialize(this.waveList), bossID, Json.Serialize(this.firstPassReward));
	}
}
