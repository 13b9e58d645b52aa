/*
 * Air-raid career level data, adding enemy plane level and count, a stage, and target kill counts
 * per unit type to the shared level fields.
 */
using System.Collections.Generic;
using MiniJSON;

public class Career_AirRaidData : CareerBasicLevelData
{
	public int aiPlaneLev;
	public int aiPlaneAmt;
	public Dictionary<SpecificType, int> tagetAmt = new Dictionary<SpecificType, int>();//目标敌机种类和数量
	public int stage;

	public override string ToString()
	{
		return base.ToString () + string.Format ("[Career_AirRaidData: aiPlaneLev={0}, aiPlaneAmt={1}, tagetAmt={2}, stage={3}]", aiPlaneLev, aiPlaneAmt, Json.Serialize(this.tagetAmt), stage);
	}

}
