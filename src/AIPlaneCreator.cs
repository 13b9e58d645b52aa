/*
 * Spawns a regular AI fighter from its grade. The grade selects an attribute row whose plane code
 * maps to a plane name and then to a general prefab name. The instance gets code-specific model
 * parameters and materials, an AIPlane UnitManager using the caller's specific type and no alias,
 * and an AIControl set up with the grade and the action component. It is then tagged and listed by
 * camp and given a looping fly sound on its root object.
 */
using UnityEngine;

public class AIPlaneCreator : IUnitCreator
{
    //////////////////////////////////////////////////////////////////////////////////
    //Singleton
    private static AIPlaneCreator _instance;
    public static AIPlaneCreator inst
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AIPlaneCreator();
            }
            return _instance;
        }
    }
    //////////////////////////////////////////////////////////////////////////////////

    #region IUnitCreator  function

    public override GameObject CreateUnit(UnitPos unitPos)
    {
        //get basic properties
        AIPlaneAttr attr = DataMgrSingleton<AIPlaneAttrMgr>.Inst.GetAttr(unitPos.grade);
        string code = attr.GetPlaneCode();
        string planeName = DataMgrSingleton<PlaneCodeMgr>.Inst.GetPlaneName(code);
        string prefabName = UnitCreatorFactory.GetGeneralPrefabName(planeName);
        Vector3 pos = unitPos.position;
        Quaternion rot = unitPos.rotation;
        Camps camp = unitPos.camp;
        int grade = unitPos.grade;
        SpecificType p_specT = unitPos.specificType;

        //Create obj
        GameObject unit = UnityEngine.Object.Instantiate(MonoSingleton<ResourcePool>.inst.LoadResource("Prefabs/AIFighterPrefabs/" + prefabName), pos, rot) as GameObject;
        AppearanceControl.SetAiPlaneModelParam(unit.transform, code);
        unit.name = planeName + "_" + unit.GetInstanceID();
        //Update plane material
        unit.GetComponentInChildren<PlaneMaterialLoader>().Load(planeName);

        //add unit manager
        UnitManager unitManager = unit.GetComponent<UnitManager>();
        unitManager.InitUnitManager(UnitType.AIPlane, p_specT, camp, string.Empty);
        unitManager.unitAction.SetGrade(grade);
        //add control
        AIControl control = unit.GetComponent<AIControl>();
        // Unlike the boss, robot and level-race creators, this one passes false as the second
        // argument.
        control.SetIntelligent(grade, false);
        control.SetUnitAction((PlaneActionBase)unitManager.unitAction, grade, p_specT, code);

        AddToList(unit, camp, unitManager);

        //add fly sound
        unitManager.unitAction.flyAudio = AddFlySound(unit);

        return unit;
    }

    #endregion
}
