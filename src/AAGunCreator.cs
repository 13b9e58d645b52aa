/*
 * Builds an anti-air gun unit from a fixed prefab path. The prefab is instantiated at the
 * requested pose and its UnitManager is initialized as an Etc unit with the caller's specific type
 * and no alias. AAGunControl then shifts the model and sets up by grade, and the unit is
 * registered with its camp's list. Callers reach the creator through the lazily created Inst.
 */
using UnityEngine;

public class AAGunCreator : IUnitCreator
{
    //////////////////////////////////////////////////////////////////////////////////
    //Singleton
    private AAGunCreator() { }
    private static AAGunCreator _inst = null;
    public static AAGunCreator Inst
    {
        get
        {
            if (_inst == null)
            {
                _inst = new AAGunCreator();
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
        string nameT = "Prefabs/EtcUnit/AAGun";
        GameObject unit = UnityEngine.Object.Instantiate(MonoSingleton<ResourcePool>.inst.LoadResource(nameT), pos, rot) as GameObject;


        UnitManager unitManager = unit.GetComponent<UnitManager>();

        //Init unit manager
        unitManager.InitUnitManager(UnitType.Etc, specT, camp, string.Empty);

        AAGunControl control = unit.GetComponent<AAGunControl>();

        // The position is set again after instantiation so the control's modelOffset is added to
        // the requested position; the rotation stays as instantiated.
        unit.transform.position = unitPos.position + control.modelOffset;
        control.Init(unitPos.grade);

        AddToList(unit, camp, unitManager);

        return unit;
    }


}
