/*
 * Spawns an AI plane for level-race play. The grade picks a level-race attribute row, whose plane
 * code maps to a plane name and a general prefab. The instance is named and given an AIPlane
 * UnitManager with the caller's specific type and no alias, and AIControl is set up with the grade
 * and the action component. The unit is then registered by camp and gets a fly sound on its root.
 * Unlike the general AI creator, it applies no model parameters and loads no materials.
 */
using UnityEngine;

public class LevelRaceAIPlaneCreator : IUnitCreator
{
    //////////////////////////////////////////////////////////////////////////////////
    //Singleton
    private static LevelRaceAIPlaneCreator _instance;
    public static LevelRaceAIPlaneCreator inst
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LevelRaceAIPlaneCreator();
            }
            return _instance;
        }
    }
    //////////////////////////////////////////////////////////////////////////////////

    #region IUnitCreator  function

    public override GameObject CreateUnit(UnitPos unitPos)
    {
        //get basic properties
        int grade = unitPos.grade;
        AIPlaneAttr attr = DataMgrSingleton<AIPlaneAttrMgr>.Inst.GetLevelRaceAIAttr(grade);
        string code = attr.GetPlaneCode();
        string planeName = DataMgrSingleton<PlaneCodeMgr>.Inst.GetPlaneName(code);
        string prefabName = UnitCreatorFactory.GetGeneralPrefabName(planeName);
        Vector3 pos = unitPos.position;
        Quaternion rot = unitPos.rotation;
        Camps camp = unitPos.camp;
        SpecificType p_specT = unitPos.specificType;

        //Create obj
        GameObject unit = UnityEngine.Object.Instantiate(MonoSingleton<ResourcePool>.inst.LoadResource("Prefabs/AIFighterPrefabs/" + prefabName), pos, rot) as GameObject;

        unit.name = planeName + "_" + unit.GetInstanceID();

        //add unit manager
        UnitManager unitManager = unit.GetComponent<UnitManager>();
        unitManager.InitUnitManager(UnitType.AIPlane, p_specT, camp, string.Empty);
        unitManager.unitAction.SetGrade(grade);
        //add control
        AIControl control = unit.GetComponent<AIControl>();
        control.SetIntelligent(grade, true);
        control.SetUnitAction((PlaneActionBase)unitManager.unitAction, grade, p_specT, code);

        AddToList(unit, camp, unitManager);

        //add fly sound
        unitManager.unitAction.flyAudio = AddFlySound(unit);


        return unit;
    }


    #endregion
}
