/*
 * Creates radar units from one fixed prefab. It instantiates the prefab at the requested pose,
 * initializes the UnitManager with camp and type, and initializes RadarUnitControl with the grade.
 * It then shifts the object by the control's model offset and registers it. A private constructor
 * and the lazy Inst property give one shared creator.
 */
using UnityEngine;

public class RadarUnitCreator : IUnitCreator
{
    private RadarUnitCreator()
    { }
    private static RadarUnitCreator _inst = null;
    public static RadarUnitCreator Inst
    {
        get
        {
            if (_inst == null)
            {
                _inst = new RadarUnitCreator();
            }
            return _inst;
        }
    }

    public override GameObject CreateUnit(UnitPos unitPos)
    {
        Camps camp = unitPos.camp;
        SpecificType specificType = unitPos.specificType;
        Vector3 position = unitPos.position;
        Quaternion rotation = unitPos.rotation;
        string prefabName ="Prefabs/EtcUnit/RadarUnit";

        // 实例化
        GameObject obj = MonoBehaviour.Instantiate(MonoSingleton<ResourcePool>.inst.LoadResource(prefabName), position, rotation) as GameObject;

        // 初始化
        UnitManager manager = obj.GetComponent<UnitManager>();
        manager.InitUnitManager(UnitType.Etc, specificType, camp, string.Empty);
        RadarUnitControl pc = obj.GetComponent<RadarUnitControl>();
        pc.Init(unitPos.grade);
        // The position is rebuilt from unitPos rather than added to the current one, so the offset
        // is applied only once. Example: position (0,0,0) with offset (0,5,0) ends at (0,5,0).
        obj.transform.position = unitPos.position + pc.modelOffset;
        // 缓存 添加到容器
        AddToList(obj, camp, manager);
        return obj;
    }
}
