/*
 * Sets up a missile battery as a Red-camp ground unit: it registers the UnitManager in the friend
 * or enemy list, initializes it, then applies the grade.
 */
using UnityEngine;

public class MissileBatteryControl:MonoBehaviour
{
    UnitManager unitManager;
    public UnitManager BingUnitManager
    {
        get {
            return unitManager;
        }
    }

    public void Init(int grade)
    {
        Camps cam = Camps.Red;
        SpecificType specificType = SpecificType.MissileBattery;
        unitManager = gameObject.GetComponent<UnitManager>();
        // Adding the instance id makes each battery's name unique.
        gameObject.name = gameObject.name + "_" + gameObject.GetInstanceID();
        AddToList(gameObject, cam, unitManager);
        unitManager.InitUnitManager(UnitType.AIGround, specificType, cam);
        unitManager.unitAction.SetGrade(grade);
    }

    void AddToList(GameObject obj, Camps camp, UnitManager unitManager)
    {
        // Any camp other than the player's gets the Enemy tag and goes into the enemy list.
        if (camp != MonoSingleton<GameInfo>.inst.camp)
        {
            obj.tag = "Enemy";
            MonoSingleton<GameInfo>.inst.enemyUnitMangerList.Add(unitManager);
        }
        else if (camp == MonoSingleton<GameInfo>.inst.camp)
        {
            obj.tag = "Friend";
            MonoSingleton<GameInfo>.inst.friendUnitMangerList.Add(unitManager);
        }
    }
}
