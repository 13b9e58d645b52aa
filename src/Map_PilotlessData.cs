/// <summary>
/// Pilotless level record holding a level and a count for AI planes and for pilotless planes,
/// target counts of each, and initial and full sortie counts of each. Map_PilotlessDataMgr reads
/// every one of these as an integer, and ToString lists all ten after the base text.
/// </summary>
public class Map_PilotlessData : Map_BasicLevelData {
    public int aiPlaneLev;   //ai飞机等级
    public int aiPlaneAmt;   //ai飞机数目

    public int pilotlessPlaneLev;    //不载人飞机等级
    public int pilotlessPlaneAmt;    //不载人飞机数量

    public int targetPlaneAmt;  //目标飞机数量
    public int targetPilotlessAmt;  //目标不载人飞机数量

    public int aiTgtPlaneInitAmt;   //出击Ai飞机数目（初始）
    public int aiTgtPlaneMaxAmt;    //出击Ai飞机数目（满）

    public int pilotlessTgtInitAmt; //出击不载人飞机数目（初始）

    public int pilotlessTgtMaxAmt;  //出击不载人飞机数目（满）



    public override string ToString() {
        return string.Format(base.ToString() + @"[Map_PilotlessData: aiPlaneLev={0}, aiPlaneAmt={1}, pilotlessPlaneLev={2}, pilotlessPlaneAmt={3}, targetPlaneAmt={4}, targetPilotlessAmt={5}, aiTgtPlaneInitAmt={6}, aiTgtPlaneMaxAmt={7}, pilotlessTgtInitAmt={8}, pilotlessTgtMaxAmt={9}]"
            , aiPlaneLev, aiPlaneAmt, pilotlessPlaneLev, pilotlessPlaneAmt, targetPlaneAmt, targetPilotlessAmt, aiTgtPlaneInitAmt, aiTgtPlaneMaxAmt
            , pilotlessTgtInitAmt, pilotlessTgtMaxAmt);
    }
}
