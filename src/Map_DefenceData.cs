/// <summary>
/// Defence level record that adds an AI level and two AI counts, which ToString appends.
/// </summary>
public class Map_DefenceData : Map_BasicLevelData {
    public int aiLev;
    public int maxAiAmt;
    public int tgtAiAmt;

    public override string ToString() {
        return base.ToString() + string.Format(@"[Map_DefenceData: aiLev={0}, maxAiAmt={1}, tgtAiAmt={2}]",
            aiLev, maxAiAmt, tgtAiAmt);
    }
}
