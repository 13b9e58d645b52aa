/*
 * Blitz career level data, adding an AI level and two AI amounts to the shared fields.
 */
using MiniJSON;

public class Career_BlitzData : CareerBasicLevelData
{
	public int aiLev;
	public int maxAiAmt;
	public int tgtAiAmt;

	public override string ToString()
	{
		return base.ToString() + string.Format(" [Career_DefenceData: aiLev={0}, maxAiAmt={1}, tgtAiAmt={2}]", aiLev, maxAiAmt, tgtAiAmt);
	}
}
