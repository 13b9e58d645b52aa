/*
 * Creates an anti-air missile unit. The prefab at a fixed path is instantiated at the requested
 * pose, and its UnitManager is set up as an Etc unit with an empty alias. AAMissileControl then
 * offsets the model and is initialized with the grade. AddToList tags the unit and lists it by
 * camp, and callers reach the creator through the lazily built Inst.
 */
using UnityEngine;

public class AAMissileCreator : IUnitCreator
{
    //////////////////////////////////////////////////////////////////////////////////
    //Singleton
    private AAMissileCreator() { }
    private static AAMissileCreator _inst = null;
    public static AAMissileCreator Inst
    {
        get
        {
            if (_inst == null)
            {
                _inst = new AAMissileCreator();
            }
            return _inst;
        }
    }
    //////////////////////////////////////////////////////////////////////////////////


    public override GameObject CreateUnit(UnitPos unitPos)
    {
        //get pos
        Camps camp = unitPos.camp;
        SpecificType specT = unitPos.specificType;
        Vector3 pos = unitPos.position;
        Quaternion rot = unitPos.rotation;

        //Create obj
        string nameT = "Prefabs/EtcUnit/AAMissile";
        GameObject unit = UnityEngine.Object.Instantiate(MonoSingleton<ResourcePool>.inst.LoadResource(nameT), pos, rot) as GameObject;

        UnitManager unitManager = unit.GetComponent<UnitManager>();

        //Init unit manager
        unitManager.InitUnitManager(UnitType.Etc, specT, camp, string.Empty);

        AAMissileControl control = unit.GetComponent<AAMissileControl>();
        // Overrides the instantiated position by adding the control's modelOffset to the requested
        // position; rotation is left as given.
        unit.transform.position = unitPos.position+control.modelOffset;
        control.Init(unitPos.grade);

        AddToList(unit, camp, unitManager);

        return unit;
    }
    

}
