/*
 * Builds a pilotless unit from the "P1" prefab at the requested pose and names it with its
 * instance ID. It initializes the unit's UnitManager, then its PilotlessControl with the grade,
 * camp and type, and finally registers it and attaches its flight sound. unitPos.unitCode is not
 * read, so every unit uses the same prefab.
 */
using UnityEngine;

public class PilotlessCreator : IUnitCreator
{
    private static PilotlessCreator _instance;
    /// <summary>
    /// Creates one shared creator on first access, with no locking.
    /// </summary>
    public static PilotlessCreator inst
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PilotlessCreator();
            }
            return _instance;
        }
    }

    public override GameObject CreateUnit(UnitPos unitPos)
    {
        string unitCode = "P1";
        Vector3 position = unitPos.position;
        Quaternion rotation = unitPos.rotation;
        Camps camp = unitPos.camp;
        int grade = unitPos.grade;
        SpecificType specificType = unitPos.specificType;

        // 实例化
        GameObject flyUnit = UnityEngine.Object.Instantiate(MonoSingleton<ResourcePool>.inst.LoadResource("Prefabs/Pilotless/" + unitCode), position, rotation) as GameObject;
        flyUnit.name = "Pilotless_" + flyUnit.GetInstanceID();


        // 初始化
        UnitManager unitManager = flyUnit.GetComponent<UnitManager>();
        unitManager.InitUnitManager(UnitType.Etc, specificType, camp, string.Empty);

        // unitAction is read only after InitUnitManager has run on the manager.
        unitManager.unitAction.SetGrade(grade);
        PilotlessControl pilotlessControl = flyUnit.GetComponent<PilotlessControl>();
        pilotlessControl.SetIntelligent(grade, false);
        // 设置 control，传递unitAction
        pilotlessControl.SetUnitAction((PlaneActionBase)unitManager.unitAction, grade, specificType, flyUnit.name);

        // 缓存 添加到容器
        AddToList(flyUnit, camp, unitManager);
        unitManager.unitAction.flyAudio = AddFlySound(flyUnit);
        return flyUnit;
    }
}
