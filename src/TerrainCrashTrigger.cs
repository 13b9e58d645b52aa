/*
 * Destroys units that touch terrain. The collider is forced into a trigger, and entering units
 * other than ground AI and remote player planes take damage greater than their health.
 */
using UnityEngine;

public class TerrainCrashTrigger : MonoBehaviour {

    private Collider myCollider;

    private void Awake()
    {
        if (myCollider == null)
        {
            myCollider = gameObject.GetComponent<Collider>();
        }
        if (myCollider == null)
        {
            MyDebug.Debug.LogError("collider not exit");
            return;
        }
        myCollider.isTrigger = true;
    }

    void OnTriggerEnter(Collider col)
    {
        UnitManager unit = col.transform.root.GetComponent<UnitManager>();
        if (unit != null)
        {
            if (unit.unitAction.unitType != UnitType.AIGround && unit.unitAction.unitType != UnitType.RemotePlayerPlane)
            {
                // The damage is the larger of starting and current HP plus 10, so it exceeds both:
                // with OriginalHP 100 and HP 80 the hit is 110.
                float hurtValue = Mathf.Max(unit.unitAction.unitProperty.OriginalHP, unit.unitAction.unitProperty.HP) + 10;
                unit.ApplyDamage(string.Empty, hurtValue, DamageSource.Unknown);
            }
        }
    }
}
