/// <summary>
/// Sweep level record holding an AI plane level and two AI counts, a target type, level and two
/// counts, a float target probability, and a kill target count; ToString repeats level after the
/// base text.
/// </summary>
public class Map_SweepData : Map_BasicLevelData {
    public int aiPlaneLev;
    public int aiPlaneAmt1;
    public int aiPlaneAmt2;

    public SpecificType tgtType;
    public int tgtLev;
    public int tgtAmt1;
    public int tgtAmt2;
    public float tgtProb;   //单光靶机概率

    public int killTgtAmt;

    public override string ToString() {
        return base.ToString() + string.Format(@"[Map_SweepData: level={0}, aiPlaneLev={1}, aiPlaneAmt1={2}, aiPlaneAmt2={3}, tgtType={4}, tgtLev={5}, tgtAmt1={6}, tgtAmt2={7}, tgtProb={8}, killTgtAmt={9}]"
            , level, aiPlaneLev, aiPlaneAmt1, aiPlaneAmt2, tgtType, tgtLev, tgtAmt1, tgtAmt2, tgtProb
            , killTgtAmt);
    }
}
