/*
 * Sets up a battery's UnitManager. The game object gets a unique name, is tagged and added to the
 * shared enemy or friend list, then is initialized as a ground AI unit and given its grade.
 */
using UnityEngine;

public class CannonBatteryControl : MonoBehaviour
{
    private UnitManager unitManager;

    public UnitManager BingUnitManager
    {
        get
        {
            return unitManager;
        }
    }

    public void Init(int grade)
    {
        // Every battery is created in the Red camp. Whether that makes it an enemy is decided in
        // AddToList by comparing with GameInfo's camp.
        Camps camp = Camps.Red;
        SpecificType specificType = SpecificType.CannonBattery;

        unitManager = this.gameObject.GetComponent<UnitManager>();
        // Appending the instance ID makes each battery's name distinct even when many share one
        // prefab name.
        this.gameObject.name = this.gameObject.name + "_" + this.gameObject.GetInstanceID();
        AddToList(this.gameObject, camp, unitManager);

        unitManager.InitUnitManager(UnitType.AIGround, specificType, camp, string.Empty);
        unitManager.unitAction.SetGrade(grade);
    }

    

    private void AddToList(GameObject obj, Camps camp, UnitManager unitManager)
    {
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
