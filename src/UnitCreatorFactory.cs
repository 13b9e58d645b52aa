/*
 * Chooses the creator that builds each kind of unit, and maps plane names to prefab names.
 * GetCreator switches on SpecificType and returns a shared creator singleton. Both naval-battle
 * plane types share one creator, and any type not listed yields null. The boss table overrides
 * name lookups for eleven fixed boss codes; every other name and every prefab lookup goes to
 * PlaneCodeMgr.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnitCreatorFactory
{
    private static Dictionary<string, string> generalPrefabDic;
    private static Dictionary<string, string> remotePrefabDic;
    private static UnitCreatorFactory _instance;
    //Boss 的模型 预制件名字
    private static Dictionary<string, string> bossPlaneNameDic = new Dictionary<string, string>() {
        { "BOSS01","F86_B"},
        { "BOSS02","F4X_A"},
        { "BOSS03","F4X_B"},
        { "BOSS04","Mig29_E"},
        { "BOSS05","Mirage4000_A"},
        { "BOSS06","Mirage4000_B"},
        { "BOSS07","Mirage4000_C"},
        { "BOSS08","F16F_A"},
        { "BOSS09","F16F_B"},
        { "BOSS10","F16F_C"},
        { "BOSS11","F16F_D"}
    };
    /// <summary>
    /// Returns the dictionary object itself, so a caller that changes it changes it for every user.
    /// </summary>
    public static Dictionary<string, string> BossPlaneNameDic
    {
        get
        {
            return bossPlaneNameDic;
        }
    }
    public static UnitCreatorFactory inst
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UnitCreatorFactory();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Example: "BOSS04" returns "Mig29_E" from the table, while a code not in the table goes to
    /// PlaneCodeMgr.GetPlaneName.
    /// </summary>
    public static string GetBossPlaneName(string bossName)
    {
        if (bossPlaneNameDic.ContainsKey(bossName))
        {
            return bossPlaneNameDic[bossName];
        }
        return DataMgrSingleton<PlaneCodeMgr>.Inst.GetPlaneName(bossName);
    }

    /// <summary>
    /// The general, robot and remote lookups all return PlaneCodeMgr.GetPlanePrefabName for the
    /// name, so they give the same result for the same name.
    /// </summary>
    public static string GetGeneralPrefabName(string _planeName)
    {
        return DataMgrSingleton<PlaneCodeMgr>.Inst.GetPlanePrefabName(_planeName);
    }

    public static string GetRobotPrefabName(string _planeName)
    {
        return DataMgrSingleton<PlaneCodeMgr>.Inst.GetPlanePrefabName(_planeName);
    }

    public static string GetRemotePrefabName(string _planeName)
    {
        return DataMgrSingleton<PlaneCodeMgr>.Inst.GetPlanePrefabName(_planeName);
    }

    public IUnitCreator GetCreator(SpecificType specificType)
    {
        // Starts as null, so callers must handle null for any SpecificType without a case below.
        IUnitCreator creator = null;
        switch (specificType)
        {
            case SpecificType.Planes:
                creator = AIPlaneCreator.inst;
                break;

            case SpecificType.RobotPlanes:
                creator = AIRobotCreator.inst;
                break;

            case SpecificType.BossPlanes:
                creator = AIBossCreator.inst;
                break;

            case SpecificType.LevelRacePlane:
                creator = LevelRaceAIPlaneCreator.inst;
                break;

            case SpecificType.AWEnemyPlane:
                creator = NavalBattleNpcPlaneCreator.inst;
                break;

            // AWEnemyPlane and AWPartnerPlane share one creator.
            case SpecificType.AWPartnerPlane:
                creator = NavalBattleNpcPlaneCreator.inst;
                break;

            case SpecificType.BalloonBomb:
                creator = BalloonBombCreator.Inst;
                break;

            case SpecificType.AAGun:
                creator = AAGunCreator.Inst;
                break;

            case SpecificType.AAMissile:
                creator = AAMissileCreator.Inst;
                break;
            case SpecificType.RadarUnit:
                creator = RadarUnitCreator.Inst;
                break;
            case SpecificType.Pilotless:
                creator = PilotlessCreator.inst;
                break;
        }
        return creator;
    }
}
