/*
 * Creates a balloon bomb unit from a fixed prefab. It is instantiated at the requested pose, its
 * UnitManager is set up as an Etc unit with the caller's specific type and no alias, and
 * BalloonBombControl is initialized with the grade. The unit is then tagged and added to its
 * camp's list. Unlike the anti-air creators, no model offset is applied, so the unit stays at the
 * requested position.
 */
using UnityEngine;

public class BalloonBombCreator : IUnitCreator
{
    //////////////////////////////////////////////////////////////////////////////////
    //Singleton
    private BalloonBombCreator() { }
    private static BalloonBombCreator _inst = null;
    public static BalloonBombCreator Inst
    {
        get
        {
            if (_inst == null)
            {
                _inst = new BalloonBombCreator();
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
        string nameT = "Prefabs/EtcUnit/BalloonBomb";
        GameObject unit = UnityEngine.Object.Instantiate(MonoSingleton<ResourcePool>.inst.LoadResource(nameT), pos, rot) as GameObject;


        UnitManager unitManager = unit.GetComponent<UnitManager>();

        //Init unit manager
        unitManager.InitUnitManager(UnitType.Etc, specT, camp, string.Empty);

        BalloonBombControl control = unit.GetComponent<BalloonBombControl>();

        control.Init(unitPos.grade);

        AddToList(unit, camp, unitManager);

        return unit;
    }


}
