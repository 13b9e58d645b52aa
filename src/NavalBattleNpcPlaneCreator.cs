/*
 * Builds AI planes for naval battle through two entry points instead of CreateUnit, which only
 * logs an error and returns null. CreateEnemyNpc takes a plane model index into the attribute
 * table and spawns a Red-camp enemy at a given level. CreatePartner takes a plane code directly
 * and spawns a plane in the player's camp, with its level taken from that code's extra info. Both
 * end in CreatePlane, which resolves the prefab, registers the unit, and sets up the manager,
 * sound and AI control.
 */
using UnityEngine;

public class NavalBattleNpcPlaneCreator : IUnitCreator
{
    //////////////////////////////////////////////////////////////////////////////////
    //Singleton
    private static NavalBattleNpcPlaneCreator _instance;
    public static NavalBattleNpcPlaneCreator inst
    {
        get
        {
            if (_instance == null)
            {
                _instance = new NavalBattleNpcPlaneCreator();
            }
            return _instance;
        }
    }
    //////////////////////////////////////////////////////////////////////////////////

    #region IUnitCreator  function

    public override GameObject CreateUnit(UnitPos unitPos)
    {
		MyDebug.Debug.LogError("Do not invoke this method");
        return null;
    }


    public GameObject CreateEnemyNpc(int planeModel, int level, Vector3 pos, Quaternion rot)
    {
        UnitType    uType   = UnitType.AIPlane;
        SpecificType sType  = SpecificType.AWEnemyPlane;
        // Enemies are always placed in the Red camp, so AddToList treats them as enemies only when
        // the player's camp is not Red.
        Camps       camp    = Camps.Red;
        AIPlaneAttr attr    = DataMgrSingleton<AIPlaneAttrMgr>.Inst.GetAttr(planeModel);
        string      pCode   = attr.GetPlaneCode();
        return CreatePlane(pCode, camp, uType, sType, level, pos, rot);
    }

    public GameObject CreatePartner(string planeCode, Vector3 pos, Quaternion rot)
    {
        UnitType    uType   = UnitType.AIPlane;
        SpecificType sType  = SpecificType.AWPartnerPlane;
        Camps       camp    = MonoSingleton<GameInfo>.inst.camp;
        PlaneEtcInfo pEI    = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneEtcInfo(planeCode);
        // Falls back to level 1 when the plane code has no extra info entry; otherwise the entry's
        // Ord is the level.
        int         level   = pEI != null ? pEI.Ord : 1;
        string      pCode   = planeCode;
        return CreatePlane(pCode, camp, uType, sType, level, pos, rot);
    }

    GameObject CreatePlane(string planeCode, Camps camp, UnitType unitType, SpecificType specType, int level, Vector3 pos, Quaternion rot)
    {
        string      planeName   = DataMgrSingleton<PlaneCodeMgr>.Inst.GetPlaneName(planeCode);
        string      prefabName  = UnitCreatorFactory.GetGeneralPrefabName(planeName);
        GameObject  prefab      = (GameObject)MonoSingleton<ResourcePool>.inst.LoadResource("Prefabs/AIFighterPrefabs/" + prefabName);

        GameObject unit = UnityEngine.Object.Instantiate(prefab, pos, rot) as GameObject;
        unit.name = planeName + "_" + unit.GetInstanceID();
        UnitManager unitManager = unit.GetComponent<UnitManager>();
        // Registration runs before InitUnitManager here, the reverse of the other creators; the
        // tag and the list chosen depend only on the camp argument.
        AddToList(unit, camp, unitManager);

        unitManager.InitUnitManager(unitType, specType, camp, string.Empty);
        unitManager.unitAction.SetGrade(level);
        unitManager.unitAction.flyAudio = AddFlySound(unit);

        AIControl control = unit.GetComponent<AIControl>();
        control.SetUnitAction((PlaneActionBase)unitManager.unitAction, level, specType, planeCode);
        control.SetIntelligent(level, true);

        return unit;
    }


    #endregion
}
