/*
 * Spawns a robot AI plane from an explicit unit code carried in UnitPos rather than from an
 * attribute table. The code maps to a plane name and a robot prefab name, and it sets the model
 * parameters and materials. It also supplies the localized alias passed to the UnitManager, whose
 * type is fixed to RobotPlanes. AIControl is configured with the grade and the action component
 * before the unit is registered by camp and given a fly sound on its root.
 */
using UnityEngine;

public class AIRobotCreator : IUnitCreator
{
    //////////////////////////////////////////////////////////////////////////////////
    //Singleton
    private static AIRobotCreator _instance;
    public static AIRobotCreator inst
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AIRobotCreator();
            }
            return _instance;
        }
    }
    //////////////////////////////////////////////////////////////////////////////////

    #region IUnitCreator  function

    public override GameObject CreateUnit(UnitPos unitPos)
    {
        //get basic properties
        string code = unitPos.unitCode;
        Vector3 pos = unitPos.position;
        Quaternion rot = unitPos.rotation;
        Camps camp = unitPos.camp;
        int grade = unitPos.grade;
        string planeName = DataMgrSingleton<PlaneCodeMgr>.Inst.GetPlaneName(code);
        string prefabName = UnitCreatorFactory.GetRobotPrefabName(planeName);
        SpecificType p_specT = SpecificType.RobotPlanes;
        string alias = LocalizeUtils.GetPlaneName(code);
        //Create obj
        GameObject unit = UnityEngine.Object.Instantiate(MonoSingleton<ResourcePool>.inst.LoadResource("Prefabs/AIFighterPrefabs/" + prefabName), pos, rot) as GameObject;
        AppearanceControl.SetRobotPlaneModelParam(unit.transform, code);
        // The object is named after the code rather than the plane name, with the instance ID
        // appended to keep it distinct.
        unit.name = code + "_" + unit.GetInstanceID();
        //Update plane material
        unit.GetComponentInChildren<PlaneMaterialLoader>().Load(planeName);

        //add unit manager
        UnitManager unitManager = unit.GetComponent<UnitManager>();
        unitManager.InitUnitManager(UnitType.AIPlane, p_specT, camp, alias);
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
