/// <summary>
/// Per-level radar unit record filled by EtcUnitAttrMgr from XML: level, hp, gold and three
/// missile-related floats, with ToString listing every field in one line.
/// </summary>
public class RadarUnitAttr
{
    public int level;                       
    public int hp;
    public float iMissileLockRange;          
    public float iMissileLockSpeed; 
    public float iMissileTraceAbility;
    public int gold;

    public override string ToString()
    {
        return string.Format("[RadarUnitAttr: level={0}, hp={1}, iMissileLockRange={2}, iMissileLockSpeed={3}, iMissileTraceAbility={4}, gold={5}]", level, hp, iMissileLockRange, iMissileLockSpeed, iMissileTraceAbility, gold);
    }
}
